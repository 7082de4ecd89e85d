/*
 * Runs the level exit. It stays hidden until no "Collectable"-tagged objects remain. Then it shows
 * itself, triggers its open animation, plays a sound, and has the main camera's AudioController
 * fade the music out and back in. Players in its trigger are tracked by playernumber. When both
 * slots are filled and no collectables remain, it calls LevelEnded on each player, sets finished,
 * and records the time.
 */
using UnityEngine;

public class EndScript : MonoBehaviour
{
    public PlayerScript2[] entereds;

    public bool finished;
    public float finishedat;

    bool appeared;

    public AudioClip myendclip;
    public AudioClip myappearclip;

    void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        // There are two slots indexed by playernumber, so player numbers must be 0 or 1.
        entereds = new PlayerScript2[2];
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerScript2 ps = collision.gameObject.GetComponent<PlayerScript2>();
        if (ps != null)
        {
            entereds[ps.playernumber] = ps;
        }
    }

    public void FixedUpdate()
    {
        // The tag search repeats every physics step, so taking the last collectable is noticed on
        // the next step.
        bool orbsleft = GameObject.FindGameObjectsWithTag("Collectable").Length != 0;

        if (!appeared && !orbsleft)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            GetComponent<Animator>().SetTrigger("open");
            appeared = true;

            GetComponent<AudioSource>().PlayOneShot(myappearclip);
            Camera.main.GetComponent<AudioController>().FadeOut(true);
        }

        // The finished flag guards this block, so LevelEnded and the end sound happen only once.
        if (entereds[0] != null && entereds[1] != null && !orbsleft && !finished)
        {
            foreach(PlayerScript2 ps in entereds)
            {
                ps.LevelEnded();
            }
            finished = true;
            finishedat = Time.time;

            GetComponent<AudioSource>().PlayOneShot(myendclip);
        }

    }

    public void OnGUI()
    {
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        PlayerScript2 ps = collision.gameObject.GetComponent<PlayerScript2>();
        if (ps != null)
        {
            // Leaving clears the slot, so both players must be inside at the same time.
            entereds[ps.playernumber] = null;
        }
    }
}
