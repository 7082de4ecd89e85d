using UnityEngine;

public class ClutterRandomizer : MonoBehaviour
{
    private float perlinCutoff = 0.5f;

    public Sprite[] clutters;

    void Awake()
    {
        // Sampling the noise at five times the position makes the choice depend on where the
        // object sits. Only positions where the noise exceeds 0.5 get a random sprite from
        // clutters. A missing renderer or an empty array leaves the sprite unchanged.
        if (Mathf.PerlinNoise(transform.position.x * 5, transform.position.y * 5) > perlinCutoff)
        {
            SpriteRenderer spriteRend = GetComponent<SpriteRenderer>();
            if (spriteRend != null)
            {
                if (clutters.Length > 0)
                {
                    spriteRend.sprite = clutters[Random.Range(0, clutters.Length)];
                }
            }
        }
    }
}
