/*
 * In Awake this spawns one tutorial enemy with 1000 health and zero attack. It is placed on the
 * active object named SpawnNemico, or at the origin if none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSpawnBullo : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabNemico;

    private Transform tranNemico;
    
    void Awake()  {
        int VITA = 1000;
        int ATTACCO = 0;

        GameObject nemico = Instantiate(prefabNemico);

        nemico.name = "Nemico_0";
        tranNemico = nemico.transform;
        // The stats are set before the enemy's Start runs, so its experience reward is computed
        // from them.
        nemico.GetComponent<StatisticheNemico>().VitaAttacco(VITA, ATTACCO);
        if (GameObject.Find("SpawnNemico"))  {
            Transform spawnNemici = GameObject.Find("SpawnNemico").transform;
            tranNemico.position = spawnNemici.position;
        }
        else  {
            tranNemico.position = new Vector2(0,0);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



}
