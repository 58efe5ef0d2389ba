/*
 * Transform extensions that derive depth from height or flip an object horizontally.
 */
using UnityEngine;

public static class Exten
{
    public static void OrderByY(this Transform transform)
    {
        Vector3 pos = transform.localPosition;

        // Derives z from y: y -3 gives z -0.003, so objects lower on screen get a smaller z.
        pos.z = pos.y * 0.001f;
        transform.localPosition = pos;
    }

    public static void ToFacingLeft(this Transform transform)
    {
        Vector3 scale = transform.localScale;

        scale.x = -1;
        transform.localScale = scale;
    }

    public static void ToFacingRight(this Transform transform)
    {
        Vector3 scale = transform.localScale;

        scale.x = 1;
        transform.localScale = scale;
    }
}
