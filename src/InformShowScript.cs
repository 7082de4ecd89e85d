/*
 * Fades a group of sprites in while Show keeps being called and out once the calls stop. The level
 * is written as the alpha of every SpriteRenderer under the parent, and the collider is enabled
 * only while active is set.
 */
using UnityEngine;

public class InformShowScript : MonoBehaviour, InformShow
{
    public float lastinformed;
    public float status;

    public bool active;

    float gamestarttime;

    SpriteRenderer[] renderers;
    Color[] originalColors;

    public void Awake()
    {
        gamestarttime = Time.time;
        lastinformed = Time.time;
        if (active)
        {
            status = 1.0f;
        } else
        {
            status = 0;
        }

        // The search starts from the parent, so sibling sprites are included. Their original
        // colors are stored so that only alpha ever changes.
        renderers = transform.parent.GetComponentsInChildren<SpriteRenderer>();
        originalColors = new Color[renderers.Length];

        for(int i = 0;i < renderers.Length; i++)
        {
            originalColors[i] = renderers[i].color;
        }
    }

    public void Show()
    {
        lastinformed = Time.time;
        // Calls within 0.1 seconds of wake make the group fully visible at once instead of fading
        // it in.
        if (Time.time - gamestarttime < 0.1f)
        {
            active = true;
            status = 1.0f;
        }
    }

    public void FixedUpdate()
    {
        // Show must arrive within 0.05 seconds to count as still informed. Going from 0 to 1 takes
        // 20 steps at 0.05, and going back down at 0.015 takes about 67.
        if (Time.time - lastinformed < 0.05f)
        {
            status = Mathf.MoveTowards(status, 1, 0.05f);
        } else
        {
            status = Mathf.MoveTowards(status, 0, 0.015f);
        }

        // active turns off only at 0 and back on only at 1, so a partly faded group keeps its
        // previous collider state.
        if (active && status <= 0)
        {
            active = false;
        }

        if (!active && status >= 1.0f)
        {
            active = true;
        }

        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].color = new Color(originalColors[i].r, originalColors[i].g, originalColors[i].b, status);
        }

        if (active)
        {
            GetComponent<Collider2D>().enabled = true;
        } else
        {
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
