/*
 * Makes sure one protagonist exists, places it at the "spawn" object or the origin, and makes the
 * camera follow it. Start finds it by the prefab's name, creating it when absent, and keeps its
 * transform in tranProtag for Update.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabProtagonista;
    private SimpleTouchController controller;
    private Transform tranProtag;

    private Vector3 velocity = Vector3.zero;

    private float offset = -9f;
    private float smooth = 0.3f;
    void Start()
    {
        //questa parte controller
            if (!GameObject.Find(prefabProtagonista.name))
            {
                Debug.Log("Protagonista non trovato, lo creo");
                GameObject protagonista = Instantiate(prefabProtagonista);
                // Instantiate appends "(Clone)" to the name, so the prefab name is restored here;
                // the Find by name above matches only that exact name.
                protagonista.name = prefabProtagonista.name;

                tranProtag = protagonista.transform;
                if (GameObject.Find("spawn"))
                {
                    Transform tranSpawn = GameObject.Find("spawn").transform;
                    tranProtag.position = tranSpawn.position;
                }
                else
                {
                    tranProtag.position = new Vector2(0f, 0f);
                }
            }
            else
            {
                Debug.Log("Protagonista trovato! Piglio quello.");
                GameObject protagonista = GameObject.Find(prefabProtagonista.name);
                tranProtag = protagonista.transform;
                controller = protagonista.GetComponentInChildren<SimpleTouchController>();
                // An existing protagonist has its touch controller told the drag ended before it
                // is moved to the spawn.
                controller.EndDrag();
                Debug.Log(controller);
                if (GameObject.Find("spawn"))
                {
                    Transform tranSpawn = GameObject.Find("spawn").transform;
                    tranProtag.position = tranSpawn.position;
                }
                else
                {
                    tranProtag.position = new Vector2(0f, 0f);
                }

            }
    }

    void Update()
    {
        // Until tranProtag is set, the camera stays where it is.
        if (tranProtag != null) {
            Vector3 posCamera = new Vector3(tranProtag.position.x, tranProtag.position.y, tranProtag.position.z + offset);
            // velocity carries SmoothDamp's speed between frames, so it must stay a field. The
            // camera reaches the target, placed offset (-9) along z from the protagonist, in about
            // smooth (0.3) seconds.
            transform.position = Vector3.SmoothDamp(transform.position, posCamera, ref velocity, smooth);
        }
    }
}
