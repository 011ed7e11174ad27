using UnityEngine;

public class Inseguimento : MonoBehaviour
{
    Transform target;
    [SerializeField]
    private float Stop;
    
    [SerializeField]
    private float speed = 3f;
    private float vita;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        vita = 10;
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector2.Distance(transform.position, target.position)>1) 
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
        if(vita <= 0)
        {
            Destroy(gameObject);
        }
    }
}
