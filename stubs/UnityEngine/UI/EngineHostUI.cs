// Stand-in host API for Unity's UI input (engine stand-in): Tap and Type act on the UI as a touch or the keyboard would.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Clicks the Button of the active object at path (as GameObject.Find), or flips its Toggle, after firing its
        // EventTrigger's PointerDown and PointerUp entries. Fails, as a touch would, when the button is missing, disabled or
        // not interactable (an EventTrigger still fires; with no button or toggle it counts as the tap), when no EventSystem
        // is enabled, or when the nearest GraphicRaycaster above it is disabled. The EventSystem's selection is the clicked
        // object while the listeners run (the game's handlers read it).
        public static bool Tap(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null || !go.activeInHierarchy) return false;
            var button = go.GetComponent(typeof(Button)) as Button;
            var toggle = button == null ? go.GetComponent(typeof(Toggle)) as Toggle : null;
            Selectable target = button != null ? button : toggle;
            var trigger = go.GetComponent(typeof(EventTrigger)) as EventTrigger;
            bool clicks = target != null && target.enabled && target.interactable;
            if (!clicks && (trigger == null || !trigger.enabled)) return false;
            EventSystem es = EventSystem.current;
            if (es == null) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var raycaster = t.gameObject.GetComponent(typeof(GraphicRaycaster)) as GraphicRaycaster;
                if (raycaster != null) { if (!raycaster.enabled) return false; break; }
            }
            es.currentSelectedGameObject = go;
            if (trigger != null && trigger.enabled)
                foreach (EventTriggerType id in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
                    foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
                        if (entry.eventID == id) entry.callback.Invoke(new BaseEventData());
            if (!clicks) return target == null;
            if (button != null) button.onClick.Invoke();
            else toggle.isOn = !toggle.isOn;
            return true;
        }

        // Sets the text of the InputField of the active object at path, or moves its Slider to that value (as a drag
        // would); false if there is neither.
        public static bool Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            var field = go == null ? null : go.GetComponent(typeof(InputField)) as InputField;
            var slider = go == null || field != null ? null : go.GetComponent(typeof(Slider)) as Slider;
            if (slider != null && slider.enabled && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v))
            {
                slider.value = v;
                return true;
            }
            if (field == null || !field.enabled) return false;
            field.text = text;
            return true;
        }
    }
}
