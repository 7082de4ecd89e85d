/*
 * Keeps the parent enemy active for 3 s after each Show call and turns on its gravity. Because
 * lastsee starts far in the past, it begins inactive.
 */
using UnityEngine;

public class VihuTriggerScript : MonoBehaviour, InformShow {

	public float lastsee;

	public void Show(){
		lastsee = Time.time;
	}

	void Awake(){
		lastsee = -100000f;
	}

	public void FixedUpdate(){
		if (Time.time - lastsee < 3) {
			transform.parent.GetComponent<Rigidbody2D>().gravityScale = 1;
			transform.parent.GetComponent<VihuScript>().activ = true;
		}else{
			transform.parent.GetComponent<VihuScript>().activ = false;
		}

	}
}
