/*
 * A MonoBehaviour with no fields and empty Start and Update methods.
 */
using UnityEngine;

public class BulletBombSpider : MonoBehaviour
{
   

    void Start()
    {
        
    }

    void Update()
    {
    }
}
