using UnityEngine;

/// <summary>
/// Resizes the containing sprite relative to its original size (so you can use a smaller sprite that can scale.)
/// </summary>
public class SpriteFiller : MonoBehaviour
{
    [SerializeField] private SpriteRenderer sr = null;

    private void Awake()
    {
        if (sr == null)
            sr = GetComponent<SpriteRenderer>();

        // Cached in Awake so each SetScale is relative to the starting size, not cumulative.
        _originalSize = sr.size;
    }

    Vector2 newScale;
    Vector2 _originalSize;

    public void SetScale(Vector2 newScale)
    {
        this.newScale = newScale;
        // Original 2x1, scale (3,0.5): size 6x0.5.
        sr.size = new Vector2(_originalSize.x * newScale.x, _originalSize.y * newScale.y);
    }
}
