/*
 * Declares GiftItem, an empty MonoBehaviour with no members.
 */
using DG.Tweening;
using UnityEngine;

public class GiftItem : MonoBehaviour
{
}
