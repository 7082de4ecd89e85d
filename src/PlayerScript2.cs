/*
 * Drives a player character through kinematic Rigidbody2D moves rather than forces. Update turns
 * four keys into a direction, an eased horizontal speed (lastmovevector) and jump starts.
 * FixedUpdate casts sideways rays for walls, then moves the body by one of three paths: walking, a
 * timed jump rise or an accelerating free fall. It also feeds the animator. OnCollisionStay2D
 * casts rays down to land, which clears freefall and refreshes touchtime, and casts rays up to end
 * a jump on a ceiling. The jumping, freefall and touchtime fields form the state that all three
 * share.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerScript2 : MonoBehaviour {

	/// <summary>
	/// Index 0 is left, 1 is right, 2 is jump (press starts a jump, release starts a fall) and 3
	/// toggles the ShowerScript radius.
	/// </summary>
	public KeyCode[] keys;

	/// <summary>
	/// Time.time of the last Jump, which sets the 0.5 s rise limit and the 0.3 s lockout before
	/// another jump from a fall.
	/// </summary>
	float jumptime;
	bool jumping;
	/// <summary>
	/// Adds 0.2 per rising step and scales each step's height down by 8% of its own value.
	/// </summary>
	float jumpmoved;

	/// <summary>
	/// Horizontal speed in hundredths of a unit per physics step, eased toward dir*5 and so kept
	/// within -5..5.
	/// </summary>
	float lastmovevector;

	int jumpdir;
	bool freefall;
	/// <summary>
	/// Last time CancelFall ran; it is refreshed every step of ground contact, so it goes stale
	/// once the player leaves the ground.
	/// </summary>
	float touchtime;

	/// <summary>
	/// Per-step drop while falling, growing by 0.003 up to 0.07.
	/// </summary>
	float fallspeed;

	int dir;

	public int playernumber;
	public GameObject currentground;

	bool currentlyonground;

	/// <summary>
	/// The y positions of the last five falling steps, used to spot a fall that has stopped.
	/// </summary>
	List<float> lastys;

	/// <summary>
	/// Set each physics step when a side ray hits the Ground layer within 0.28 units.
	/// </summary>
	bool leftground;
	bool rightground;

	Animator animator;

	bool hasanimator;

	/// <summary>
	/// Dropping below this object's y kills the player.
	/// </summary>
	GameObject freefallbound;

	bool dead;
	public AudioClip deadsound;

	/// <summary>
	/// Marks a walk that started from standstill, whose speed ramps up over 0.6 s from
	/// movementstartfromzerotime.
	/// </summary>
	bool movementstartedfromzero;
	float movementstartfromzerotime;
	bool stopped;
	float lastactualxspeed;
	/// <summary>
	/// Vertical step as a fraction of its reference: 1 at the start of a jump, -1 at the fall speed
	/// cap.
	/// </summary>
	float downingnorm;
	bool inair;
	bool justjump;

	bool finished;


	void Awake () {
		lastmovevector=0;
		freefallbound = GameObject.Find ("FreeFallBound");
		touchtime = Time.time;

		Animator[] animators = transform.GetComponentsInChildren<Animator> ();
		
		if(animators.Length==1){
			animator = animators[0];
			hasanimator = true;
		}
	}

	public void LevelEnded(){
		finished = true;

	}
	void Update () {


		// After LevelEnded, input is ignored and dir stays 0, so FixedUpdate stops any walking.
		if (finished) {
			dir = 0;
			return;
		}

		bool iscontrolling = false;

		if (Input.GetKey (keys [0])) {
			iscontrolling = true;
			dir = -1;

			// In the air, pushing into a wall that touches the player gives no direction.
			if((freefall || jumping) && leftground){
				dir = 0;
			}

		} else if (Input.GetKey (keys [1])) {
			iscontrolling = true;
			dir = 1;

			if((freefall || jumping) && rightground){
				dir = 0;
			}
		} else {
			dir = 0;
		}

		// Leaving standstill starts the speed ramp that FixedUpdate applies.
		if (dir != 0 && stopped) {
			stopped = false;
			movementstartedfromzero = true;
			movementstartfromzerotime = Time.time;
		}

		if (Time.time - jumptime > 0.25f && dir != 0 && jumpdir != 0 && dir != jumpdir) {
			jumpdir = 0;
		}

		if (iscontrolling) {

			// These steps run per frame. On the ground, going from 0 to 5 takes 100 frames; in the
			// air it takes 20.
			if(!jumping && !freefall){
				lastmovevector = Mathf.MoveTowards (lastmovevector, dir * 5, 0.05f);
			}else{
				lastmovevector = Mathf.MoveTowards (lastmovevector, dir * 5, 0.25f);
			}

		} else {
			lastmovevector = Mathf.MoveTowards (lastmovevector, 0, 0.05f);
		}

		if (Input.GetKeyDown (keys [2]) || justjump) {
			if(!jumping){
				// A jump needs the player not to be falling, or to be within 0.3 s of last ground
				// contact and 0.3 s past the last jump. This lets a jump start just after walking
				// off an edge.
				if(!freefall || (freefall && Time.time - touchtime < 0.3f && Time.time - jumptime >0.3f)) {
					Jump ();
				}
			}
		}
		// Releasing the jump key ends the rise early, so the jump is lower.
		if (Input.GetKeyUp (keys [2]) && !freefall) {
			FreeFall ();
		}
		if (Input.GetKeyDown (keys [3])) {
			// Only the radius values 4 and 2 swap. Any other value, such as 4.6 after one
			// GrowCircle, stays as it is.
			float r=GetComponent<ShowerScript>().myRadius;
			if(Mathf.Abs(r-4)<0.001f){
				r=2;
			}else if(Mathf.Abs (r-2)<0.001f){
				r=4;
			}

			GetComponent<ShowerScript>().myRadius = r;

		}
	}

	void Jump(){

		// Touching a wall on one side only, and not standing, sets jumpdir to point away from that
		// wall.
		if (rightground && !leftground && !currentlyonground) {
			jumpdir = -1;
		} else if (leftground && !rightground && !currentlyonground) {
			jumpdir = 1;
		} else {
			jumpdir = 0;
		}

		freefall = false;
		jumptime = Time.time;
		jumping = true;
		jumpmoved = 0;
		// Dropping the ground stops the platform's offset from carrying over into the jump.
		currentground = null;
		currentlyonground = false;
		GetComponent<MusicPlayerScript> ().PlayThisMany (3);
	}

	void FreeFall(){
		lastys = new List<float> ();

		jumping = false;
		freefall = true;
		fallspeed = 0;
		currentground = null;
		currentlyonground = false;
	}

	void CancelFall(){
		// Refreshing touchtime holds off the 0.1 s walk-off fall and opens the late-jump window.
		touchtime = Time.time;
		freefall = false;
	}

	void FixedUpdate(){

		// The player counts as stopped only when grounded, with no input and no leftover speed, so
		// the next walk ramps up from zero.
		if (dir == 0 && lastmovevector == 0 && !freefall && !jumping) {
			stopped = true;
			movementstartedfromzero = false;
		}

		// This runs only once, since it sets dead. It returns before any movement, so nothing
		// moves in that step.
		if (!dead && freefallbound != null && transform.position.y < freefallbound.transform.position.y) {
			dead=true;
			freefallbound.GetComponent<FreeFallPlayer>().Play();
			freefall = true;
			return;
		}

		leftground = false;
		// Rays start 0.05 apart, from 0.4 below the centre up to about centre height.
		for (float yc = -0.4f; yc <= 0.05f; yc += 0.05f) {
			if (Physics2D.Raycast (transform.position + Vector3.up * yc, Vector3.left, 0.28f, 1 << LayerMask.NameToLayer ("Ground"))) {
				leftground = true;
			}

		}

		rightground = false;
		for (float yc = -0.4f; yc <= 0.05f; yc += 0.05f) {
			if (Physics2D.Raycast (transform.position + Vector3.up * yc, Vector3.right, 0.28f, 1 << LayerMask.NameToLayer ("Ground"))) {
				rightground = true;
			}

		}

		Vector3 extravel = Vector3.zero;
		// A platform's offset is added only while standing on a ground that has a Velocitor.
		if (!freefall && currentground) {
			extravel = currentground.GetComponent<Velocitor> ().GetVelocity ();
		}

		if (!jumping && !freefall) {

			float groundspeed = dir * 5;

			// For example, 0.3 s into the ramp groundspeed = 5*0.3/0.6 = 2.5, which is 0.025 units
			// per step.
			if (movementstartedfromzero && Time.time - movementstartfromzerotime < 0.6f) {
				groundspeed = dir * 5 * (Time.time - movementstartfromzerotime) / 0.6f;
			}
			lastactualxspeed = groundspeed;
			// Caps the carried speed at the ramped speed, so a jump started mid-ramp keeps no more
			// than that.
			if(Mathf.Abs(lastmovevector) > Mathf.Abs (lastactualxspeed)){
				lastmovevector = lastactualxspeed;
			}
			GetComponent<Rigidbody2D> ().MovePosition (transform.position + Vector3.right * groundspeed * 0.01f + extravel);
		}

		// Walking off an edge: after 0.1 s with no ground contact, the player falls.
		if (!jumping && Time.time - touchtime > 0.1f && !freefall) {
			FreeFall();
		}

		if (jumping || freefall) {
			if (leftground) {
				if (Mathf.Sign (lastmovevector) < 0) {
					lastmovevector = 0;
				}
			}
		}

		if (jumping || freefall) {
			if (rightground) {
				if (Mathf.Sign (lastmovevector) > 0) {
					lastmovevector = 0;
				}
			}
		}

		float ystep = 0;

		downingnorm = 0;

		if (jumping || freefall) {

			// A jump rises for at most 0.5 s before turning into a fall.
			if (jumping && Time.time - jumptime > 0.5f) {
				FreeFall ();
				
			}else if (jumping) {

				if (jumpmoved < 40) {
					float totjump = 0.2f;
					// The first step is 0.2/2.2 ≈ 0.0909. After five steps jumpmoved = 1.0, so the
					// step is 0.0909*0.92 ≈ 0.0836.
					ystep = totjump / 2.2f * (1 - jumpmoved * 0.08f);
					downingnorm = ystep / (totjump / 2.2f);
					GetComponent<Rigidbody2D> ().MovePosition (transform.position + Vector3.up * ystep + lastmovevector * Vector3.right * 0.01f);
					jumpmoved += totjump;
				}

			}else if(freefall) {
			
				// The speed reaches the 0.07 cap after 24 steps.
				fallspeed += 0.003f;

				if (fallspeed > 0.07f) {
					fallspeed = 0.07f;
				}

				lastys.Add (transform.position.y);
				
				if (lastys.Count > 5) {
					lastys.RemoveAt (0);
				}

				ystep = -fallspeed;
				downingnorm = ystep/0.07f;
				GetComponent<Rigidbody2D> ().MovePosition (transform.position + Vector3.up * ystep + lastmovevector * Vector3.right * 0.01f);

				// Over the last four intervals the player should have dropped about 4*fallspeed. A
				// drop under 2*fallspeed at speed means something is blocking the fall, so the
				// fall ends.
				if (fallspeed > 0.025f && lastys.Count == 5 && lastys [0] - lastys [4] < fallspeed * 2) {
					CancelFall ();

				}
			
			}

		}

		if (hasanimator) {
			// The inAir flag is set only when the player is off the ground and the vertical step
			// is above 7% of its reference.
			animator.SetBool ("inAir", !currentlyonground && Mathf.Abs (downingnorm) > 0.07f);
			inair = !currentlyonground && Mathf.Abs (downingnorm) > 0.07f;
			// On the ground xSpeed gets the ramped speed; in the air it gets the raw -1/0/1 input.
			if(!freefall && !jumping){
				animator.SetFloat ("xSpeed", lastactualxspeed);
			}else{
				animator.SetFloat("xSpeed", dir);
			}
			if (Mathf.Abs (downingnorm) > 0.07f ) {
			
				float downnow = downingnorm;
			
				// Any rise is sent as 1, while a fall keeps its fraction down to -1.
				if (downnow > 0) {
					downnow = 1;
				}
			
				animator.SetFloat ("ySpeed", downnow);
			} else {
				animator.SetFloat ("ySpeed", 0);
			}
		}
	}

	void OnCollisionStay2D(Collision2D collision){

		// Three 0.5-unit rays point down, straight and slightly tilted. A hit counts as ground
		// when its normal is within 60° of up (dot ≥ 0.5).
		Vector3[] directions = new Vector3[]{Vector2.down,new Vector2(-0.075f,-1),new Vector2(0.075f,-1)};

		List<RaycastHit2D> hits = new List<RaycastHit2D>();
		
		foreach (Vector3 direction in directions) {
			hits.Add(Physics2D.Raycast (transform.position, direction, 0.5f, 1 << LayerMask.NameToLayer ("Ground")));
		}

		foreach (var hit in hits) {
			if (hit && Vector2.Dot(hit.normal, Vector2.up) >= 0.5f) {

				CancelFall ();
				currentlyonground = true;
				// Ground without a Velocitor leaves currentground as it was.
				if (hit.collider.gameObject.GetComponent<Velocitor> () != null) {
					currentground = hit.collider.gameObject;
				}
			}
		}

		// While rising, a Ground hit within 0.15 units above the player ends the jump.
		if (jumping) {
			RaycastHit2D hitup = Physics2D.Raycast (transform.position, Vector2.up, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			RaycastHit2D hitupright = Physics2D.Raycast (transform.position, Vector2.up + Vector2.right * 0.05f, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			RaycastHit2D hitupleft = Physics2D.Raycast (transform.position, Vector2.up - Vector2.right * 0.05f, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			if (hitup || hitupright || hitupleft) {
				FreeFall();
			}
		}

	}

	
	void OnGUI(){
	}
	
}
