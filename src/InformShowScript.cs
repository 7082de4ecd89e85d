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

        // Fades every sprite under the parent, including siblings.
        renderers = transform.parent.GetComponentsInChildren<SpriteRenderer>();
        originalColors = new Color[renderers.Length];

        for(int uman = 0;uman < renderers.Length; uman++)
        {
            originalColors[uman] = renderers[uman].color;
        }
    }

    public void Show()
    {
        lastinformed = Time.time;
        // A Show in the first 0.1 s makes the platform appear at once instead of fading in.
        if (Time.time - gamestarttime < 0.1f)
        {
            active = true;
            status = 1.0f;
        }
    }

    public void FixedUpdate()
    {
        // Show must be called at least every 0.05 s to keep it fading in.
        if (Time.time - lastinformed < 0.05f)
        {
            // Fading in takes 20 steps; fading out at 0.015 takes about 67.
            status = Mathf.MoveTowards(status, 1, 0.05f);
        } else
        {
            status = Mathf.MoveTowards(status, 0, 0.015f);
        }

        // The collider switches off only at full transparency and on only at full opacity, so it
        // keeps its state mid-fade.
        if (active && status <= 0)
        {
            active = false;
        }

        if (!active && status >= 1.0f)
        {
            active = true;
        }

        for(int uman = 0; uman < renderers.Length; uman++)
        {
            renderers[uman].color = new Color(originalColors[uman].r, originalColors[uman].g, originalColors[uman].b, status);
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
