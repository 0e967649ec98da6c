/*
 * Places a light ray once at start. The object gets a random x offset, and its LineRenderer gets a
 * top point and a bottom point with random x values and a randomized length. The ray is drawn
 * opaque, far back on the Background layer.
 */
using System;
using UnityEngine;

public class RayOfLight : MonoBehaviour
{
    LineRenderer lr;

    public Color startColor;
    public Color endColor;

    public float xPositionRange = 20;
    public float topXRange = 100;
    public float bottomXRange = 100;
    public float topY = -100;
    public float length = 200;
    public float lengthDeviaton = 50;

    public float alphaGainMax = 0.05f;
    public float alphaRemoveMax = 0.05f;
    public float alphaDeviation = 25;

    private float targetStartAlpha;
    private float targetEndAlpha;
    private float currentStartAlpha;
    private float currentEndAlpha;

    void Start()
    {
        lr = GetComponent<LineRenderer>();
        lr.sortingLayerName = "Background";
        lr.sortingOrder = -8;

        // The colours are forced fully opaque, whatever alpha is set on startColor and endColor.
        lr.SetColors(new Color(startColor.r,startColor.g,startColor.b,1), new Color(endColor.r, endColor.g, endColor.b, 1));


        MoveToNewPosition();
    }

    void Update()
    {
    }

    void MoveToNewPosition()
    {
        transform.position = new UnityEngine.Vector3(UnityEngine.Random.Range(-xPositionRange, xPositionRange), transform.position.y, transform.position.z);
        lr.SetPosition(0, new Vector3(UnityEngine.Random.Range(-topXRange, topXRange), topY, transform.position.z));
        // The bottom y is topY - length - deviation, so with the default values it falls between
        // -350 and -250.
        lr.SetPosition(1, new Vector3(UnityEngine.Random.Range(-bottomXRange, bottomXRange), topY-length-UnityEngine.Random.Range(-lengthDeviaton, lengthDeviaton), transform.position.z));
    }
}
