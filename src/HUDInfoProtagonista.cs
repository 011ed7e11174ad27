/*
 * Fills the protagonist info texts with attack, defense and mana plus their subject bonuses, and
 * with the student's name, class and average mark. Awake writes them once and Update rewrites all
 * of them every frame from InfoProtagonista, so Update's format is the one seen after the first
 * frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class HUDInfoProtagonista : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text textAttacco;
    [SerializeField]
    private UnityEngine.UI.Text textDifesa;
    [SerializeField]
    private UnityEngine.UI.Text textMana;
    [SerializeField]
    private UnityEngine.UI.Text textDescrizioneProtagonista;
    
    void Awake()
    {
        // Here the bonus fraction is shown only rounded, so 0.25 reads as "0.25%", and the average
        // comes straight from GiocatoreDalLogin.
        textAttacco.text = "Attacco: " + InfoProtagonista.Attacco + 
        "\n(bonus " + System.Math.Round(InfoProtagonista.BonusMateriaAttacco, 2) +"%)\n";
        textDifesa.text = "Difesa: " + InfoProtagonista.Difesa + 
        "\n (bonus " + System.Math.Round(InfoProtagonista.BonusMateriaDifesa, 2) +"%)\n";
        textMana.text = "Mana: " + InfoProtagonista.Mana + 
        "\n(bonus " + System.Math.Round(InfoProtagonista.BonusMateriaMana, 2) +"%)\n";
        textDescrizioneProtagonista.text = "Sono l'alunno " + InfoProtagonista.Nome;
        textDescrizioneProtagonista.text += " della classe " + InfoProtagonista.Classe;
        textDescrizioneProtagonista.text += " la mia media dei voti e' di: " 
        + System.Math.Round(GiocatoreDalLogin.MediaVotiGenerale(), 2) + "\n";
    }

    // Update is called once per frame
   void Update()
    {
        // The fraction is rounded to two decimals and then scaled, so 0.25 reads "+25%". The
        // attack figure already includes bonus and weapon through InfoProtagonista's getter.
        textAttacco.text = "Attacco: " + InfoProtagonista.Attacco + 
        "\n(bonus +" + System.Math.Round(InfoProtagonista.BonusMateriaAttacco , 2) * 100 +"%)\n";
        textDifesa.text = "Difesa: " + InfoProtagonista.Difesa + 
        "\n (bonus +" + System.Math.Round(InfoProtagonista.BonusMateriaDifesa , 2) * 100 +"%)\n";
        textMana.text = "Mana: " + InfoProtagonista.Mana + 
        "\n(bonus +" + System.Math.Round(InfoProtagonista.BonusMateriaMana, 2)* 100 +"%)\n";
        textDescrizioneProtagonista.text = "Sono l'alunno " + InfoProtagonista.Nome;
        textDescrizioneProtagonista.text += " della classe " + InfoProtagonista.Classe;
        // This average was already rounded to two decimals in InfoProtagonista.Awake.
        textDescrizioneProtagonista.text += " la mia media dei voti e' di: " 
        + InfoProtagonista.MediaGeneraleVoti + "\n";
    }
}
