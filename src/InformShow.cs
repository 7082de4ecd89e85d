/*
 * Callback ShowerScript invokes on objects inside its circle each physics step.
 */
using UnityEngine;

public interface InformShow {

	void Show();
	

}
