/*
 * Tutorial enemy that walks straight toward the object named Protagonista each frame. Once Vita
 * reaches zero or below, it destroys itself and adds its experience points to the hero's total.
 * VitaAttacco sets Vita and Attacco, and Danno lowers Vita.
 */
using UnityEngine;

public class TutorialNemico : MonoBehaviour
{

    public float speed;
    public float stop;
    public float ritirata;
    public int vita;
    /// <summary>
    /// Starts from the public vita field set in the editor; only this property is checked for death.
    /// </summary>
    public int Vita { get; private set; }
    public int Attacco { get; private set; }
    [SerializeField] private string livello;
    private int puntiEsperienza;

    [SerializeField] private GameObject protagonista;

    public void VitaAttacco(int vita, int attacco)
    {
        this.Vita = vita;
        this.Attacco = attacco;
    }


    public void Danno(int danno)
    {
        // Vita has no floor: Vita 100 hit for 500 becomes -400, which still counts as dead.
        Vita = Vita - danno;
    }

    private void Awake()
    {
        Vita = vita;
    }
    // Start is called before the first frame update
    void Start()
    {
        protagonista = GameObject.Find("Protagonista");
        puntiEsperienza = (int)((long)Vita * Attacco / 1000);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.rigidbody != null)
        {
            if (!collision.gameObject.CompareTag("Arma"))
            {

            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        Debug.Log("Attacco" + InfoProtagonista.Attacco);
        Debug.Log("VITA NEMICO " + this.Vita);
        if (Vita <= 0)
        {
            UccidiNemico();
        }
        if (Vector2.Distance(transform.position, protagonista.transform.position) > 0)
        {
            // MoveTowards moves at most speed times the frame time and never goes past the target.
            transform.position = Vector2.MoveTowards(transform.position, protagonista.transform.position, speed * Time.deltaTime);
        }

    }

    private void UccidiNemico()
    {
        InfoProtagonista.PuntiEsperienza += puntiEsperienza;
        Destroy(this.gameObject);
    }
}
