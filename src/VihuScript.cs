/*
 * Moves an enemy body by forces. While activ is set, it pushes toward the nearest Player-tagged
 * object and makes random hops while grounded. Update mirrors the sprite to match its horizontal
 * velocity.
 */
using UnityEngine;

public class VihuScript : MonoBehaviour {

	public bool activ;

	bool onground;
	float lastcolltime;

	int facing;

	public void Awake(){
		facing=1;
	}


	public void FixedUpdate(){
		// Grounded means a collision within the last 0.1 s, which OnCollisionStay2D records.
		onground = Time.time - lastcolltime < 0.1f;

		if (activ) {
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

			// Needs at least one Player-tagged object, which seeds the search.
			Vector3 nearest = players[0].transform.position;

			foreach(GameObject o in players){
				if((o.transform.position - transform.position).sqrMagnitude < (nearest - transform.position).sqrMagnitude){
					nearest = o.transform.position;
				}
			}

			GetComponent<Rigidbody2D>().AddForce((nearest - transform.position).normalized*5);

			// Each step has a 1 in 10 chance of a small hop; failing that, 1 in 50 of a big leap.
			if(Random.Range(0,10)==0 && onground){
				GetComponent<Rigidbody2D>().AddForce(Vector3.up * Random.Range(30,100) + Vector3.right * Random.Range(-100f,100f));
			}else if(Random.Range (0,50)==0 && onground){
				GetComponent<Rigidbody2D>().AddForce(Vector3.up * Random.Range(150,400) +Vector3.right * Random.Range(-100f,100f));
			}
		}
	}

	public void Update(){
		if (GetComponent<Rigidbody2D> ().velocity.x > 0.1f) {
			facing=-1;
		}
		if (GetComponent<Rigidbody2D> ().velocity.x < -0.1f) {
			facing=1;
		}

		// The scale magnitude is kept and only its sign follows facing. Within ±0.1 velocity the
		// facing stays unchanged.
		transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * facing, transform.localScale.y, transform.localScale.z);
	}

	void OnCollisionStay2D(Collision2D collision){
		lastcolltime = Time.time;
	}
}
