/*
 * Keyboard control for a 2D body: keys[0] moves left, keys[1] moves right and keys[2] jumps. On
 * contact the body is moved directly. A jump switches gravity off and lifts the body in shrinking
 * steps until the key is released or 0.5 seconds pass. The body then enters freefall with gravity,
 * launched by the horizontal momentum kept in lastmovevector. Any collision contact clears
 * freefall and restarts the ground timer.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public KeyCode[] keys;

    float jumptime;
    bool jumping;
    float jumpmoved;

    float lastmovevector;

    bool freefall;
    float touchtime;

    void Awake()
    {
        touchtime = Time.time;
        GetComponent<Rigidbody2D>().gravityScale = 1;
    }

    void Update()
    {
        // The right key is checked second, so it wins when both keys are held.
        float movementkey = -1;

        bool detectedkey = false;
        if (Input.GetKey(keys[0]))
        {
            detectedkey = true;
            movementkey = -1;
        }
        if (Input.GetKey(keys[1]))
        {
            detectedkey = true;
            movementkey = 1;
        }

        if (detectedkey)
        {
            if (!jumping && !freefall)
            {
                GetComponent<Rigidbody2D>().MovePosition(transform.position + Vector3.right * movementkey * 0.05f);
                // While moving on contact, momentum builds toward ±1 by 0.1 per frame. With no key
                // held, it decays by 0.5 per frame.
                lastmovevector = Mathf.MoveTowards(lastmovevector, movementkey, 0.1f);
            }
            else
            if (!freefall)
            {
                // During a jump, held keys keep adding momentum with no clamp.
                lastmovevector += movementkey * 0.05f;
            }
            else if (freefall)
            {
                GetComponent<Rigidbody2D>().AddForce(Vector3.right * movementkey * 1);
            }
        }
        else
        {
            lastmovevector = Mathf.MoveTowards(lastmovevector, 0, 0.5f);
        }


        if (Input.GetKeyDown(keys[2]) && !jumping && !freefall)
        {
            jumptime = Time.time;
            jumping = true;
            jumpmoved = 0;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }

        // Releasing jump ends the jump early. It also runs on contact with no jump active, which
        // puts the body into freefall until the next contact.
        if (Input.GetKeyUp(keys[2]) && !freefall)
        {
            CancelJump();
            return;
        }
    }

    void CancelJump()
    {
        jumping = false;
        GetComponent<Rigidbody2D>().gravityScale = 1;
        freefall = true;
        // The launch velocity is a quarter of the built-up momentum, horizontal only.
        GetComponent<Rigidbody2D>().velocity = Vector3.right * lastmovevector * 0.25f;
    }

    private void FixedUpdate()
    {
        // Going 0.3 seconds without contact outside a jump starts a fall with the same launch as a
        // cancelled jump.
        if (!jumping && (Time.time - touchtime > 0.3f) && !freefall)
        {
            freefall = true;
            GetComponent<Rigidbody2D>().velocity = Vector3.right * lastmovevector * 0.25f;
            GetComponent<Rigidbody2D>().gravityScale = 1f;
        }

        if (jumping)
        {
            if (Time.time - jumptime > 0.5f)
            {
                CancelJump();
                return;
            }

            if (jumpmoved < 20)
            {
                float mover = 0.2f;
                // The rise per step is 0.2 / (1 + 2 × jumpmoved): 0.2, then about 0.143, then
                // 0.111. Since jumpmoved grows by 0.2 per step, reaching the 20 cap takes 100
                // steps.
                GetComponent<Rigidbody2D>().MovePosition(transform.position + Vector3.up * mover / (1 + jumpmoved * 2) + lastmovevector * Vector3.right * 0.01f);
                jumpmoved += mover;
            }
        }
    }

    /// <summary>
    /// Any lasting contact counts as ground, including walls and ceilings.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        touchtime = Time.time;
        freefall = false;
    }

}
