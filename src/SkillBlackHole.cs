/*
 * Runs the DarkBat black-hole skill as a repeating cycle. Init builds three holes and three trails
 * from prefabs, and UseSkill, called every frame, counts down. When the countdown ends,
 * ActiveSkill launches the trails one after another, and each drops a hole at a random spot. After
 * timeDurationSkill the holes are hidden and the countdown restarts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SkillBlackHole : MonoBehaviour
{
    public float damage { get; set; }

    public float timeActiveSkill { get; set; }

    public float timeDurationSkill { get; set; }

    public GameObject fx;
    public GameObject prefabsBlackHole;
    public GameObject prefabsTrail;

    private float tmpTime;

    /// <summary>
    /// Target spots for the three holes, refilled by RandomPos before every launch.
    /// </summary>
    private Vector3[] pos = {Vector3.zero, Vector3.zero, Vector3.zero};

    /// <summary>
    /// Maps each trail slot to a hole index, in identity order here.
    /// </summary>
    private int[] arr = {0, 1, 2};

    public BulletSkillPassiveDarkBat[] listBlackHole;
    public GameObject[] trail;

    private bool isUsingSkillPassive = false;

    public void Init()
    {
        listBlackHole = new BulletSkillPassiveDarkBat[3];
        trail = new GameObject[3];
        
        for (int i = 0; i < 3; i++)
        {
            listBlackHole[i] = Instantiate(prefabsBlackHole).GetComponent<BulletSkillPassiveDarkBat>();
            listBlackHole[i].gameObject.SetActive(false);

            trail[i] = Instantiate(prefabsTrail);
            trail[i].SetActive(false);
        }

        // Hole 1 keeps the prefab scale, so the holes drop in small, prefab-size and large order.
        listBlackHole[0].transform.localScale = Vector3.one * 0.6f;
        listBlackHole[2].transform.localScale = Vector3.one * 1.4f;

        tmpTime = 0f;
        isUsingSkillPassive = false;
    }

    public void SetActiveSkill()
    {
        RandomPos();
        
        StartCoroutine(ActiveSkill());
    }

    IEnumerator ActiveSkill()
    {
        trail[0].transform.position = transform.position;
        trail[0].SetActive(true);
        EventManager.Instance.Raise(new EventShakingCamera());
        // Each hole appears only when its trail's tween finishes, at that trail's target.
        trail[0].transform.DOMove(pos[0], 1f).OnComplete(() =>
        {
            listBlackHole[arr[0]].transform.position = pos[0];
            listBlackHole[arr[0]].Active();
        });
        yield return new WaitForSeconds(1f);
        EventManager.Instance.Raise(new EventShakingCamera());
        trail[0].SetActive(false);
        trail[0].transform.position = transform.position;

        trail[1].transform.position = transform.position;
        trail[1].SetActive(true);
        trail[1].transform.DOMove(pos[1], 1f).OnComplete(() =>
        {
            listBlackHole[arr[1]].transform.position = pos[1];
            listBlackHole[arr[1]].Active();
        });
        yield return new WaitForSeconds(1f);
        EventManager.Instance.Raise(new EventShakingCamera());
        trail[1].SetActive(false);
        trail[1].transform.position = transform.position;

        trail[2].transform.position = transform.position;
        trail[2].SetActive(true);
        // The third trail travels for 0.6 s, so its hole lands before the final 1 s wait ends.
        trail[2].transform.DOMove(pos[2], 0.6f).OnComplete(() =>
        {
            listBlackHole[arr[2]].transform.position = pos[2];
            listBlackHole[arr[2]].Active();
        });
        
        yield return new WaitForSeconds(1f);
        trail[2].SetActive(false);
        trail[2].transform.position = transform.position;
    }
    
    private void RandomPos()
    {
        // Hole 0 lands upper left, hole 1 upper right, and hole 2 anywhere across a lower band.
        pos[0].x = UnityEngine.Random.Range(-2.8f, -1f);
        pos[0].y = UnityEngine.Random.Range(4f, 5.4f);
        
        pos[1].x = UnityEngine.Random.Range(1f, 2.8f);
        pos[1].y = UnityEngine.Random.Range(4f, 5.4f);
        
        pos[2].x = UnityEngine.Random.Range(-2.8f, 2.8f);
        pos[2].y = UnityEngine.Random.Range(-1f, 1.5f);
    }

    public void UseSkill()
    {
        tmpTime += Time.deltaTime;
        // One timer serves both phases and is zeroed at each switch; e.g. with both times at 10 s,
        // fx shows after 7 s, the holes launch after 10 s and they vanish 10 s later.
        if (isUsingSkillPassive)
        {
            if (tmpTime > timeDurationSkill)
            {
                fx.SetActive(false);
                
                for (int i = 0; i < 3; i++)
                {
                    listBlackHole[i].Hide();
                }
                
                isUsingSkillPassive = false;
                tmpTime = 0f;
            }
        }
        else
        {
            // fx turns on 3 seconds before launch and stays on until the holes are hidden.
            if (tmpTime > timeActiveSkill - 3f && fx.activeInHierarchy == false)
            {
                fx.SetActive(true);
            }
            if (tmpTime > timeActiveSkill)
            {
                SetActiveSkill();
                isUsingSkillPassive = true;
                tmpTime = 0f;
            }
        }
    }

    public void Die()
    {
        // Only the trails are hidden here; the holes are left to their own Update.
        for (int i = 0; i < 3; i++)
        {
            trail[i].SetActive(false);
        }
    }
}
