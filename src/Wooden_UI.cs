/*
 * Fills the name field with the hero's first and last name joined by a space, and fills the class
 * field, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class Wooden_UI : MonoBehaviour
{

    [SerializeField] private Text campoNome;
    [SerializeField] private Text campoClasse;

    // Start is called before the first frame update
    void Start()
    {

        campoNome.text = (InfoProtagonista.Nome + " " + InfoProtagonista.Cognome);
        campoClasse.text = InfoProtagonista.Classe;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
