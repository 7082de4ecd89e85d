/*
 * Fades the attached AudioSource. FadeOut lowers the volume by 0.01 per physics step to zero. When
 * called with refade true, it then raises the volume by 0.0005 per step back to 1. From full
 * volume the fade-out takes 100 steps, while the fade-in takes 2000.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    bool fadeout;
    bool refadeit;
    bool fadein;

    public void FadeOut(bool refade)
    {
        print("fade");
        fadeout = true;
        refadeit = refade;
    }

    public void FixedUpdate()
    {
        if (fadeout && GetComponent<AudioSource>().volume > 0)
        {
            GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, 0.01f);
        }
        else
        {
            // Once the volume reaches 0, the fade-out ends here and arms the fade-in if one was
            // requested. The fade-in check below then runs in this same step.
            if (fadeout)
            {
                fadeout = false;
                if (refadeit)
                {
                    fadein = true;
                }
            }
        }

        if (fadein && GetComponent<AudioSource>().volume < 1)
        {
            GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 1, 0.0005f);
        }
        else
        {
            if (fadein)
            {
                fadein = false;
            }
        }
    }
}
