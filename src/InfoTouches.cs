/*
 * Writes the current touch position of the left and right controllers each frame, with x and y on
 * separate lines, into two text fields.
 */
using UnityEngine;
using UnityEngine.UI;


public class InfoTouches : MonoBehaviour
{
    public Text leftText;
    public Text rightText;
    public SimpleTouchController leftController;
    public SimpleTouchController rightController;

    void Update (){
        leftText.text = "Left Touch:"+"\nx: " + leftController.GetTouchPosition.x + "\ny: " + leftController.GetTouchPosition.y;
        rightText.text = "Right Touch:"+"\nx: " + rightController.GetTouchPosition.x + "\ny: " + rightController.GetTouchPosition.y;
    }
}
