/*
 * Singleton holding three shared UI colors; no values are assigned in code.
 */
using UnityEngine;

[Singleton("ColorManager")]
public class ColorManager : Singleton<ColorManager> {
    public Color green;
    public Color red;
    public Color grey;
}
