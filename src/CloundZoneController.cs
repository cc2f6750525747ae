/*
 * Each frame, moves every listed cloud down at moveSpeed along its own local axes. Once a cloud's
 * world Y drops below posYend, that frame lifts it by offsetStart local units instead of moving
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloundZoneController : MonoBehaviour
{
    [SerializeField]
    public List<Transform> listClounds;
    [SerializeField]
    private float moveSpeed = 0f;
    [SerializeField]
    private float offsetStart = 0f;
    [SerializeField]
    private float posYend = 0f;
    private Vector3 tmpPos = Vector3.zero;

    private void Update()
    {
        UpdateMove();
    }

    private void UpdateMove()
    {
        for (int i = 0; i < listClounds.Count; i++)
        {
            if (listClounds[i].position.y < posYend)
            {
                // Only x and y are copied. tmpPos.z is never set and stays 0, so a recycled cloud
                // ends up at local z 0.
                tmpPos.x = listClounds[i].localPosition.x;
                tmpPos.y = listClounds[i].localPosition.y + offsetStart;
                listClounds[i].localPosition = tmpPos;
            }
            else
            {
                listClounds[i].transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            }
        }

    }
}
