/*
 * Generates short random melodic phrases. PlayThisMany picks one of three rhythm patterns for the
 * current waittype and queues its waits. Update then plays one note per queued wait once enough
 * time has passed. Each note is a clip loaded from Resources by instrument, note name and phrasing
 * name. Note choice favours steps of one or two places from the previous note, and phrasings tend
 * to repeat. The last note and phrasing indexes carry over between phrases.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayerScript : MonoBehaviour
{
    public int status;
    AudioSource source;

    int toplay;
    float lastplayed;
    
    List<float> waits;

    public string[] notes;
    public string[] phrasings;

    public string instrument;

    public int waittype;

    int lastnoteidx;
    int lastphrasingidx;

    public float volume;

    public void Awake()
    {
        waits = new List<float>();
        source = GetComponent<AudioSource>();
        lastnoteidx = -1;
        lastphrasingidx = -1;
    }

    public void PlayThisMany(int many)
    {
        // Each waittype 0 pattern sums to 1 and holds 3, 4 or 5 notes. The leading 0 makes the
        // first note sound at once. Any waittype other than 0 or 1 leaves the current list as it
        // is.
        if (waittype == 0)
        {
            int randomized = Random.Range(0, 3);
            if (randomized == 0)
            {
                waits = new List<float>(new float[] { 0, 0.5f, 0.5f });
            }
            else if (randomized == 1)
            {
                waits = new List<float>(new float[] { 0, 0.5f, 0.25f, 0.25f });
            }
            else
            {
                waits = new List<float>(new float[] { 0, 0.25f, 0.25f, 0.25f, 0.25f });
            }
        }
        if (waittype == 1)
        {
            // The waittype 1 patterns are faster: they sum to 0.5, about 0.75 and about 0.42
            // before scaling.
            int randomized = Random.Range(0, 3);
            if (randomized == 0)
            {
                waits = new List<float>(new float[] { 0, 0.125f, 0.125f, 0.125f, 0.125f });
            } else if (randomized == 1)
            {
                waits = new List<float>(new float[] { 0, 0.25f, 0.0833f, 0.0833f, 0.0833f, 0.25f });
            }
            else if (randomized == 2)
            {
                waits = new List<float>(new float[] { 0, 0.0833f, 0.0833f, 0.25f });
            }
            for(int i = 0;i < waits.Count; i++)
            {
                // Update multiplies by 0.75 again, so a 0.125 entry becomes a gap of about 0.07
                // seconds (0.125 × 0.5625).
                waits[i] = waits[i] * 0.75f;
            }
        }
        // toplay is set to the number of notes in this phrase.
        toplay = waits.Count;
    }

    private string NoteToWord(int note)
    {
        return notes[note];
    }

    private AudioClip GetClip(string instrumentname, string notename, string phrasing)
    {
        // Builds the path "sounds/<instrument>/<note>/<phrasing>" inside a Resources folder.
        // Resources.Load returns null when no such asset exists.
        return Resources.Load<AudioClip>("sounds/" + instrumentname + '/' + notename + '/' + phrasing);
    }

    public void Update()
    {
        if (waits.Count > 0)
        {
            // Each wait is measured from the previous note. A waittype 0 entry of 0.5 gives a gap
            // of 0.375 seconds.
            if (Time.time - lastplayed >= waits[0] * 0.75f)
            {
                waits.RemoveAt(0);
                lastplayed = Time.time;
                // which note
                int note = Random.Range(0, notes.Length);
                // Once a note has played, two times in three the next note is redrawn until it is
                // a neighbour; otherwise it is redrawn until it is two places away. With 5 notes
                // and the last at index 4, the first case allows only 3 and the second only 2.
                if (lastnoteidx != -1 && (Random.Range(0,3) != 0))
                {
                    // Draws until a neighbour comes up, where the last note has one.
                    while (Mathf.Abs(note - lastnoteidx) != 1 && (lastnoteidx >= 1 || lastnoteidx + 1 < notes.Length))
                    {
                        note = Random.Range(0, notes.Length);
                    }
                } else
                {
                    // The first note also goes here, so it is index 1 while lastnoteidx is -1. With no
                    // note two places away, the random note stands.
                    while (Mathf.Abs(note - lastnoteidx) != 2 && (lastnoteidx >= 2 || lastnoteidx + 2 < notes.Length))
                    {
                        note = Random.Range(0, notes.Length);
                    }
                }
                lastnoteidx = note;
                int phr = Random.Range(0, phrasings.Length);
                // Two times in three, the previous phrasing is kept.
                if (lastphrasingidx != -1 && (Random.Range(0,3) != 0))
                {
                    phr = lastphrasingidx;
                }
                lastphrasingidx = phr;
                AudioClip clip = GetClip(instrument, NoteToWord(note),phrasings[phr]);
                source.PlayOneShot(clip, 1.0f);
            }
        }
    }

    AudioClip MakeSubclip(AudioClip clip, float start, float stop)
    {
        // Copies the samples between start and stop seconds into a new mono clip. At 44100 Hz with
        // start 0.5 and stop 1.0, it reads 22050 samples beginning at sample 22050.
        int frequency = clip.frequency;
        float timeLength = stop - start;
        int samplesLength = (int)(frequency * timeLength);
        AudioClip newClip = AudioClip.Create(clip.name + "-sub", samplesLength, 1, frequency, false);
        float[] data = new float[samplesLength];
        clip.GetData(data, (int)(frequency * start));
        newClip.SetData(data, 0);
        return newClip;
    }
}
