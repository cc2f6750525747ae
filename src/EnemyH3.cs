using UnityEngine;
using DG.Tweening;

/// <summary>
/// Has no behaviour.
/// </summary>
public class EnemyH3 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
