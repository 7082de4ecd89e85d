// Stands in for the engine: silent clips, sources that keep what they played, and Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data;
        public int channels;
        public int frequency;

        public int samples { get { return data.Length / channels; } }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int from = offsetSamples * channels;
            Array.Copy(this.data, from, data, 0, Math.Min(data.Length, this.data.Length - from));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int to = offsetSamples * channels;
            Array.Copy(data, 0, this.data, to, Math.Min(data.Length, this.data.Length - to));
            return true;
        }
    }

    /// <summary>Plays nothing aloud: it keeps each clip it was given, and plays on for its length.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();
        float playingUntil;

        public bool isPlaying { get { return Time.time < playingUntil; } }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

        /// <summary>
        /// volumeScale is ignored in this stub, while Unity scales the one shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                played.Add(clip);
                playingUntil = Math.Max(playingUntil, Time.time + clip.length);
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: puts an asset at a path.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }
}
