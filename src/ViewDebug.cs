/*
 * A debug overlay. The "bg" button toggles an OnGUI panel and the "bg1" button sets Time.timeScale
 * to 3. Back quits the current game and pops to ViewHome.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

public class ViewDebug : View
{
    Button btn_Debug;
    Button btn_Debug1;
    bool debug;

    public override void Init()
    {
        btn_Debug = transform.Find("bg").GetComponent<Button>();
        btn_Debug.onClick.AddListener(ShowDebugView);                               //开启debug模式功能
        btn_Debug1 = transform.Find("bg1").GetComponent<Button>();
        btn_Debug1.onClick.AddListener(addSpeed);
    }

    void ShowDebugView()
    {
        debug = !debug;
    }

    void addSpeed()
    {
        Time.timeScale = 3f;
    }

    void OnGUI()
    {
        if (debug)
        {
            // Drawn every GUI pass while debug is on. Clicking it saves unLockAllLv as true and
            // isGuideOpen as false through DataHelper.
            if (GUI.Button(new Rect(50, 250, 200, 30), "关卡全解锁并关闭所有引导"))
            {
                DataHelper.Save("unLockAllLv", true);
                DataHelper.Save("isGuideOpen", false);
            }
        }
    }

    public override void Show()
    {
    }

    public override void Hide()
    {
        na.SetActive(false);
    }

    /// <summary>
    /// The current controller's GameQuit runs before ViewManage pops directly to ViewHome.
    /// </summary>
    public override void Back()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewHome");
    }
}
