/*
 * On Start, walks every combination of gun device type, rarity, k from 5 down to 1 and h from 10
 * down to 1, logging the running count at two fixed combinations.
 */
using UnityEngine;
using SkyForce;
using System;

public class testDevice : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // count equals (i*R + j)*50 + (5-k)*10 + (10-h), where R is the number of TypeRare names;
        // for example, i=4, j=1, k=1, h=1 logs (4R+1)*50+49.
        int count = 0;
        for (int i = 0; i < Enum.GetNames(typeof(TypeGunDevices)).Length; i++)
        {
            for (int j = 0; j < Enum.GetNames(typeof(TypeRare)).Length; j++)
            {
                for (int k = 5; k > 0; k--)
                {
                    for (int h = 10; h > 0; h--)
                    {
                        if(j==2 && k == 1 && h == 1 && i == 8)
                        {
                            Debug.Log("index " + count);
                        }
                        if (j == 1 && k == 1 && h == 1 && i == 4)
                        {
                            Debug.Log("index " + count);
                        }
                        count++;
                    }
                }
            }
        }
    }
}
