/*
 * When an object carrying a ShowerScript enters this trigger, this calls its GrowCircle and
 * destroys itself, so it acts only once.
 */
using UnityEngine;

public class CircleGrowScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ShowerScript>())
        {
            collision.gameObject.GetComponent<ShowerScript>().GrowCircle();
            Destroy(gameObject);
        }
    }
}
