/*
 * Drives an Animator by hand for testing. Each frame at most one released key is acted on: A
 * toggles the airborne flag, Q and W step the horizontal speed parameter, and Z and X step the
 * vertical one. Each change is printed.
 */
using UnityEngine;

public class AnimationTerster : MonoBehaviour {

    private const string AIR_BOOL = "inAir";
    private const string X_SPEED_FLOAT = "xSpeed";
    private const string Y_SPEED_FLOAT = "ySpeed";

    /// <summary>
    /// This is the step per key release. Speeds are clamped to -1..1, so twenty W releases take
    /// walk from 0 to the cap at 1.
    /// </summary>
    private const float SPD_ADJ = 0.05f;

    private float walk = 0;
    private float air = 0;

    private Animator animator;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Because this is an else-if chain, only the first released key in this order counts in a
        // given frame.
        if (key(KeyCode.A))
        {
            animator.SetBool(AIR_BOOL, !animator.GetBool(AIR_BOOL));
            print("Adjusted falling to " + animator.GetBool(AIR_BOOL));
        } else if (key(KeyCode.Q))
        {
            walk = Mathf.Max(walk - SPD_ADJ, -1);
            animator.SetFloat(X_SPEED_FLOAT, walk);
            print("Adjusted walk to " + walk);
        } else if (key(KeyCode.W))
        {
            walk = Mathf.Min(walk + SPD_ADJ, 1);
            animator.SetFloat(X_SPEED_FLOAT, walk);
            print("Adjusted walk to " + walk);
        } else if (key(KeyCode.Z))
        {
            air = Mathf.Max(air - SPD_ADJ, -1);
            animator.SetFloat(Y_SPEED_FLOAT, air);
            print("Adjusted air to " + air);
        } else if (key(KeyCode.X))
        {
            air = Mathf.Min(air + SPD_ADJ, 1);
            animator.SetFloat(Y_SPEED_FLOAT, air);
            print("Adjusted air to " + air);
        }
	}

    private bool key(KeyCode key)
    {
        // GetKeyUp is true only on the frame of release, so holding a key down changes a value
        // just once.
        return Input.GetKeyUp(key);
    }
}
