using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadTutorial1 : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag("Player")) {
            SceneManager.LoadScene("Tutorial1");
        }
    }
}
