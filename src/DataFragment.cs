/*
 * Plain data holder pairing an integer fragment type with its count.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using SkyForce;

public class DataFragment 
{
    public int type;

    public int numFragment;

    public DataFragment()
    {

    }
}
