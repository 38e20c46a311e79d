using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// On a ScrollRect: when a drag ends, slides the content so that the child nearest the scroll's
/// centre sits on it; CenterOn does the same for a given child. onCenterChange gets the child that
/// is now centred.
/// </summary>
public class CenterOnChild : MonoBehaviour
{
    public Action<GameObject> onCenterChange;
    public float duration = 0.2f;

    private ScrollRect scroll;
    // Where the content was when the pointer went down; if it has moved by the time the pointer
    // goes up, the content was dragged.
    private Vector2 pressPos;

    private ScrollRect Scroll
    {
        get
        {
            if (scroll == null)
            {
                scroll = GetComponent<ScrollRect>();
            }
            return scroll;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPos = Scroll.content.anchoredPosition;
        }
        else if (Input.GetMouseButtonUp(0) && Scroll.content.anchoredPosition != pressPos)
        {
            Transform nearest = null;
            float min = float.MaxValue;
            foreach (Transform child in Scroll.content)
            {
                float distance = OffsetFromCentre(child).magnitude;
                if (child.gameObject.activeSelf && distance < min)
                {
                    min = distance;
                    nearest = child;
                }
            }
            if (nearest != null)
            {
                CenterOn(nearest);
            }
        }
    }

    public void CenterOn(Transform target)
    {
        RectTransform content = Scroll.content;
        Vector3 offset = OffsetFromCentre(target);
        Vector2 pos = content.anchoredPosition;
        if (Scroll.horizontal)
        {
            pos.x -= offset.x;
        }
        if (Scroll.vertical)
        {
            pos.y -= offset.y;
        }
        Scroll.StopMovement();
        content.DOKill();
        content.DOAnchorPos(pos, duration);
        if (onCenterChange != null)
        {
            onCenterChange(target.gameObject);
        }
    }

    // Where the child is from the scroll's centre, in the scroll's units.
    Vector3 OffsetFromCentre(Transform child)
    {
        return transform.InverseTransformPoint(child.position);
    }
}
