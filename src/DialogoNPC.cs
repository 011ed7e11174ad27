/*
 * Keeps the dialogue hidden until the protagonist collides with this object, then shows it; the
 * forward button hides the NPC object rather than the dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogoNPC : MonoBehaviour
{
    [SerializeField] GameObject protagonista;
    [SerializeField] GameObject dialogo;
    [SerializeField] GameObject NPC;
    [SerializeField] Button avanti;

    // Start is called before the first frame update
    void Start()
    {
        dialogo.SetActive(false);

        NPC.SetActive(true);

        avanti.onClick.AddListener(() => { TaskAvanti(); });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TaskAvanti()
    {
        NPC.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The other collider must have a rigidbody, and the protagonist is matched by object name
        // rather than by reference.
        if ((collision.rigidbody != null) && (collision.gameObject.name == protagonista.name))
        {
            dialogo.SetActive(true);
        }
    }
}
