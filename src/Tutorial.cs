/*
 * Drives the player in tutorial scenes. Each frame, the touch stick's vector moves the body and
 * sets which way the sprite faces. The jump button pushes the body up once, and it can't push
 * again until a collision with a Ground-tagged object clears isJumping. The attack and jump
 * buttons show only in scenes whose name contains Tutorial1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    [SerializeField] private SimpleTouchController controller;

    [SerializeField] private GameObject UI;

    [SerializeField] private Button buttonJump;

    [SerializeField] private GameObject caricamento;
    
    [SerializeField] private GameObject attack;

    [SerializeField] private GameObject buttonjump;

    private Rigidbody2D body;
    private Animator anim;
    private bool isJumping;
    /// <summary>
    /// Force applied upward in a single AddForce call, so how high it lifts the body depends on the
    /// body's mass.
    /// </summary>
    private int jump = 20000;


    private int speed = 7;


    // Start is called before the first frame update
    void Start()
    {

        if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Tutorial1"))
        {
            attack.SetActive(false);
            buttonjump.SetActive(false);
        }
        else
        {
            attack.SetActive(true);
            buttonjump.SetActive(true);
        }
        caricamento.SetActive(false);
        buttonJump.onClick.AddListener(() =>
        {
            TaskJump();
        });

        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        Movement();
    }

    private void Movement()
    {
        Vector2 dir = controller.GetTouchPosition;
        body.MovePosition(body.position + dir.normalized * Time.deltaTime * speed);
        // With gravity the body keeps its own vertical speed, so the jump and the fall go on.
        body.velocity = new Vector2(dir.x, body.gravityScale > 0 ? body.velocity.y : dir.y);
        // A negative x mirrors the sprite. Zero or positive x faces it right, so letting go of the
        // stick turns it to face right.
        if (dir.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        anim.SetFloat("Movimento", Mathf.Abs(dir.normalized.x));
        anim.SetFloat("Movimento", Mathf.Max(Mathf.Abs(dir.normalized.x), Mathf.Abs(dir.y)));
    }

    void TaskJump()
    {
        if (!isJumping)
        {
            Debug.Log("Sono Scemo");
            body.AddForce(Vector2.up * jump);
            isJumping = true;
        }
    }

    /// <summary>
    /// Runs on every physics step while the bodies touch, so standing on the ground keeps the jump
    /// available.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isJumping = false;
        }
    }

}
