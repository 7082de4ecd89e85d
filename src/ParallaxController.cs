/*
 * Shifts each child layer horizontally against the camera's x position. The shift is the layer's
 * own slack, scaled by the camera's x as a fraction of horizontalBound. Each layer keeps its
 * starting local position, so the offsets never accumulate across frames.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public float horizontalBound;
    public float[] layerHorizontalSlack;

    ParallaxLayer[] parallaxLayers;

    private void Awake()
    {
        // Slacks are matched to children by index, so a count mismatch throws at wake.
        if (layerHorizontalSlack.Length != transform.childCount) {
            throw new System.Exception("ParallaxController must have equal amount slacks as children");
        }

        parallaxLayers = new ParallaxLayer[transform.childCount];

        for (int i = 0; i < parallaxLayers.Length; i++)
        {
            parallaxLayers[i] = new ParallaxLayer(transform.GetChild(i), horizontalBound, layerHorizontalSlack[i]);
        }
    }

    void Update()
    {
        foreach (ParallaxLayer layer in parallaxLayers)
        {
            // This reads the Camera on this same object, so the controller must sit on the camera
            // it follows.
            layer.MoveLayer(GetComponent<Camera>().transform.position);
        }
    }

    /// <summary>
    /// Holds one child's transform together with its starting local position, the shared bound and
    /// its own slack.
    /// </summary>
    private class ParallaxLayer
    {
        Vector3 originalPosition;
        Transform tr;
        float bound;
        float slack;

        public ParallaxLayer(Transform transform, float bound, float slack) {
            this.originalPosition = transform.localPosition;
            this.tr = transform;
            this.bound = bound;
            this.slack = slack;
        }

        public void MoveLayer(Vector3 cameraPosition)
        {
            // Example: with bound 10, camera x 5 and slack 2, percentage is -0.5 and the layer
            // sits 1 unit left of its start. With the camera at -10, the layer sits 2 units right.
            float percentage = cameraPosition.x / bound * -1;
            Vector3 positionToGive = new Vector3(originalPosition.x + slack * percentage, originalPosition.y, originalPosition.z);
            tr.localPosition = positionToGive;
        }
    }
}
