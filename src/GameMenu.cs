/*
 * Activates the panel once the EndScript on the object tagged "Finish" reports finished. The panel
 * is never hidden again here.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public GameObject panel;

    EndScript end;

    void Awake()
    {
        end = GameObject.FindGameObjectWithTag("Finish").GetComponent<EndScript>();
    }

    void Update()
    {
        if (end != null)
        {
            if (end.finished)
            {
                panel.SetActive(true);
            }
        }
    }
}
