/*
 * Runs the bomb skill. InstanceBomb spawns a row of bombs below the screen. UpdateBomb, called
 * each frame, drives each bomb toward a target 1.5 units above the bottom edge at that bomb's own
 * x, pools the bombs that leave the top, and raises a camera-shake event every 0.6 s while any
 * bomb exists. Init must run first to set the spawn and target heights.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillBombController : MonoBehaviour
{
    GameController gameController;
    List<ElementBomb> listElementBomb;
    [SerializeField] int numberBomb;
    [SerializeField] float distanceBomb;
    [SerializeField] float timeDelayToMove;
    float posYinstance;
    float posXinstance;
    Vector3 posInstace;
    Vector3 posTargetP1;
    float posYtargetP1;
    float time;
    float timeToShakingCamera = 0.6f;
    EventShakingCamera eventShakingCamera = new EventShakingCamera();
    public void Init(GameController controller)
    {
        gameController = controller;
        listElementBomb = new List<ElementBomb>();
        posYinstance = Singleton<GameManager>.Instance.tranSideBottom.position.y - 1f;
        posInstace = Vector3.zero;
        posYtargetP1 = Singleton<GameManager>.Instance.tranSideBottom.position.y + 1.5f;
        posTargetP1.y = posYtargetP1;
        // Starting above the 0.6 s period makes the first update shake at once.
        time = 1f;
    }

    public void UpdateBomb()
    {
        int count = listElementBomb.Count;
        if (count <= 0)
            return;
        for (int i = 0; i < count; i++)
        {
            posTargetP1.x = listElementBomb[i].transform.position.x;
            listElementBomb[i].UpdateBomb(posTargetP1);
        }
        CheckDestroyBomb();
        SendShakingCamera();
    }

    public void InstanceBomb()
    {
        posInstace.x = 0f;
        posInstace.y = posYinstance;
        ElementBomb elementBomb = gameController.poolController.SpawnElementBomb(posInstace);
        elementBomb.Init();
        elementBomb.SetTimeDelay(0f);
        listElementBomb.Add(elementBomb);

        // One bomb sits at x 0 with no delay, then numberBomb/2 pairs follow at plus and minus
        // (i+1) times distanceBomb, each with a delay of (i+1) times timeDelayToMove. With
        // numberBomb 4, distance 1.5 and delay 0.1, that gives 0, then ±1.5 at 0.1 s, then ±3 at
        // 0.2 s. An odd numberBomb rounds down, so 5 also gives five bombs.
        for (int i = 0; i < numberBomb / 2; i++)
        {
            posXinstance = (i + 1) * distanceBomb;
            posInstace.x = posXinstance;
            elementBomb = gameController.poolController.SpawnElementBomb(posInstace);
            elementBomb.Init();
            elementBomb.SetTimeDelay((i + 1) * timeDelayToMove);
            listElementBomb.Add(elementBomb);
        }
        for (int i = 0; i < numberBomb / 2; i++)
        {
            posXinstance = -(i + 1) * distanceBomb;
            posInstace.x = posXinstance;
            elementBomb = gameController.poolController.SpawnElementBomb(posInstace);
            elementBomb.Init();
            elementBomb.SetTimeDelay((i + 1) * timeDelayToMove);
            listElementBomb.Add(elementBomb);
        }
    }

    public void DestroyBomb(ElementBomb bomb)
    {
        gameController.poolController.DestroyElementBomb(bomb);
        listElementBomb.Remove(bomb);
    }

    void CheckDestroyBomb()
    {
        for (int i = 0; i < listElementBomb.Count; i++)
            if (listElementBomb[i].transform.position.y > Singleton<GameManager>.Instance.tranSideTop.position.y + 2f)
                DestroyBomb(listElementBomb[i]);

    }

    void SendShakingCamera()
    {
        time += Time.deltaTime;
        if (time > timeToShakingCamera)
        {
            time = 0;
            EventManager.Instance.Raise(eventShakingCamera);
        }
    }

}
