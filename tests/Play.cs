using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Steps the shared scene for the tests.</summary>
public static class Play
{
    /// <summary>An empty scene of that name, with no key held.</summary>
    public static void Fresh(string name = "Test")
    {
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.Release(key);
        }
        SceneManager.LoadScene(name, new LoadSceneParameters(LoadSceneMode.Single));
        Engine.Step();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>Holds the key for a frame, then lets it go for one.</summary>
    public static void Tap(KeyCode key)
    {
        Input.Hold(key);
        Engine.Step();
        Input.Release(key);
        Engine.Step();
    }
}
