/*
 * Wires four weapon buttons so that pressing one writes its attack and defence values into the
 * static InfoProtagonista.AttaccoArma and DifesaArma, replacing the previous weapon's values.
 * Weapon 1 has no defence, and weapon n uses difesa(n-1). The numbers are the same ones HUDarmi
 * hard-codes in its labels, so the two files must change together.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttivaArma : MonoBehaviour
{
    [SerializeField]
    private Button buttonAttivaArma1;
    [SerializeField]
    private Button buttonAttivaArma2;
    [SerializeField]
    private Button buttonAttivaArma3;
    [SerializeField]
    private Button buttonAttivaArma4;

    /// <summary>
    /// Attack for weapons 1 to 4; defence has only three values because weapon 1 has none.
    /// </summary>
    private int attacco1 = 300;
    private int attacco2 = 400;
    private int attacco3 = 700;
    private int attacco4 = 800;

    private int difesa1 = 50;
    private int difesa2 = 100;
    private int difesa3 = 150;

    public static int Attacco1 { get; set; }
    public static int Attacco2 { get; set; }
    public static int Attacco3 { get; set; }
    public static int Attacco4 { get; set; }

    public static int Difesa1 { get; set; }
    public static int Difesa2 { get; set; }
    public static int Difesa3 { get; set; }



    // Use this for initialization
    private void Start()
    {

        // Listeners are added in Start, so the buttons do nothing until this component has
        // started.
        buttonAttivaArma1.onClick.AddListener(() =>
        {
            TaskArma1();
        }
        );

        buttonAttivaArma2.onClick.AddListener(() =>
        {
            TaskArma2();
        }
        );

        buttonAttivaArma3.onClick.AddListener(() =>
        {
            TaskArma3();
        }
        );

        buttonAttivaArma4.onClick.AddListener(() =>
        {
            TaskArma4();
        }
        );

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void TaskArma1()
    {
        InfoProtagonista.AttaccoArma = attacco1;
        // Setting defence to 0 clears whatever defence a previously chosen weapon left behind.
        InfoProtagonista.DifesaArma = 0;
    }
    private void TaskArma2()
    {
        InfoProtagonista.AttaccoArma = attacco2;
        InfoProtagonista.DifesaArma = difesa1;
    }
    private void TaskArma3()
    {
        InfoProtagonista.AttaccoArma = attacco3;
        InfoProtagonista.DifesaArma = difesa2;
    }
    private void TaskArma4()
    {
        InfoProtagonista.AttaccoArma = attacco4;
        InfoProtagonista.DifesaArma = difesa3;
    }
}
