using UnityEngine;

/// <summary>
/// Sets one component of a transform's rotation or scale, keeping the others.
/// </summary>
public static class TransformExtension
{
    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 angles = transform.eulerAngles;
        angles.z = z;
        transform.eulerAngles = angles;
    }

    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 angles = transform.localEulerAngles;
        angles.z = z;
        transform.localEulerAngles = angles;
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        Vector3 scale = transform.localScale;
        scale.x = x;
        transform.localScale = scale;
    }
}
