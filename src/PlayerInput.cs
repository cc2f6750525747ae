/*
 * Turns pointer input into the direction that ShipController.Move reads. Init seeds direction
 * according to the control type, and CheckUserInput dispatches to the swipe or touch handler each
 * time it is called. In swipe mode, direction is the world-space delta since the previous frame
 * and drops to zero on release. In touch mode, it is the world point under the pointer, and
 * speedMove ramps up from a start speed toward the ship's top speed while held. Presses are
 * ignored while a UI element is selected, and isSelected records whether the current press began a
 * drag.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerInput : MonoBehaviour
{
    public float speedMove { get; set; }

    private Vector3 startPosTouch;

    private Vector3 currentPosTouch;

    private bool isSelected;

    private Camera cameraMain;

    [HideInInspector] public Vector3 direction;

    private Touch touch;

    private EventSystem eventSystem;

    #region MONO
    public void Init()
    {
        switch (GameManager.Instance.profileUser.GetTypeControl())
        {
            case TypeControl.SWIPE:
                // Swipe treats direction as an offset, so zero means stay; touch treats it as a
                // target, so the ship's own position means stay.
                direction = Vector3.zero;
                break;
            case TypeControl.TOUCH:
                direction = GameController.Instance.shipController.transform.position;
                break;
        }

        cameraMain = Camera.main;
    }

    public void CheckUserInput()
    {
        if (!GameController.Instance.isReceiveInput)
        {
            return;
        }

        switch (GameManager.Instance.profileUser.GetTypeControl())
        {
            case TypeControl.SWIPE:
                CheckUserSwipe();
                break;
            case TypeControl.TOUCH:
                CheckUserTouch();
                break;
        }
    }
    #endregion

    #region METHOD
    // Swipe
    private void CheckUserSwipe()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press that lands while a UI element is selected starts no drag, so later held
            // frames are ignored too.
            eventSystem = EventSystem.current;
            if (eventSystem.currentSelectedGameObject != null)
            {
                return;
            }

            if (isSelected)
            {
                return;
            }

            startPosTouch = cameraMain.ScreenToWorldPoint(GetPositionInput());
            startPosTouch.z = 0;
            isSelected = true;
        }
        else if (Input.GetMouseButton(0))
        {
            if (!isSelected)
            {
                return;
            }
            currentPosTouch = cameraMain.ScreenToWorldPoint(GetPositionInput());

            direction = currentPosTouch - startPosTouch;
            direction.z = 0;

            // Moving the anchor every frame makes direction a per-frame delta: a drag from x 1 to
            // 1.2 to 1.5 yields 0.2 and then 0.3.
            startPosTouch = currentPosTouch;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isSelected = false;
            direction = Vector3.zero;
        }
    }

    //Touch
    private void CheckUserTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            eventSystem = EventSystem.current;
            if (eventSystem.currentSelectedGameObject != null)
            {
                return;
            }

            if (isSelected)
            {
                return;
            }

            direction = cameraMain.ScreenToWorldPoint(GetPositionInput());
            direction.z = 0;
            isSelected = true;

            // Each new press restarts from the slow start speed.
            speedMove = GameManager.Instance.dataPlayer.speedMoveStart;

        }
        else if (Input.GetMouseButton(0))
        {
            if (!isSelected)
            {
                return;
            }

            direction = cameraMain.ScreenToWorldPoint(GetPositionInput());
            direction.z = 0;

            // Accelerates by speedShip per second and caps at speedShip; with speedShip 10 and a
            // start of 2, full speed is reached after 0.8 seconds.
            speedMove += Time.deltaTime * GameManager.Instance.dataPlayer.speedShip;
            if (speedMove >= GameManager.Instance.dataPlayer.speedShip)
                speedMove = GameManager.Instance.dataPlayer.speedShip;


        }
        else if (Input.GetMouseButtonUp(0))
        {
            isSelected = false;
            speedMove = GameManager.Instance.dataPlayer.speedMoveStart;
        }
        else
        {
            // With no pointer activity the target is the ship's current position, so MoveTowards
            // leaves the ship in place.
            direction = GameController.Instance.shipController.transform.position;
        }
    }

    private Vector3 GetPositionInput()
    {
        // Touch 0 is used only when more than one touch is down; otherwise the mouse position is
        // read.
        if (Input.touchCount > 1)
            return Input.GetTouch(0).position;
        return Input.mousePosition;
    }
    #endregion
}
