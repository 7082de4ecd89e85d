/*
 * Moves a Rigidbody2D platform out and back along a list of waypoint objects once enab is set,
 * pausing delayBeforeMove seconds at each one. FixedUpdate steps toward the current target, and
 * Update counts the pause down; the two share nextPoint and currentDelay. The platform keeps its
 * starting offset from the first waypoint, and GetVelocity reports the last step taken.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElevatorScript : MonoBehaviour, Velocitor
{
    public List<GameObject> positions;
    public bool enab;
    public float speed;
    public float delayBeforeMove;

    private Vector3 offset;
    private Vector3 lastmove;

    float currentDelay;

    bool nextPoint;

    int curridx;

    public void Awake()
    {
        if (speed == 0.0f)
        {
            speed = 0.02f;
        }
        // The first waypoint is swapped for a new object at the same place, so the start point no
        // longer follows the original object. The list needs at least one entry here.
        GameObject cloned = new GameObject();
        cloned.transform.position = positions[0].transform.position;
        positions[0] = cloned;

        // Every target gets this offset added, so the platform keeps its initial displacement from
        // the waypoints instead of landing on them.
        offset = transform.position - positions[0].transform.position;
        currentDelay = delayBeforeMove;
        nextPoint = true;
    }

    private void FixedUpdate()
    {
        if (positions.Count < 2)
        {
            return;
        }

        if (!nextPoint)
        {
            return;
        }

        if (enab)
        {
            int moveto = curridx;
            // curridx runs from 0 to 2n-3 to cover the trip out and back, and indexes past n-1 are
            // mirrored. With 4 waypoints, indexes 4 and 5 map to 2 and 1, and then curridx wraps
            // to 0.
            if (moveto >= positions.Count)
            {
                moveto = (2 * positions.Count) - moveto - 2;
            }

            Vector3 position = positions[moveto].transform.position + offset;
            Vector3 direction = (position - transform.position).normalized;
            // Dividing speed by the larger axis component makes the dominant axis move about speed
            // per step. At 45 degrees maxelement is about 0.707, so the step is about 1.41 ×
            // speed.
            float maxelement = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));

            Vector3 last = transform.position;
            Vector3 next = Vector3.MoveTowards(transform.position, position, speed / maxelement);
            GetComponent<Rigidbody2D>().MovePosition(next);
            lastmove = next - last;

            if (Vector2.Distance(transform.position, position) < 0.1f)
            {
                curridx++;
                if (curridx >= positions.Count * 2 - 2)
                {
                    curridx = 0;
                }
                currentDelay = delayBeforeMove;
                // With no delay, the next target is taken on the next physics step; otherwise
                // movement waits until Update runs the delay down.
                nextPoint = delayBeforeMove <= 0;
            }
        }
    }

    void Update()
    {
        if (currentDelay > 0)
        {
            currentDelay -= Time.deltaTime;
            if (currentDelay <= 0)
            {
                nextPoint = true;
            }
        }
    }

    /// <summary>
    /// Returns the displacement of the last physics step, not a per-second rate.
    /// </summary>
    public Vector3 GetVelocity()
    {
        return lastmove;
    }
}
