/*
 * Plain data holders for an endless-mode reward: a claim time and a list of gifts, each a gift
 * type with a count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine.UI;
using SkyForce;

public class DataRewardEndless {
    public int timeClaim;
    public List<DataGiftRecive> listDataGift;
}

public class DataGiftRecive {
    public TypeGift type;
    public int count;
}
