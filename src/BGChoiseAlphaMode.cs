using UnityEngine;

public class BGChoiseAlphaMode : MonoBehaviour
{
    public GameObject Alpha_easy;
    public GameObject Alpha_normal;
    public GameObject Alpha_heroic;


    // Start is called before the first frame update
    void Start()
    {
        // Only the easy overlay is switched on here; the normal and heroic overlays keep their
        // scene state.
        Alpha_easy.SetActive(true);
    }

}
