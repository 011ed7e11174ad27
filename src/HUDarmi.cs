/*
 * Writes fixed attack and defence labels for the four weapons once, at start. The numbers repeat
 * the values AttivaArma assigns, so changing a weapon means editing both files.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDarmi : MonoBehaviour {
    [SerializeField]
    private Text arma1;
    [SerializeField]
    private Text arma2;
    [SerializeField]
    private Text arma3;
    [SerializeField]
    private Text arma4;

	// Use this for initialization
	void Start () {
        arma1.text = "Attacco: 300";
        arma2.text = "Attacco: 400\nDifesa: 50";
        arma3.text = "Attacco: 700\nDifesa: 100";
        arma4.text = "Attacco: 800\nDifesa: 150";

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
