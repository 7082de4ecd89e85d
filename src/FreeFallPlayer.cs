/*
 * Plays a falling clip once and fades the camera's music out without fading back in. When the
 * AudioSource stops playing, it reloads the current scene through the Levels component on the
 * object tagged "Levels". A lastplayed value of -1 marks "not yet played", so later Play calls do
 * nothing.
 */
using UnityEngine;

public class FreeFallPlayer : MonoBehaviour
{
    float lastplayed;

    public AudioClip myclip;
    bool playing;
    AudioSource audio;

    void Awake()
    {
        audio = GetComponent<AudioSource>();
        lastplayed = -1;
    }

    public void Play()
    {
        if (lastplayed == -1)
        {
            lastplayed = Time.time;
            GetComponent<AudioSource>().PlayOneShot(myclip);
            playing = true;
            Camera.main.GetComponent<AudioController>().FadeOut(false);
        }
    }

    void Update()
    {
        if (playing)
        {
            if (!audio.isPlaying)
            {
                GameObject.FindGameObjectWithTag("Levels").GetComponent<Levels>().ReloadScene();
            }
        }
    }
}
