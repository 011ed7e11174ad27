using UnityEngine;

public class AndroidQuit : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabVuoiUscire;
    [SerializeField]
    private GameObject prefabJoystick;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))  { 
            GameObject vuoiUscire;
            GameObject joystickToHide;
            
            vuoiUscire = GameObject.Find(prefabVuoiUscire.name);
            joystickToHide = GameObject.Find(prefabJoystick.name);

            // rende inattivo il joystick, se la domanda non è già aperta
            if (joystickToHide != null) {
                joystickToHide.SetActive(false);
                vuoiUscire = Instantiate(prefabVuoiUscire);
            }

        }
    }
}
