using System;
using UnityEngine;

/// <summary>
/// Recycling grid on a ScrollRect's content: its children are reused as the rows of a longer list,
/// row r standing at y = r * cell_y, so scrolling the content down brings the higher rows in. As
/// the content moves, the children that leave the window are moved to the rows that enter it, and
/// onInitializeItem(child, childIndex, realIndex) fills each for its data index.
/// </summary>
public class GridAndLoop : MonoBehaviour
{
    public float cell_y = 100f;
    public Action<GameObject, int, int> onInitializeItem;

    private int minIndex = 0;
    private int maxIndex = 0;

    private RectTransform content;
    private RectTransform[] children;
    // The data index each child now shows.
    private int[] realIndexes;
    private int firstIndex = int.MinValue;

    void CacheChildren()
    {
        if (children != null)
        {
            return;
        }
        content = transform as RectTransform;
        children = new RectTransform[content.childCount];
        realIndexes = new int[children.Length];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = content.GetChild(i) as RectTransform;
            realIndexes[i] = int.MinValue;
        }
    }

    /// <summary>
    /// The data indexes run from min to max - 1.
    /// </summary>
    public void SetMinMaxIndex(int min, int max)
    {
        minIndex = min;
        maxIndex = max;
    }

    /// <summary>
    /// Fills every child again for the data index it shows.
    /// </summary>
    public void RefreshChildData()
    {
        CacheChildren();
        Wrap(firstIndex == int.MinValue ? minIndex : firstIndex, true);
    }

    /// <summary>
    /// Moves the children to the rows from index on (kept inside the bounds), so the row of that
    /// index is among them.
    /// </summary>
    public void WrapChildPosWithRealIndex(int index)
    {
        CacheChildren();
        Wrap(index, false);
    }

    void LateUpdate()
    {
        CacheChildren();
        // The lowest row in view is the one the content has been moved down past.
        int first = Mathf.FloorToInt(-content.anchoredPosition.y / cell_y);
        if (first != firstIndex)
        {
            Wrap(first, false);
        }
    }

    // Child i shows the one row in [first, first + count) whose index modulo count is i.
    void Wrap(int first, bool refill)
    {
        int count = children.Length;
        first = Mathf.Max(minIndex, Mathf.Min(first, maxIndex - count));
        firstIndex = first;
        for (int i = 0; i < count; i++)
        {
            int realIndex = first + ((i - first) % count + count) % count;
            if (!refill && realIndexes[i] == realIndex)
            {
                continue;
            }
            realIndexes[i] = realIndex;
            RectTransform child = children[i];
            child.anchoredPosition = new Vector2(child.anchoredPosition.x, realIndex * cell_y);
            // A child past the data (more children than rows) is hidden; one in it is shown again
            // before it is filled, since a hidden child's components can't be found.
            bool inData = realIndex >= minIndex && realIndex < maxIndex;
            child.gameObject.SetActive(inData);
            if (inData && onInitializeItem != null)
            {
                onInitializeItem(child.gameObject, i, realIndex);
            }
        }
    }
}
