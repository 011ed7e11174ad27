using UnityEngine;

public class CameraBehaviourScript : MonoBehaviour  {

    Transform player;
    public string objectName = "Player";

    Vector3 velocity = Vector3.zero;
    float offset = -9.0f;
    float smooth = 0.3f;

    // Start is called before the first frame update
    void Start()  {
        player = GameObject.FindGameObjectWithTag(objectName).transform;
    }

    // Update is called once per frame
    void Update()  {
        if (player != null) {
            var targetPosition = new Vector3 (player.position.x, player.position.y, player.position.z + offset);
            transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref velocity, smooth);
        }
    }
}
