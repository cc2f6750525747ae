/*
 * Lets a pool hand out prefab instances by id, position and rotation, and take them back on
 * Destroy.
 */
using UnityEngine;

public interface IPunPrefabPool
{

    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);


    void Destroy(GameObject gameObject);
}
