/*
 * A pickup that a PlayerScript2 collects by entering its trigger, which hides its own sprite and
 * its first child's sprite. Collection happens once, guarded by taken. Meanwhile its alpha keeps
 * easing toward a target that flips between 0 and 1, which makes it pulse.
 */
using UnityEngine;

public class CollectableScript : MonoBehaviour
{
    Color color;
    SpriteRenderer sRenderer;

    float alphaTarget;

    bool taken = false;
    public AudioClip myclip;

    public void Awake()
    {
        taken = false;

        sRenderer = GetComponent<SpriteRenderer>();
        color = sRenderer.color;
        alphaTarget = 0;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!taken)
        {
            if (collision.gameObject.GetComponent<PlayerScript2>())
            {
                GetComponent<SpriteRenderer>().enabled = false;
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                // Clearing the tag takes this object out of tag searches such as EndScript's count
                // of remaining "Collectable" objects.
                gameObject.tag = "Untagged";

                taken = true;
            }
        }
    }

    void Update()
    {
        // Lerping by deltaTime covers a fraction of the remaining gap each frame, so the fade
        // slows near its target. The 0.1 threshold flips the target before that slow tail.
        sRenderer.color = new Color(color.r, color.g, color.b, Mathf.Lerp(sRenderer.color.a, alphaTarget, Time.deltaTime));
        if (Mathf.Abs(alphaTarget - sRenderer.color.a) < 0.1f)
        {
            alphaTarget = 1 - alphaTarget;
        }
    }
}
