/*
 * Eases this object toward the mean position of all followeds, pinned to z -1. Each frame it
 * covers the fraction deltaTime of the gap. It snaps the final 0.05 units so it actually arrives
 * instead of creeping forever.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    public GameObject[] followeds;

    private void Update()
    {
        Vector3 position = Vector3.zero;

        foreach (GameObject player in followeds) {
            position += player.transform.position;
        }

        position /= followeds.Length;
        position = new Vector3(position.x, position.y, -1);
        transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime);
        if (Vector3.Distance(transform.position, position) < 0.05f)
        {
            transform.position = position;
        }
    }

}
