/*
 * Plain data holder that pairs an integer progress value with an integer index, both public
 * fields.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.Impl;

public class DataProfileDailyQuest
{
    public int progress;
    public int index;
}
