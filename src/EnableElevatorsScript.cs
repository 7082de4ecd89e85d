/*
 * A switch: when a PlayerScript2 enters its trigger, it shows the pressed sprite and sets enab on
 * the ElevatorScript of each listed object, which starts them moving. Nothing here turns them off
 * again.
 */
using UnityEngine;

public class EnableElevatorsScript : MonoBehaviour
{
    public Sprite pressed;

    public GameObject[] elevators;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<PlayerScript2>())
        {
            GetComponent<SpriteRenderer>().sprite = pressed;
            foreach (GameObject o in elevators)
            {
                o.GetComponent<ElevatorScript>().enab = true;
            }
        }
    }
}
