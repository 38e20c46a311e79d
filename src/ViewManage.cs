/*
 * Keeps all UI views in static state: a pool keyed by prefab name, a stack of open panels, and
 * shared currency, guide and scene-loading views. Awake must run before Init or any Show, because
 * those use the cached root, camera and event system. Show pushes a view and hides or closes the
 * views it covers according to their type, while Pop and DirectPop unwind the stack. ViewShow
 * attaches the currency view and, for views flagged hasSceneLoading, defers Show until the loading
 * overlay reports occlusion. Update turns Escape into a Back call on the top view unless input or
 * back navigation is blocked.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ViewManage : MonoBehaviour
{
    private static Transform viewRoot;

    private static EventSystem eventSystem;
    private static bool isEnable = true;

    private static Camera guiCam;

    private static Dictionary<string, View> viewPool = new Dictionary<string, View>();
    private static Stack<View> panelStack = new Stack<View>();

    private static View currency;
    private static ViewSceneLoading sceneLoading;

    public static ViewGuide viewGuide;
    public static ViewDebug viewDebug;
    /// <summary>
    /// Cleared while a scene-loading transition runs and set again by its onPoke callback; Update
    /// ignores Escape in the meantime.
    /// </summary>
    private static bool canBack = true;

    void Awake()
    {
        viewRoot = transform;

        eventSystem = viewRoot.Find("EventSystem").GetComponent<EventSystem>();

        guiCam = viewRoot.Find("GUI Camera").GetComponent<Camera>();

        ViewLoad("ViewWidget");
    }

    public static void Init()
    {
        // The debug view is loaded only when a "park" file exists four directory levels above
        // Util.DataPath.
        string parkFile = Util.DataPath + "/../../../../park";
        if (FileManager.Exits(parkFile))
        {
            viewDebug = ViewLoad("ViewDebug") as ViewDebug;
            viewDebug.gameObject.SetActive(true);
        }
        // The currency view is instantiated directly rather than through Load, so it is not pooled
        // and ViewLoad does not set up its canvas.
        GameObject prefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("View/currency"));
        prefab.transform.SetParent(viewRoot);
        prefab.gameObject.name = "currency";
        currency = prefab.GetComponent<View>();
        currency.gameObject.SetActive(false);

        viewGuide = ViewLoad("ViewGuide") as ViewGuide;
        viewGuide.gameObject.SetActive(false);

        sceneLoading = ViewLoad("ViewSceneLoading") as ViewSceneLoading;
        sceneLoading.gameObject.SetActive(false);
    }

    public static View Show(string name, View.ViewType type = View.ViewType.Undefined)
    {
        View view = ViewLoad(name);
        view.gameObject.SetActive(false);

        // A popup shown over a popup hides the old one but leaves it on the stack. Any other type
        // pops and Closes every non-Undefined view above the nearest Undefined one, then Hides
        // that one. For example, with [Main, A] on the stack, showing B leaves [Main, B] with Main
        // hidden.
        if (panelStack.Count > 0)
        {
            View topView = panelStack.Peek();
            if (view.type == View.ViewType.Popup)
            {
                if (topView.type == View.ViewType.Popup)
                {
                    topView.Hide();
                }
            }
            else
            {
                //当上一个界面不是主界面时
                while (panelStack.Count > 0 && panelStack.Peek().type != View.ViewType.Undefined)
                {
                    View peek = panelStack.Pop();
                    peek.Close();
                }
                if (panelStack.Count > 0)
                {
                    topView = panelStack.Peek();
                    topView.Hide();
                }
            }
        }

        // Pooled views are pushed again even if they are already on the stack, so showing the same
        // name twice stacks one instance twice.
        panelStack.Push(view);

        ViewShow(view);

        return view;
    }

    public static void Pop()
    {
        // The bottom view is never popped. Escape there exits through the SDK or opens a
        // confirmation dialog whose yes action is ExitGame.
        if (panelStack.Count > 1)
        {
            View view = panelStack.Pop();
            if (view.hasSceneLoading)
            {
                canBack = false;
                sceneLoading.onOcclusion = () => {
                    view.Hide();
                    // view is reassigned inside the callback, so the new top is read when the
                    // overlay covers the screen, not when Pop runs.
                    view = panelStack.Peek();
                    ViewShow(view);
                };
                sceneLoading.onPoke = () => {
                    canBack = true;
                };
                sceneLoading.Show();

            }
            else
            {
                view.Hide();
                view = panelStack.Peek();
                // A popup pushed over a view leaves that view active, so closing the popup does
                // not call Show on it again.
                if (!view.gameObject.activeSelf)
                    ViewShow(view);
            }
        }
        else
        {
            if (AndroidInterface.Instance.UseSDKExit())
            {
                AndroidInterface.Instance.SDKExit();
            }
            else
            {
                ViewMsg.OpenYesNo("真的要残忍离开吗？", "提示", "确定", "取消", AndroidInterface.Instance.ExitGame, null);
            }
        }
    }

    public static View GetCurrentView()
    {
        // Stack.Peek throws InvalidOperationException when the stack is empty.
        return panelStack.Peek();
    }

    public static void DirectPop(string name)
    {
        View view;
        // Pops and hides views until the one whose name equals the argument is on top; this match
        // works because Load names each GameObject after its pool key. If no such view is on the
        // stack, the stack empties and Peek throws.
        while (panelStack.Peek().name != name)
        {
            view = panelStack.Pop();
            if (view.gameObject.activeSelf)
            {
                view.gameObject.SetActive(false);
            }
            view.Hide();
        }
        view = panelStack.Peek();
        ViewShow(view);
    }

    private static void ViewShow(View view)
    {
        if (view.hasCurrency)
        {
            // The single currency view is reparented under each view that shows it, so it moves to
            // the latest such view.
            currency.transform.SetParent(view.transform);
            currency.Show();
        }
        if (view.hasSceneLoading)
        {
            canBack = false;
            sceneLoading.onOcclusion = () => {
                view.Show();
            };
            sceneLoading.onPoke = () => {
                canBack = true;
            };
            sceneLoading.Show();
        }
        else
        {
            view.Show();
        }
    }

    public static View ViewLoad(string name)
    {
        View view = Load(name);
        Canvas canvas = view.GetComponent<Canvas>();
        // Reapplied on every call, including for cached views, so each canvas renders through the
        // GUI camera at plane distance 5. The prefab root must carry a Canvas.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = guiCam;
        canvas.planeDistance = 5;
        return view;
    }

    public static View Load(string name)
    {
        View view;
        if (viewPool.ContainsKey(name))
        {
            view = viewPool[name];
        }
        else
        {
            GameObject prefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("View/" + name));
            prefab.transform.SetParent(viewRoot);
            prefab.gameObject.name = name;
            view = prefab.GetComponent<View>();
            viewPool.Add(name, view);
        }
        return view;
    }

    void Update()
    {
        if(!isEnable)
        {
            return;
        }

        if(!canBack)
        {
            return;
        }
        if(ViewGuide.isGuideUpdate)
        {
            return;
        }
        if(UpdataManage.bForceUpdate)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("canBack:" + canBack);
            // Game.Resume runs before Back on every accepted Escape press.
            Game.Resume();
            View topView = panelStack.Peek();
            topView.Back();
        }
    }

    public static void SetUIEventEnable(bool value)
    {
        isEnable = value;
        // Because Update also checks isEnable, this stops Escape handling as well.
        eventSystem.enabled = isEnable;
    }

    public static Transform GetTransformByPath(string absPath)
    {
        return viewRoot.Find(absPath);
    }

    public static void DebugView()
    {
        // Stack.ToArray lists views from top to bottom.
        View[] vs = panelStack.ToArray();
        for (int i = 0; i < vs.Length; i++)
        {
            Debug.LogWarning("view:" + vs[i].name);
        }
    }
}
