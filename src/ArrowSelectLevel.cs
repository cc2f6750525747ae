/*
 * Shows the level number on a label and turns on exactly one of three level markers, chosen by the
 * level's remainder when divided by seven.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSelectLevel : MonoBehaviour
{
    [SerializeField] private GameObject gLvlBoss, gLvlNormal;
    [SerializeField] private Text txtLvl;

    [SerializeField] private GameObject gLvlCloud;

    private void HideAll()
    {
        gLvlBoss.SetActive(false);
        gLvlNormal.SetActive(false);
        gLvlCloud.SetActive(false);
    }

    public void Init(int lvl)
    {
        HideAll();
        txtLvl.text = lvl + string.Empty;
        // Remainder 0 picks the boss marker (7, 14, 21, and also 0), remainder 4 picks the cloud
        // marker (4, 11, 18), and anything else picks the normal one; a negative level like -3 has
        // remainder -3 in C# and falls to normal.
        if(lvl % 7 == 0)
        {
            gLvlBoss.SetActive(true);
        }
        else if(lvl % 7 == 4)
        {
            gLvlCloud.SetActive(true);
        }
        else
        {
            gLvlNormal.SetActive(true);
        }
    }
}
