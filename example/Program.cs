/*
 * Drives the game from standard input. Main hooks Level.Build to scene loads, loads the first
 * level and runs one Engine.Step before reading. A line whose first word names a public Levels
 * method calls it on the object tagged Levels, followed by one step; any other line sets the held
 * keys and a frame count. The loop ends at end of input or when Application.quitting fires. Status
 * reports only the clips played since the previous report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game from typed lines: "D,RightArrow 40" holds those keys for 40 frames ("- 10" holds
/// none), and a Levels method such as "LoadNextLevel" or "LoadLevelNumber 1" is called as the
/// scene's buttons would. One status line follows each line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.sceneLoaded += Level.Build;
        SceneManager.LoadScene(Level.levelNames[0], new LoadSceneParameters(LoadSceneMode.Single));
        Engine.Step();
        HashSet<KeyCode> held = new HashSet<KeyCode>();
        Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            System.Reflection.MethodInfo method = typeof(Levels).GetMethod(words[0]);
            if (method != null)
            {
                // Every argument is parsed as an int, so "LoadLevelNumber 1" passes 1.
                object[] args = words.Skip(1).Select(w => (object)int.Parse(w)).ToArray();
                method.Invoke(GameObject.FindGameObjectWithTag("Levels").GetComponent<Levels>(), args);
                Engine.Step();
            }
            else
            {
                // A lone "-" gives an empty set, which releases every key. Keys still held from
                // the last line are not pressed again. For example, "D,RightArrow 40" then "D 10"
                // releases RightArrow and keeps D down with no new key-down.
                HashSet<KeyCode> keys = new HashSet<KeyCode>(words[0].Split(',').Where(k => k != "-").Select(Enum.Parse<KeyCode>));
                foreach (KeyCode k in held.Except(keys))
                {
                    Input.Release(k);
                }
                foreach (KeyCode k in keys)
                {
                    Input.Hold(k);
                }
                held = keys;
                // The frame count defaults to 1, and stepping stops early once quitting has fired.
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0 && !quit; i--)
                {
                    Engine.Step();
                }
            }
            Console.WriteLine(Status(heard));
        }
        SceneManager.sceneLoaded -= Level.Build;
    }

    static string Status(Dictionary<AudioSource, int> heard)
    {
        string status = "t=" + Time.time.ToString("F2") + " scene=" + SceneManager.GetActiveScene().name;
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
        {
            status += " p" + p.GetComponent<PlayerScript2>().playernumber + "=" + (Vector2)p.transform.position;
        }
        GameObject exit = GameObject.FindGameObjectWithTag("Finish");
        if (exit != null)
        {
            status += " orbs=" + GameObject.FindGameObjectsWithTag("Collectable").Length
                + " exit=" + (exit.GetComponent<SpriteRenderer>().enabled ? "open" : "closed")
                + " finished=" + exit.GetComponent<EndScript>().finished
                + " panel=" + (Level.panel && Level.panel.activeSelf);
        }
        status += " music=" + Camera.main.GetComponent<AudioSource>().volume.ToString("F2") + " sounded=";
        foreach (AudioSource s in Level.sources)
        {
            // heard counts each source's clips already reported, and a new source gives 0. For
            // example, with 3 played and 1 seen, clips 2 and 3 are printed and 3 is stored.
            heard.TryGetValue(s, out int seen);
            status += string.Concat(s.played.Skip(seen).Select(c => c.name + ";"));
            heard[s] = s.played.Count;
        }
        return status;
    }
}
