/*
 * Scrolls a set of side clouds downward and moves each one back up once it falls below the bottom
 * screen marker. An optional extra cloud is re-placed at random on a timer. Init must succeed
 * before UpdateClound does anything. It places the root at a random height, pushes each cloud just
 * outside the left or right screen marker, and derives the recycle threshold from GameManager's
 * side transforms. UpdateClound is driven by another component, since this class has no Update of
 * its own.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class CloundController : MonoBehaviour
{
    [SerializeField]
    private float speed = 0.65f;
    [SerializeField]
    private float speedCloundRandom = 0.65f;
    [SerializeField]
    private float timeShowCloundRandom = 3f;
    public List<Transform> listClound;
    [SerializeField]
    private Transform cloundRandom;
    private int countClound;
    private Vector3 pos = Vector3.zero;
    private Vector3 posCloundRandom = Vector3.zero;
    private float yCheck;
    private float tmpTimeRunCloundRandom;
    private bool isInit;

    public void Init()
    {
        // Once setup has finished, repeat calls do nothing. An empty list returns before isInit is
        // set, so a later call tries again.
        if (isInit)
        {
            return;
        }

        countClound = listClound.Count;

        if (countClound == 0)
        {
            return;
        }

        Vector3 _pos = Vector3.zero;
        _pos.y = Random.Range(-1.5f, 5.5f);
        transform.position = _pos;

        // Clouds recycle when their world Y is 5 units below the bottom marker.
        yCheck = Singleton<GameManager>.Instance.tranSideBottom.position.y - 5f;
        for (int i = 0; i < countClound; i++)
        {
            Vector3 _posClound = listClound[i].localPosition;
            // The sign of the authored local x picks the side. The extra 0.3 units keeps the cloud
            // beyond the marker.
            if (_posClound.x < 0f)
            {
                _posClound.x = Singleton<GameManager>.Instance.tranSideLeft.position.x - 0.3f;
            }
            else
            {
                _posClound.x = Singleton<GameManager>.Instance.tranSideRight.position.x + 0.3f;
            }

            listClound[i].localPosition = _posClound;
        }

        InitCloundRandom();
        isInit = true;
    }

    private void InitCloundRandom()
    {
        if (cloundRandom == null)
        {
            return;
        }

        // The int overload excludes the upper bound, so this is an even pick between the left and
        // right bands.
        if (Random.Range(0, 2) == 0)
        {
            posCloundRandom.x = Random.Range(-8.5f, -7f);
        }
        else
        {
            posCloundRandom.x = Random.Range(7f, 8.5f);
        }
        posCloundRandom.y = Random.Range(15f, 25.5f);     
        cloundRandom.localPosition = posCloundRandom;
    }

    public void UpdateClound()
    {
        if (countClound == 0)
        {
            return;
        }
        for (int i = 0; i < countClound; i++)
        {
            if (listClound[i].position.y < yCheck)
            {
                pos.x = listClound[i].localPosition.x;
                // The cloud jumps up 34 local units and keeps its x, replacing that frame's
                // downward step.
                pos.y = listClound[i].localPosition.y + 34f;
                listClound[i].localPosition = pos;
            }
            else
            {
                listClound[i].localPosition += Vector3.down * speed * Time.deltaTime;
            }
        }

        if (cloundRandom != null)
        {
            tmpTimeRunCloundRandom += Time.deltaTime;
            // The random cloud is re-placed every timeShowCloundRandom seconds, wherever it has
            // drifted.
            if (tmpTimeRunCloundRandom > timeShowCloundRandom)
            {
                tmpTimeRunCloundRandom = 0f;
                InitCloundRandom();
            }
            else
            {
                cloundRandom.localPosition += Vector3.down * speedCloundRandom * Time.deltaTime;
            }
        }
    }
}
