/*
 * On Start, scales this sprite so its bounds fill the main orthographic camera's view, stretching
 * x and y independently.
 */
using UnityEngine;

public class ResizeSpriteToScreen : MonoBehaviour
{
    private Vector3 posScale = Vector3.one;
    private void Start()
    {
        ResizeSprite();
    }

    void ResizeSprite()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr == null) return;

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // Example: orthographicSize 5 on a 1920x1080 screen gives a height of 10 and a width of 10
        // / 1080 * 1920 ≈ 17.78 world units.
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        posScale.x = worldScreenWidth / width;
        posScale.y = worldScreenHeight / height;

        transform.localScale = posScale;
    }
}
