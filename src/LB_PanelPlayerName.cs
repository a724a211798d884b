/*
 * Fills a text once at start with either the stored player name or the PlayFab ID, as chosen by
 * ShowMode in the inspector. The text is not refreshed after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class LB_PanelPlayerName : MonoBehaviour
{
    public Text textPlayerName;
    public SHOWMODE ShowMode = SHOWMODE.Name;

    public enum SHOWMODE
    {
        Name, PlayfabID
    }



    // Use this for initialization
    void Start() {
        switch (ShowMode)
        {
            case SHOWMODE.Name:
            textPlayerName.text = DataManager.PlayerName;
                break;
            case SHOWMODE.PlayfabID :
            textPlayerName.text = DataManager.UserPlayfabID;
                break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
