/*
 * Loads scenes by name in single mode. It can load the next entry in levelNames, reload the active
 * scene, load the menu, the credits, or a level by index, and it can quit the application. Update
 * binds Escape to the menu and Return to a reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Levels : MonoBehaviour
{
    public string menuSceneName;
    public string creditSceneName;
    public string[] levelNames;

    public void LoadNextLevel()
    {
        Scene s = SceneManager.GetActiveScene();
        int newscene = -1;
        // The first name matching the active scene wins. With levels [L1, L2, L3] while in L2,
        // newscene becomes 2 and L3 loads. In L3 it becomes 3, past the end, so the menu loads.
        for(int i = 0; i < levelNames.Length; i++)
        {
            if (s.name == levelNames[i])
            {
                newscene = i + 1;
                break;
            }
        }
        // The active scene is not in levelNames, so the menu is loaded instead.
        if (newscene == -1)
        {
            print("Could not find next scene!");
            LoadScene(menuSceneName);
            return;
        }
        if (newscene >= levelNames.Length)
        {
            print("No more levels");
            LoadScene(menuSceneName);
            return;
        }

        LoadScene(levelNames[newscene]);

    }
    public void ReloadScene()
    {
        Scene s = SceneManager.GetActiveScene();
        LoadScene(s.name);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            LoadMenu();
        }
        else
        if (Input.GetKeyUp(KeyCode.Return))
        {
            ReloadScene();
        }
    }

    public void LoadMenu()
    {
        // This skips the load when the menu is already active, so Escape does nothing there.
        if (SceneManager.GetActiveScene().name != menuSceneName)
        {
            LoadScene(menuSceneName);

        }
    }

    public void LoadCredits()
    {
        if (SceneManager.GetActiveScene().name != creditSceneName)
        {
            LoadScene(creditSceneName);
        }
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    public void LoadLevelNumber(int n)
    {
        // Indexes outside the list are ignored.
        if (n >= 0 && n < levelNames.Length)
        {
            LoadScene(levelNames[n]);
        }
    }

    void LoadScene(string scene)
    {
        print("Loading scene " + scene);
        // Single mode unloads all loaded scenes before this one opens.
        SceneManager.LoadScene(scene,new LoadSceneParameters(LoadSceneMode.Single));
    }
}
