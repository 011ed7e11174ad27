/*
 * Shows weapon choices according to the rounded average mark. Below 7 only PanelArma is shown;
 * from 7, 8 and 9, one, two and then all four weapon objects appear. Start sets the state once,
 * and Update repeats the same check every frame so that a change to MediaGeneraleVoti shows at
 * once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class InizializzazioneMenuArma : MonoBehaviour
{
    [SerializeField]
    private GameObject PanelArma;
    [SerializeField]
    private GameObject Arma1;
    [SerializeField]
    private GameObject Arma2;
    [SerializeField]
    private GameObject Arma3; 
    [SerializeField]
    private GameObject Arma4;
    // Start is called before the first frame update
    void Start()
    {
        // Bands are half-open except the top one, [9, 10]. A value below 0 or above 10 matches no
        // branch and leaves every object as it was. Because the average arrives rounded to two
        // decimals, 6.999 comes in as 7.0 and unlocks Arma1.
        if (InfoProtagonista.MediaGeneraleVoti >= 0 && InfoProtagonista.MediaGeneraleVoti < 7)
        {
            PanelArma.SetActive(true);
            Arma1.SetActive(false);
            Arma2.SetActive(false);
            Arma3.SetActive(false);
            Arma4.SetActive(false);
        }else if(InfoProtagonista.MediaGeneraleVoti >= 7 && InfoProtagonista.MediaGeneraleVoti < 8)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(false);
            Arma3.SetActive(false);
            Arma4.SetActive(false);
        }else if(InfoProtagonista.MediaGeneraleVoti >= 8 && InfoProtagonista.MediaGeneraleVoti < 9)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(true);
            Arma3.SetActive(false);
            Arma4.SetActive(false);

        }else if(InfoProtagonista.MediaGeneraleVoti >= 9 && InfoProtagonista.MediaGeneraleVoti <= 10)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(true);
            Arma3.SetActive(true);
            Arma4.SetActive(true);
        }
    }

    void Update()
    {
        // Same bands as Start, rechecked each frame.
        if (InfoProtagonista.MediaGeneraleVoti >= 0 && InfoProtagonista.MediaGeneraleVoti < 7)
        {
            PanelArma.SetActive(true);
            Arma1.SetActive(false);
            Arma2.SetActive(false);
            Arma3.SetActive(false);
            Arma4.SetActive(false);
        }else if(InfoProtagonista.MediaGeneraleVoti >= 7 && InfoProtagonista.MediaGeneraleVoti < 8)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(false);
            Arma3.SetActive(false);
            Arma4.SetActive(false);
        }else if(InfoProtagonista.MediaGeneraleVoti >= 8 && InfoProtagonista.MediaGeneraleVoti < 9)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(true);
            Arma3.SetActive(false);
            Arma4.SetActive(false);

        }else if(InfoProtagonista.MediaGeneraleVoti >= 9 && InfoProtagonista.MediaGeneraleVoti <= 10)
        {
            PanelArma.SetActive(false);
            Arma1.SetActive(true);
            Arma2.SetActive(true);
            Arma3.SetActive(true);
            Arma4.SetActive(true);
        }
    }
}
