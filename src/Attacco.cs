/*
 * Deals contact damage. When a body carrying a Rigidbody2D collides with this object and its name
 * matches the protagonista reference, InfoProtagonista.Danno(10) is applied, and defense may
 * reduce that to nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attacco : MonoBehaviour
{
    public float speed;
    public float stop;
    public float ritirata;
    private float colpo1;
    
    public float colpo2;

    public GameObject arma;
    
    public Transform player;
    [SerializeField]
    private GameObject protagonista;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // colpo1 starts as a copy of the inspector value colpo2.
        colpo1 = colpo2;
    }

    private void OnCollisionEnter2D(Collision2D collision) 
    {
        Debug.Log("a caso");
       if(collision.rigidbody != null){
           Debug.Log("toccato qualcosa");
       if(collision.gameObject.name == protagonista.name)
       {
           InfoProtagonista.Danno(10);
           Debug.Log("Mi hai toccato, stolto");
       }
       }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
