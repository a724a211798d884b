/*
 * Switches a menu button between a disabled and an enabled look, and pulses the button image's
 * alpha while it is enabled. EnableButton sets the sprite and text colour and resets the pulse
 * state. Update then moves the alpha by speedColor per second until timeOut runs out, flips the
 * direction and restarts the timer.
 */
using UnityEngine.UI;
using UnityEngine;

public class ButtonMainMenu : MonoBehaviour
{
    #region Param
    [SerializeField]
    Image imageButton;
    [SerializeField]
    Text textTitle;
    [SerializeField]
    Sprite spriteDisable;
    [SerializeField]
    Sprite spriteEnable;
    [SerializeField]
    Color colorTextNormal;
    [SerializeField]
    Color colorTextEnable;
    [SerializeField]
    float timeScaleDefault = 1.0f;
    [SerializeField]
    float speedColor = -.5f;
    float timeOut;
    Color color = Color.white;
    #endregion Param
    float colorAlpha;
    bool isEnable;

    public void EnableButton(bool isEnable)
    {
        this.isEnable = isEnable;
        imageButton.sprite = isEnable ? spriteEnable : spriteDisable;
        textTitle.color = isEnable ? colorTextEnable : colorTextNormal;
        if (isEnable)
        {
            transform.localScale = Vector3.one;
            timeOut = timeScaleDefault;
            // Forces a negative speed so each pulse starts by fading out from full alpha. For
            // example, with -0.5 and 1 second the alpha falls from 1 to 0.5 and then climbs back.
            speedColor = -Mathf.Abs(speedColor);
            imageButton.color = Color.white;
            colorAlpha = 1f;
        }
        else
        {
            transform.localScale = Vector3.one;
            imageButton.color = Color.white;
        }
    }

    virtual public void Update()
    {
        if (isEnable)
        {
            if (timeOut > 0)
            {
                timeOut -= Time.deltaTime;
                colorAlpha += speedColor * Time.deltaTime;
                color.a = colorAlpha;
                imageButton.color = color;
            }
            else
            {
                speedColor = -speedColor;
                timeOut = timeScaleDefault;
            }
        }
    }
}
