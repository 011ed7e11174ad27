using UnityEngine;
using UnityEngine.UI;

public class Protagonista : MonoBehaviour
{
    private Libretto libretto; 
  
    [SerializeField]
    private GameObject menuOpzioni;
    [SerializeField]
    private GameObject infoProtagonista;

    private void Awake() 
    {
        DontDestroyOnLoad(this);
        menuOpzioni.SetActive(false);
        infoProtagonista.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
