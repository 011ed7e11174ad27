/*
 * A spawner sets the enemy's health and attack through VitaAttacco right after Instantiate and
 * before Start, and Start derives the experience reward from them. Each frame the enemy moves
 * toward the object named Protagonista and is destroyed once its health reaches zero. Touching the
 * protagonist applies the enemy's attack as damage.
 */
using UnityEngine;

public class StatisticheNemico : MonoBehaviour
{
    public float speed;
    public float stop;
    public float ritirata;

    private int puntiEsperienza;

    [SerializeField]
    private string livello;
    [SerializeField]
    private GameObject protagonista;

    public void VitaAttacco(int vita, int attacco)
    {
        Vita = vita;
        Attacco = attacco;
    }

    public int Vita  {
        get;
        private set;
    }
    public int Attacco {
        get;
        private set;
    }

    public void Danno(int danno)
    {
        Vita -= danno;
    }

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        protagonista = GameObject.Find("Protagonista");
        // Casting to long keeps the product from overflowing int before the division. For example,
        // health 1400 and attack 420 give 588,000 / 1000 = 588 points.
        puntiEsperienza = (int)((long)Vita * Attacco / 1000);

    }

    // Control about enemy made damage
    private void OnCollisionEnter2D(Collision2D collision)  {

        // Damage applies only to bodies that have a rigidbody, are not tagged Arma and share the
        // protagonist's name.
        if (collision.rigidbody != null && !collision.gameObject.CompareTag("Arma"))  {    
            if (collision.gameObject.name == protagonista.name)  {
                
                InfoProtagonista.Danno(Attacco);
                Debug.Log(collision.gameObject.name);
            }
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Attacco" + InfoProtagonista.Attacco);
        Debug.Log("VITA NEMICO " + Vita);
        if (Vita <= 0)  {
            UccidiNemico();
        }

        // Move nemici verso protagonista
        float distance = Vector2.Distance(transform.position, protagonista.transform.position);
        if (distance > 0)  {
            transform.position = Vector2.MoveTowards(transform.position, protagonista.transform.position, this.speed * Time.deltaTime);
        }
    }

    // Controlla se il livello corrente è quello del Tutorial
    private void UccidiNemico()  {
        // Kills in Tutorial1 scenes give no experience.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Tutorial1"))  {
            Destroy(gameObject);
        }
        else  {
            InfoProtagonista.PuntiEsperienza += puntiEsperienza;
            Destroy(gameObject);
        } 
    }
    
}
