/*
 * A MonoBehaviour whose Start and Update are empty.
 */
using UnityEngine;

public class PopupInfo : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
