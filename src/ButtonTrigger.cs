/*
 * Adds a press effect to a UI element: pointer-down tweens it to a size-dependent fraction of the
 * scale it had at Start and plays the "click" sound, and pointer-up tweens it back.
 * SetUpdate(true) keeps both tweens running while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent(typeof(EventTrigger))]
[DisallowMultipleComponent]
public class ButtonTrigger : MonoBehaviour
{
    private EventTrigger eventTrigger;
    private Transform tran;
    private float len;
    private Vector3 old_scale;

    // Use this for initialization
    void Start()
    {
        old_scale = transform.localScale;
        tran = transform;
        Vector2 v = tran.GetComponent<RectTransform>().sizeDelta;
        // Bigger elements shrink less. A 200x150 sizeDelta gives 250/5000 + 0.9 = 0.95. A 300x400
        // one gives 1.0, which is capped to 0.97, and a zero size gives 0.9.
        len = v.magnitude / 5000f + 0.9f;
        if (len > 0.97f)
            len = 0.97f;
        eventTrigger = tran.GetComponent<EventTrigger>();
        EventTrigger.Entry ENTRY1 = new EventTrigger.Entry();
        ENTRY1.eventID = EventTriggerType.PointerDown;
        ENTRY1.callback.AddListener(OnClickDown);
        EventTrigger.Entry ENTRY2 = new EventTrigger.Entry();
        ENTRY2.eventID = EventTriggerType.PointerUp;
        ENTRY2.callback.AddListener(OnClickUp);
        eventTrigger.triggers.Add(ENTRY1);
        eventTrigger.triggers.Add(ENTRY2);
    }

    private void OnClickDown(BaseEventData baseEventData)
    {
        tran.DOScale(old_scale * len, 0.2f).SetUpdate(true);

        SoundManage.PlayUISound("click");
    }

    private void OnClickUp(BaseEventData baseEventData)
    {
        transform.DOScale(old_scale, 0.2f).SetUpdate(true);
    }
}
