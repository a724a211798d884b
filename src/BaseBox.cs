using UnityEngine;

/// <summary>
/// A box that opens over the menus. currentBaseBox is the one opened last.
/// </summary>
public class BaseBox : MonoBehaviour
{
    public static BaseBox currentBaseBox;

    void OnEnable()
    {
        currentBaseBox = this;
    }

    /// <summary>
    /// Closes every open box.
    /// </summary>
    public void ClearAllBox()
    {
        foreach (BaseBox box in FindObjectsOfType<BaseBox>())
        {
            box.gameObject.SetActive(false);
        }
        currentBaseBox = null;
    }
}
