/*
 * Shows the tutorial object when the scene starts, then swaps it for the end-of-tutorial object
 * once a Player-tagged collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttivaCanvas : MonoBehaviour
{
    [SerializeField] GameObject fineTutorial;
    [SerializeField] GameObject tutorial;
    void Start()
    {
        fineTutorial.SetActive(false);
        tutorial.SetActive(true);

    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            fineTutorial.SetActive(true);
            tutorial.SetActive(false);
        }
    }

    
}
