/*
 * The chase logic matches the player-following enemy, but the target is the object tagged Boss;
 * the animator flag still reacts only to the Player tag.
 */
using UnityEngine;

public class EnemyRoom4Movement : MonoBehaviour
{
    private Transform target;
    private Animator anim;
    private Rigidbody2D body;
    
    /// <summary>
    /// This speed is in world units per second; it is multiplied by Time.deltaTime, so the pace
    /// does not depend on frame rate.
    /// </summary>
    float enemySpeed = 3f;
    
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Boss").transform;
        anim = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        Following();
    }

    void Following()  {
        Vector3 delta = target.position - transform.position;
        transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * enemySpeed);
        if (delta.x < 0)  {
            body.transform.localScale = new Vector3(-1, 1, 1);
        }
        else  {
            body.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void OnCollisionEnter2D(Collision2D col)  {
        // Any other collision clears the flag, so it stays true only until the next contact with
        // something else.
        if(col.gameObject.tag == "Player") {
            anim.SetBool("Collision", true);    
        }
        else  {
            anim.SetBool("Collision", false);
        }
    }
}
