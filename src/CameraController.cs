/*
 * Plays the camera shake animation: while this object exists it listens for EventShakingCamera and
 * fires the shaking trigger on its Animator.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Animator aniCamera;
    void Start ()
    {
        EventManager.Instance.AddListener<EventShakingCamera>(OnShakingCamera);
	}

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventShakingCamera>(OnShakingCamera);
    }

    private void OnShakingCamera(EventShakingCamera data)
    {
        aniCamera.SetTrigger(Helper.shaking);
    }
}
