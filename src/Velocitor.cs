/*
 * Offset PlayerScript2 adds to its position each physics step while standing here.
 */
using UnityEngine;

public interface Velocitor{

	Vector3 GetVelocity();

}
