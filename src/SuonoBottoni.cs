using UnityEngine.UI;
using UnityEngine;

public class SuonoBottoni : MonoBehaviour
{
    [SerializeField]
    private Button Bottone;
    [SerializeField]
    private AudioSource BottonClick;
    // Start is called before the first frame update
    void Start()
    {
        Bottone.onClick.AddListener(()=>
        {
            TaskOnClick();
        });
        BottonClick.volume = 0;
        BottonClick.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void TaskOnClick()
    {
        BottonClick.volume = 1;
        BottonClick.Play();
    }
}
