/*
 * Keeps a mute flag that starts unmuted and flips on each click of the button on this object;
 * other code reads it through getMute.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;


public class MuteButton : MonoBehaviour
{
    public Button button;
    bool Mute;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any button set in the inspector with the one on this object.
        button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            TaskOnClick();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool getMute(){return Mute;}

    void TaskOnClick()
    {
        if(!Mute)
            Mute = true;
        else
            Mute = false;
    }
}
