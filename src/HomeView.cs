/*
 * Home screen tab bar: each Tab pairs a HomeMenu value with its button, and tabs are hidden by the
 * config list or by the app mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeView : View
{
    [System.Serializable]
    public class Tab
    {
        public HomeMenu tabMenu;
        public CustomButton button;
    }

    [SerializeField] private GameObject tabArea;
    [SerializeField] private Tab[] tabs;
    
    public Tab[] Tabs => tabs;
    
    /// <summary>
    /// Only the enum name is lowercased, so a config entry must already be lowercase to match. Each
    /// entry hides the first tab whose name matches.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        List<string> tabsToDisable = Cfg.GetTabsToDisable();

        foreach (string tabToDisable in tabsToDisable)
        {
            foreach (Tab tab in tabs)
            {
                if (tab.tabMenu.ToString().ToLower() == tabToDisable)
                {
                    tab.button.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    private void DisableTab(HomeMenu tab)
    {
        foreach (Tab innerTab in tabs) 
        {
            if (innerTab.tabMenu != tab) continue;
            
            innerTab.button.gameObject.SetActive(false);
            break;
        }
    }

    /// <summary>
    /// Mode 2 hides Cloud, and mode 3 hides five tabs. Other modes change nothing, and no call here
    /// shows a tab again.
    /// </summary>
    public void SetAppMode(int appMode)
    {
        if (appMode == 2)
            DisableTab(HomeMenu.Cloud);

        else if (appMode == 3)
        {
            DisableTab(HomeMenu.Recommended);
            DisableTab(HomeMenu.Album);
            DisableTab(HomeMenu.Storage);
            DisableTab(HomeMenu.Cloud);
            DisableTab(HomeMenu.Stories);
        }
    }
    
    /// <summary>
    /// Editor pass that links each tab to the first button under tabArea whose name starts with the
    /// enum name, so a button named CloudList would match Cloud. A tab with no match keeps its old
    /// button.
    /// </summary>
    private void OnValidate()
    {
        foreach (Tab tab in tabs)
        {
            CustomButton[] children = tabArea.GetComponentsInChildren<CustomButton>();
            
            foreach (CustomButton child in children)
            {
                if (child.name.StartsWith(tab.tabMenu.ToString()))
                {
                    tab.button = child;
                    break;
                }
            }
        }
    }
}
