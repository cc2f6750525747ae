/*
 * A singleton overlay canvas that builds a menu at runtime. Each AddCommand clones the item prefab
 * under the container, labels it with the command text and runs the given action when the item is
 * clicked.
 */
using System;
using System.CodeDom;
using UnityEngine;
using UnityEngine.UI;

[Singleton("TestMenu", true)]
public class TestMenu : SingletonUICanvas<TestMenu>
{
    public GameObject menuItemPrefab;
    public GameObject menuContainer;

    void Start()
    {
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }

    public void AddCommand(string command, Action action)
    {
        GameObject menuItem = Instantiate(menuItemPrefab);
        menuItem.transform.SetParent(menuContainer.transform, false);
        menuItem.SetActive(true);
        menuItem.GetComponent<Text>().text = command;
        menuItem.GetComponent<Button>().onClick.AddListener(() => { action(); });
    }
}
