using UnityEngine;
using UnityEngine.UI;

// Button (or other selectable) script that requires an image (or other graphic) component.
[RequireComponent(typeof(Image))]
public class ScrollViewButton : Button
{
}
