/*
 * An asset created from the editor menu that only holds shared lists of gift sprites, upgrade
 * colour hex strings, avatars and move objects.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Object Pooler", menuName = "SkyForce/Object Pooler")]
public class ObjectPooler : ScriptableObject
{
    public List<Sprite> listSpriteGift;
    public List<string> hexColorUpgrade;
    public List<Sprite> listAvatar;
    public List<GameObject> listObjMove;
}
