using UnityEngine;

[ExecuteInEditMode]
public class DiscretePositioning : MonoBehaviour
{

    public bool enab;
    public Vector2 phase;
    public Vector2 mod;

    void Update() {
        // Snapping runs only in the editor while not playing, so play-time movement is never
        // snapped.
        if (Application.isEditor && !Application.isPlaying)
        {
            // A zero step would divide by zero, so nothing is snapped then.
            if (mod.x == 0 || mod.y == 0)
            {
                return;
            }
            Vector3 FromTopLeft = new Vector3(transform.position.x - phase.x, transform.position.y - phase.y, transform.position.z);

            // Snaps to the nearest phase + k*mod; with phase 0.5 and mod 1, x = 2.3 becomes 2.5.
            Vector3 calcloned = new Vector3(Mathf.Round(FromTopLeft.x / mod.x) * mod.x + phase.x, Mathf.Round(FromTopLeft.y / mod.y) * mod.y + phase.y, FromTopLeft.z);

            transform.position = calcloned;
        }
    }
}
