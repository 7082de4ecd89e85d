/*
 * In the editor outside play mode, this snaps x and y to a grid of spacing mod shifted by phase,
 * keeping z. A zero mod on either axis disables snapping. Example: mod.x 0.5, phase.x 0.1, x 0.42
 * gives (0.32/0.5 = 0.64, rounded to 1) × 0.5 + 0.1 = 0.6.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DiscretePositioning : MonoBehaviour
{

    public bool enab;
    public Vector2 phase;
    public Vector2 mod;

    void Update() {
        if (Application.isEditor && !Application.isPlaying)
        {
            if (mod.x == 0 || mod.y == 0)
            {
                return;
            }
            Vector3 fromPhase = new Vector3(transform.position.x - phase.x, transform.position.y - phase.y, transform.position.z);

            Vector3 snapped = new Vector3(Mathf.Round(fromPhase.x / mod.x) * mod.x + phase.x, Mathf.Round(fromPhase.y / mod.y) * mod.y + phase.y, fromPhase.z);

            transform.position = snapped;
        }
    }
}
