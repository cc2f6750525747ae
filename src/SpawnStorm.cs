/*
 * Shows a storm particle effect over scroll-distance ranges set per level. Init looks up the
 * level's ranges, creating the storm object once and reusing it afterwards. UpdateStorm, fed the
 * island layer's y each frame, starts the effect when the scrolled distance passes a range's start
 * and stops it past that range's end.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnStorm : MonoBehaviour {

    public DataStorm dataStorm;
    public GameObject gStorm;
    private bool isInitStorm;
    private bool isShowingStorm;
    private List<DataElementStorm> listDataStorm;
    private int numStorm;
    private int currentStorm;
    private DataElementStorm dataStormCurrent;
    GameObject storm;
    ParticleSystem parStorm;

    public void Init(int level)
    {
        if (storm != null)
        {
            storm.SetActive(false);
        }
        isShowingStorm = false;
        // A level with no entry disables storms until the next Init.
        if (dataStorm.dataStorm.ContainsKey(level))
        {
            listDataStorm = dataStorm.dataStorm[level];
            numStorm = listDataStorm.Count;
            currentStorm = 0;
            dataStormCurrent = listDataStorm[currentStorm];
            isInitStorm = true;
            if (storm == null)
            {
                storm = Instantiate(gStorm);
            }
            else
            {
                storm.SetActive(true);
            }
            parStorm = storm.GetComponent<ParticleSystem>();
        }
        else
        {
            isInitStorm = false;
        }
    }

    public void InitStorm()
    {        
       // A deactivated storm is reactivated; an active one, stopped after an earlier range, is
       // replayed together with its children.
       if (!storm.activeSelf)
       {
           storm.SetActive(true);
       }
       else
       {
           parStorm.Play(true);
       }
    }

    public void UpdateStorm(float posY)
    {
        if (isInitStorm)
        {
            if (isShowingStorm)
            {
                // Once the last storm has passed its end post, it stops and updates stop until the next Init.
                if (currentStorm >= numStorm && posY * -1 > dataStormCurrent.posXEnd)
                {
                    parStorm.Stop(true);
                    isInitStorm = false;
                    return;
                }
                // currentStorm was advanced when this storm started, so it now indexes the next
                // range: with two ranges, the start of range 0 sets currentStorm to 1, and passing
                // range 0's end loads range 1.
                if (posY * -1 > dataStormCurrent.posXEnd)
                {
                    isShowingStorm = false;
                    parStorm.Stop(true);
                    dataStormCurrent = listDataStorm[currentStorm];
                }
            }
            else
            {
                if (posY * -1 > dataStormCurrent.posXStart)
                {
                    isShowingStorm = true;
                    currentStorm++;
                    InitStorm();
                }
            }
        }
    }
}
