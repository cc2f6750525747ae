/*
 * Each frame, moves a cursor object to the scaled mouse position, keeping its own depth, and
 * relays pointer events to VRInputModule. Trigger enter and exit report the touched object and
 * record it in currentCollider, and a left click in Update submits on that recorded object.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
[AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour 
    {    
    public float xSens;
    public float ySens;
     /// <summary>
     /// Last collider entered; it is cleared on exit, so a click made after leaving submits
     /// nothing.
     /// </summary>
     private Collider currentCollider;
    
      void Update()
      {
        // move cursor based on user input
        Vector3 v;
        v.x = Input.mousePosition.x * xSens;
        v.y = (Input.mousePosition.y * ySens) -1;
        v.z = this.transform.position.z;
        this.transform.position = v; 
        VRInputModule.cursorPosition = this.transform.position;
        if(Input.GetMouseButtonDown(0))
        {
          
           
                if(currentCollider != null)
                {
                VRInputModule.PointerSubmit(currentCollider.gameObject);
                }
            

         }
        
       }

      void OnTriggerEnter(Collider other)
      {
            VRInputModule.PointerEnter(other.gameObject);
              currentCollider = other;
    
            
      }
    
    
      void OnTriggerExit(Collider other)
      {
            VRInputModule.PointerExit(other.gameObject);
            currentCollider = null;
            
         
      }
    }
}
