/*
 * This component is empty: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class SaveLoad : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
        
    }
}
