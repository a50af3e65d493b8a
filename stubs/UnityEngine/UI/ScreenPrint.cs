// Host/test API of the engine stand-in (not Unity API): print the active UI as text and act on it with the pointer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // "What the screen shows": an indented tree of the active objects under root (all loaded roots when null),
    // two spaces a level. Only objects that show something, or hold such objects, are printed:
    //   name "text" [button] [toggle on] [input "abc"] [dropdown 2] [slider 0.5] [click] [hover]
    // A control that is not interactable says so: [button disabled].
    public static class ScreenPrint
    {
        public static string Print(Transform root = null)
        {
            var sb = new StringBuilder();
            foreach (var g in root != null ? new[] { root.gameObject } : Host.Roots()) Write(g, 0, root, sb);
            return sb.ToString();
        }

        static bool Write(GameObject g, int depth, Transform root, StringBuilder sb)
        {
            if (g == null || !g.activeInHierarchy) return false;
            int at = sb.Length;
            string tags = Tags(g);
            sb.Append(' ', depth * 2).Append(g.name).Append(tags).Append('\n');
            bool any = tags.Length > 0 || g.transform == root;
            foreach (var t in g.transform.children.ToArray()) any |= Write(t.gameObject, depth + 1, root, sb);
            if (!any) sb.Length = at;
            return any;
        }

        static string Tags(GameObject g)
        {
            var sb = new StringBuilder();
            bool click = false, hover = false;
            foreach (var c in g.components.ToArray())
            {
                if (c is Behaviour b && !b.enabled) continue;
                string tag = c switch
                {
                    Text t => t.text.Length > 0 ? " \"" + t.text.Replace("\n", "\\n") + "\"" : "",
                    Button _ => " [button",
                    Toggle t => t.isOn ? " [toggle on" : " [toggle off",
                    InputField f => " [input \"" + f.text + "\"",
                    Dropdown d => " [dropdown " + d.value,
                    Slider s => " [slider " + s.value.ToString(CultureInfo.InvariantCulture),
                    _ => ""
                };
                if (c is Selectable sel && tag.Length > 0) tag += sel.interactable ? "]" : " disabled]";
                sb.Append(tag);
                click |= !(c is Selectable) && (c is IPointerClickHandler || c is IPointerDownHandler);
                hover |= c is IPointerEnterHandler;
            }
            if (click || hover) sb.Append(click && hover ? " [click hover]" : click ? " [click]" : " [hover]");
            return sb.ToString();
        }
    }

    // The host's pointer and keyboard on the UI, sending the events Unity's input module sends.
    // target is what the pointer hits first; over (default: target) is what lies under the pointer, for a
    // target that covers it (a tutorial overlay passing clicks through).
    public static class Pointer
    {
        static List<GameObject> hovered = new List<GameObject>();

        static PointerEventData Data(GameObject target, PointerEventData.InputButton button) =>
            new PointerEventData { button = button, pointerCurrentRaycast = new RaycastResult { gameObject = target } };

        // Moves the pointer onto target: pointer-exit to what it leaves, pointer-enter to target and its ancestors.
        public static void Enter(GameObject target, GameObject over = null)
        {
            Host.SetPointer(over ?? target, Host.pointer);
            var chain = EventSystem.Chain(target);
            var data = Data(target, PointerEventData.InputButton.Left);
            foreach (var g in hovered.Where(g => !chain.Contains(g)).ToList()) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
            foreach (var g in chain.Where(g => !hovered.Contains(g)).ToList()) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerEnterHandler);
            hovered = chain;
        }

        // Moves the pointer off target onto its parent.
        public static void Exit(GameObject target)
        {
            if (!hovered.Contains(target)) return;
            var parent = target.transform.parent;
            Enter(parent != null ? parent.gameObject : null);
        }

        // Press and release on target: pointer-down and -up to the first handler upwards, then a click if the
        // same object handles it (Button: onClick, Toggle: flip). False if nothing took the press.
        public static bool Click(GameObject target, GameObject over = null, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            Enter(target, over);
            var data = Data(target, button);
            var press = Press(target, data);
            if (press == null) return false;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target)) ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        // Press on from, move onto to carrying from (raycasts hit it first), release there (pointer-up goes to the
        // pressed object, no click). With a cover, the press and release hit the cover over from and to.
        public static void Drag(GameObject from, GameObject to, GameObject cover = null)
        {
            Enter(cover ?? from, from);
            var data = Data(cover ?? from, PointerEventData.InputButton.Left);
            var press = Press(cover ?? from, data);
            Enter(cover ?? to, to);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = cover ?? to };
            EventSystem.dragged = from;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            EventSystem.dragged = null;
        }

        static GameObject Press(GameObject target, PointerEventData data) =>
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);

        // Types text into target's InputField (onValueChanged, then onEndEdit), picks the Dropdown option with
        // that text (or index) or sets the Slider to that number. False if target holds none or it is not interactable.
        public static bool Type(GameObject target, string text)
        {
            var c = target == null || !target.activeInHierarchy ? null : target.components.OfType<Selectable>().FirstOrDefault(s => s is InputField || s is Dropdown || s is Slider);
            if (c == null || !c.isActiveAndEnabled || !c.interactable) return false;
            try
            {
                if (c is InputField f)
                {
                    f.text = text;
                    f.onEndEdit.Invoke(f.text);
                }
                else if (c is Dropdown d)
                {
                    int i = d.options.FindIndex(o => o.text == text);
                    d.value = i >= 0 ? i : int.Parse(text);
                }
                else if (c is Slider s) s.value = float.Parse(text, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }
}
