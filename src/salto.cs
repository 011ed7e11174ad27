/*
 * Makes the body jump with an upward force of 20000 when the button is tapped. A new jump is
 * allowed only after a collision with an object tagged "Ground", and leaving such an object blocks
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class salto : MonoBehaviour
{
    [SerializeField]
    private Button buttonSalto;
    private Rigidbody2D rigid;
    private bool isJumping;
    private int jump = 20000;
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        buttonSalto.onClick.AddListener(()=>
        {
            TaskSalto();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void TaskSalto()
    {
        if(!isJumping){
            Debug.Log("Sono Scemo");
            // isJumping starts false, so the first tap works before any ground contact.
            rigid.AddForce(Vector2.up * jump);
            isJumping = true;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision) {
       if(collision.gameObject.CompareTag("Ground")){
           isJumping = false;
       }
    }

    private void OnCollisionExit2D(Collision2D collision) {
       if(collision.gameObject.CompareTag("Ground")){
           isJumping = true;
       }
    }
}
