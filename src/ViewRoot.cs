using UnityEngine;

/// <summary>
/// The UI root (the "ViewRoot" object that holds ViewManage) for the panels that are no View.
/// </summary>
public static class ViewRoot
{
    /// <summary>
    /// The panel of that name under the root; the first call loads it from Resources/View/name.
    /// </summary>
    public static GameObject GetPanel(string name)
    {
        Transform root = GameObject.Find("ViewRoot").transform;
        Transform panel = root.Find(name);
        if (panel == null)
        {
            panel = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("View/" + name)).transform;
            panel.SetParent(root);
            panel.name = name;
        }
        return panel.gameObject;
    }
}
