/*
 * Each physics step finds colliders on myLayer within myRadius and calls Show on the InformShow of
 * each collider's parent's first child. It also scales child 0 to match the radius.
 */
using UnityEngine;

public class ShowerScript : MonoBehaviour {

	public string myLayer;
	LayerMask myMask;
	public float myRadius;

	public void Awake(){
		myMask = 1<<LayerMask.NameToLayer(myLayer);
	}
	public void FixedUpdate(){
		foreach(Collider2D c in Physics2D.OverlapCircleAll(transform.position, myRadius, myMask)){
			InformShow inf = null;

			if(c.transform.parent!=null && c.transform.parent.childCount>0){
				inf = c.transform.parent.GetChild(0).GetComponent<InformShow>();
			}
			if(inf!=null){
				inf.Show();
			}
		}

		transform.GetChild (0).localScale = new Vector3(myRadius * 2f/5, myRadius * 2f/5, 1);
	}

	public void GrowCircle(){
		myRadius *= 1.15f;
	}
}
