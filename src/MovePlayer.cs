/*
 * Moves the protagonist from the touch controller's vector and switches between two modes by scene
 * name. Scenes whose name contains "Dungeon" get a heavy, gravity-bound body, the platformer
 * sprite and the jump, attack and skills buttons; other scenes get a weightless top-down body with
 * only the joystick. Start sets the mode for the first scene and OnSceneLoaded repeats it on each
 * later load. Jumping is gated by isJumping, which touching an object tagged "Ground" clears and
 * leaving one sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
    [SerializeField]
    private Button buttonJump;
    [Range(1, 12)]
    public float speed = 3f;
    [SerializeField]
    private float jump;

    [SerializeField]
    private SimpleTouchController controller;

    private Rigidbody2D body;
    private Animator anim;

    [SerializeField]
    private GameObject Jump;
    [SerializeField]
    private GameObject Attack;
    [SerializeField]
    private GameObject Skills;
    [SerializeField]
    private GameObject Joystick;
    [SerializeField]
    private GameObject Frecce;
    [SerializeField]
    private Sprite SpriteNormale;
    [SerializeField]
    private Sprite SpritePlatformer;

    private bool isMoving;
    private bool isJumping;

    // Start is called before the first frame update
    void Start()
    {
        buttonJump.onClick.AddListener(() =>
        {
            TaskJump();
        });
        
        
        Joystick.SetActive(true);
        Jump.SetActive(false);
        Attack.SetActive(false);
        Skills.SetActive(false);
        Frecce.SetActive(false);

        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        isJumping = false;
        // This setup matches OnSceneLoaded, so the two branches must be changed together.
        if (SceneManager.GetActiveScene().name.Contains("Dungeon"))
        {
            body.gravityScale = 30;
            body.mass = 5;
            body.drag = 5;
            body.angularDrag = 2;
            gameObject.GetComponent<SpriteRenderer>().sprite = SpritePlatformer;


            Jump.SetActive(true);
            Attack.SetActive(true);
            Skills.SetActive(true);
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = SpriteNormale;
            body.gravityScale = 0;
            body.mass = 0.0001f;
            body.drag = 0;
            body.angularDrag = 0;


            Jump.SetActive(false);
            Attack.SetActive(false);
            Skills.SetActive(false);
            Joystick.SetActive(true);
            Frecce.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
        // Removing before adding keeps exactly one subscription however many frames run; OnDestroy
        // removes it so a destroyed player gets no further calls.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Movement()
    {
        Vector2 position = controller.GetTouchPosition;
        // The vector is normalized for the position step, so a small joystick push moves as far as
        // a full one; the velocity line below uses the raw value.
        body.MovePosition(body.position + (position.normalized * Time.deltaTime * speed));
        // With gravity (the dungeon) the body keeps its own vertical speed, so the jump and the fall go on.
        body.velocity = new Vector2(position.x, body.gravityScale > 0 ? body.velocity.y : position.y);
        // Only negative x mirrors the sprite; zero input keeps it facing right.
        if(position.x < 0)
        {
            transform.localScale = new Vector3(-1,1,1);
        }else{
            transform.localScale = new Vector3(1,1,1);
        }
        anim.SetFloat("Movimento", Mathf.Abs(position.normalized.x));
        // This call replaces the value set just above. It uses the larger of the horizontal
        // direction and the raw vertical input, so moving only up or down also drives the
        // animation.
        anim.SetFloat("Movimento", Mathf.Max(Mathf.Abs(position.normalized.x), Mathf.Abs(position.y)));
        isMoving = (position.x != 0 || position.y != 0) ? true : false;
    }
    private void TaskJump()
    {
        // isJumping starts false, so the first tap jumps even before any ground contact. Leaving
        // the ground, including walking off an edge, blocks jumping until the next "Ground"
        // collision.
        if(!isJumping){
        body.AddForce(Vector2.up * jump);
        isJumping = true;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (SceneManager.GetActiveScene().name.Contains("Dungeon"))
        {
            body.gravityScale = 30;
            body.mass = 5;
            body.drag = 5;
            body.angularDrag = 2;
            gameObject.GetComponent<SpriteRenderer>().sprite = SpritePlatformer;


            Jump.SetActive(true);
            Attack.SetActive(true);
            Skills.SetActive(true);
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = SpriteNormale;
            body.gravityScale = 0;
            body.mass = 0.0001f;
            body.drag = 0;
            body.angularDrag = 0;


            Jump.SetActive(false);
            Attack.SetActive(false);
            Skills.SetActive(false);
            Joystick.SetActive(true);
            Frecce.SetActive(false);
        }
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnCollisionEnter2D(Collision2D collision) 
    {
       if(collision.gameObject.CompareTag("Ground"))
       {
            isJumping = false;
       }
    }

     void OnCollisionExit2D(Collision2D collision) 
    {
       if(collision.gameObject.CompareTag("Ground"))
       {
            isJumping = true;
       }
    }
}
