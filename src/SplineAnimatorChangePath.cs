/*
 * A spline animator that moves the object along one path of a LevelController at a time and cycles
 * through its list. UpdateSpline advances passedTime by speed per second and places the object at
 * the sampled point. At a path's end, CompletePath posts a pause event and starts NextpathSetUp.
 * NextpathSetUp waits one second, moves to the next path, resets the time and posts resume. Built
 * paths are cached in pathHas and reused for equal point lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplineAnimatorChangePath : SplineAnimator
{
    public LevelController splines;
    public int currentSpline = 0;
    public Spline path;
    public bool isStop;
    public List<Spline> pathHas = new List<Spline>();
    public override void UpdateSpline()
    {
        if (isStop)
        {
            return;
        }
        passedTime += Time.deltaTime * speed;
        target = path.GetPositionOnSpline(WrapValue(passedTime, 0f, 1f, wrapMode), this);
        // A sampled point exactly at the origin leaves the position and rotation as they were.
        if (target != Vector3.zero)
        {
            if (rotatiomEnemy != null)
            {
                rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
                rotatiomEnemy.rotation = Quaternion.Euler(0f, 0f, rotationZ);
            }
            transform.position = target;
        }
    }

    public override void CompletePath()
    {
        // isComplete keeps repeat calls during the one-second wait from starting more coroutines.
        if (!isComplete)
        {
            this.PostEvent(EventID.SplineAnimatorChangePath_PauseMove);
            StartCoroutine(NextpathSetUp());
            isComplete = true;
        }
    }

    public IEnumerator NextpathSetUp()
    {
        yield return new WaitForSeconds(1f);
        currentSpline += 1;
        // With 3 paths the order is 0, 1, 2, 0.
        if (currentSpline >= splines.listPath.Count)
        {
            currentSpline = 0;
        }
        InitPath(splines.listPath[currentSpline].listPos);
        passedTime = 0;
        this.PostEvent(EventID.SplineAnimatorChangePath_ResumeMove);
        isComplete = false;
    }

    public Spline InitPath(List<Vector3> listPos)
    {
        path = CreatePath(listPos);
        path.gameObject.SetActive(true);
        return path;
    }

    private Spline CreatePath(List<Vector3> listPos)
    {
        bool isSame = true;
        for (int i = 0; i < pathHas.Count; i++)
        {
            isSame = true;
            // A cached path matches only when it has the same node count and every node is at the
            // same position.
            if (pathHas[i].splineNodesTransform.Length != listPos.Count)
            {
                continue;
            }
            for (int j = 0; j < pathHas[i].splineNodesTransform.Length; j++)
            {
                if (pathHas[i].splineNodesTransform[j].position != listPos[j])
                {
                    isSame = false;
                    break;
                }
            }
            if (isSame)
            {
                return pathHas[i];
            }
        }

        // New path objects are created at the origin without a parent, so node world positions
        // equal the list values used in the cache check.
        GameObject obj = new GameObject();
        obj.name = "path Z1";
        // Created inactive; InitPath activates whichever path it returns.
        obj.SetActive(false);
        var spline = obj.AddComponent<Spline>();
        spline.nodeMode = Spline.ControlNodeMode.UseArray;
        int numberNode = listPos.Count;
        spline.splineNodesTransform = new Transform[numberNode];
        for (int i = 0; i < numberNode; i++)
        {
            GameObject node = new GameObject();
            node.transform.parent = spline.transform;
            node.transform.localPosition = listPos[i];
            spline.splineNodesTransform[i] = node.transform;
        }
        pathHas.Add(spline);
        return spline;
    }
}
