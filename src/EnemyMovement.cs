/*
 * Each frame the enemy chases the object tagged Player and mirrors its sprite to face it;
 * collisions set an animator flag.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour  {

    private Transform target;
    private Animator anim;
    private Rigidbody2D body;
    
    float enemySpeed = 3f;

    void Start()  {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        anim = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()  {
        following();
    }

    void following()  {
        Vector3 delta = target.position - transform.position;
        // MoveTowards advances at most 3 units per second and stops on the target without
        // overshooting. A negative x offset means the player is to the left, so x scale -1 mirrors
        // the sprite.
        transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * enemySpeed);
        if (delta.x < 0)  {
            body.transform.localScale = new Vector3(-1, 1, 1);
        }
        else  {
            body.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void OnCollisionEnter2D(Collision2D col)  {
        if(col.gameObject.tag == "Player") {
            anim.SetBool("Collision", true);    
        }
        else  {
            anim.SetBool("Collision", false);
        }
    }
}
