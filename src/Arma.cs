/*
 * Handles weapon hits. The attack button shows the weapon object, and a coroutine started every
 * frame hides it again at the end of the frame, so it stays out only briefly. When the weapon
 * collides with a body, the hit object's name is matched against the Enemy- and Boss-tagged
 * objects, looked up again at each hit. Each match takes the hero's attack value as damage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Arma : MonoBehaviour
{
    private Transform target;

    [SerializeField] private float speed = 3f;
    [SerializeField] private float Stop;

    [SerializeField] private Button attack;

    [SerializeField] private GameObject arma;

    [SerializeField] private GameObject nemico;

    [SerializeField] private GameObject boss;
    [SerializeField] private GameObject[] nemici;
    [SerializeField] private GameObject[] Boss;
    [SerializeField] private Sprite Matita;


    private void Awake()
    {
        arma.SetActive(false);

        attack.onClick.AddListener(() => { TaskOnClick(); });
    }

    // Start is called before the first frame update
    void Start()
    {
        nemici = GameObject.FindGameObjectsWithTag("Enemy");
        Boss = GameObject.FindGameObjectsWithTag("Boss");

    }

    // Update is called once per frame
    void Update()
    {

        StartCoroutine(NascondiArma());

    }

    private void TaskOnClick()
    {
        Debug.Log("Prremuto");
        arma.SetActive(true);

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Hits from objects without a Rigidbody2D are ignored.
        if (collision.rigidbody != null)
        {
            // The enemies of a dungeon are spawned after Start, when the hero already exists.
            nemici = GameObject.FindGameObjectsWithTag("Enemy");
            Boss = GameObject.FindGameObjectsWithTag("Boss");

            // Matching is by name, so every tagged object that shares the hit object's name takes
            // damage.
            for (int i = 0; i < nemici.Length; i++)
            {
                try
                {


                    if (collision.gameObject.name == nemici[i].name)
                    {
                        nemici[i].GetComponent<StatisticheNemico>().Danno(InfoProtagonista.Attacco);
                        Debug.Log("toccato nemico " + i);
                    }
                }
                catch (System.Exception)
                {

                    // Reading the name of an enemy that has been destroyed but is still in the
                    // array throws, and the catch rebuilds the array from the Enemy tag.
                    nemici = GameObject.FindGameObjectsWithTag("Enemy");
                }
            }

            for (int i = 0; i < Boss.Length; i++)
            {
                try
                {


                    if (collision.gameObject.name == Boss[i].name)
                    {
                        Boss[i].GetComponent<StatisticheNemico>().Danno(InfoProtagonista.Attacco);
                        Debug.Log("toccato Boss " + i);
                    }
                }
                catch (System.Exception)
                {

                    // Same rebuild for bosses, from the Boss tag.
                    Boss = GameObject.FindGameObjectsWithTag("Boss");
                }
            }
        }
    }

    IEnumerator NascondiArma()
    {
        yield return new WaitForEndOfFrame();
        arma.SetActive(false);
    }
}
