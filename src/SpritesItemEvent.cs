using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icons of the event items: exchange results indexed by TypeItemResultExchange, event items by
/// their reward type.
/// </summary>
[Serializable]
public class SpritesItemEvent
{
    public List<Sprite> lstIconItemResultExChange;
    public List<Sprite> lstIconItemEvent;
}
