/*
 * Tutorial version of the weapon hit. The attack button shows the weapon, and a coroutine started
 * every frame hides it at the end of the frame. A collision with a body damages each Enemy-tagged
 * object whose name matches the hit object. Damage is a fixed 500 rather than the hero's attack,
 * and bosses are not checked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArmaTutorial : MonoBehaviour
{

    private Transform target;

    [SerializeField] private float speed = 3f;
    [SerializeField] private float Stop;

    [SerializeField] private Button attack;

    [SerializeField] private GameObject arma;

    [SerializeField] private GameObject nemico;
    [SerializeField] private GameObject[] nemici;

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

    }

    // Update is called once per frame
    void Update()
    {

        // A new coroutine starts every frame, so an activated weapon never stays out past the end
        // of the frame.
        StartCoroutine(NascondiArma());

    }

    private void TaskOnClick()
    {
        Debug.Log("Prremuto");
        arma.SetActive(true);

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.rigidbody != null)
        {
            // Looked up again at each hit, so a bully destroyed earlier is not in the array.
            nemici = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < nemici.Length; i++)
            {
                try
                {


                    if (collision.gameObject.name == nemici[i].name)
                    {
                        nemici[i].GetComponent<StatisticheNemico>().Danno(500);
                        Debug.Log("toccato nemico " + i);
                    }
                }
                catch (System.Exception)
                {

                    // Reading the name of a destroyed enemy throws, and the catch rebuilds the
                    // array from the Enemy tag.
                    nemici = GameObject.FindGameObjectsWithTag("Enemy");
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
