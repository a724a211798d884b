using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel shown while the game waits on the network or a scene load.
/// </summary>
public class PanelWaiting : MonoBehaviour
{
    [SerializeField]
    Text textMessage;

    public void ShowWaiting(string message)
    {
        gameObject.SetActive(true);
        textMessage.text = message;
    }
}
