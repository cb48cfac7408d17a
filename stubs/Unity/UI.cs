// Stand-in for the Unity engine, written for this project: UnityEvent, the UI components (uGUI) and the
// bit of IMGUI (GUILayout) that the Facebook example uses.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }

        // The copy an Instantiate makes: listeners on objects inside the cloned hierarchy move to
        // their counterparts, listeners on other engine objects stay, closures are dropped.
        internal UnityEvent CopyFor(Dictionary<Object, Object> map)
        {
            // Unity's Instantiate copies only a UnityEvent's persistent listeners, the ones set in
            // the editor, and never those added through AddListener. This stub instead carries
            // added listeners over to the clone.
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction listener in listeners)
            {
                foreach (Delegate call in listener.GetInvocationList())
                {
                    Object target = call.Target as Object;
                    Object counterpart;
                    if ((object)target != null && map.TryGetValue(target, out counterpart))
                    {
                        copy.listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), counterpart, call.Method));
                    }
                    else if ((object)target != null)
                    {
                        copy.listeners.Add((UnityAction)call);
                    }
                }
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private int shown;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        // Setting it (kept within the options, as Unity does) shows that option's text in the
        // caption, the Text on child 0.
        public int value
        {
            get
            {
                return shown;
            }
            set
            {
                if (options.Count == 0)
                {
                    return;
                }
                shown = Math.Max(0, Math.Min(value, options.Count - 1));
                Text caption = transform.childCount > 0 ? transform.GetChild(0).GetComponent<Text>() : null;
                if (caption != null)
                {
                    caption.text = options[shown].text;
                }
            }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; }
    }
}

namespace UnityEngine
{
    // Draws nothing: records what is drawn in Engine.GuiDrawn and takes input from Engine.GuiType
    // and Engine.GuiClick.
    public static class GUILayout
    {
        public static void Label(string text)
        {
            Engine.GuiDrawn.Add("label " + text);
        }

        public static bool Button(string text)
        {
            Engine.GuiDrawn.Add("button " + text);
            if (Engine.guiClick == text)
            {
                Engine.guiClick = null;
                return true;
            }
            return false;
        }

        public static string TextField(string text)
        {
            if (Engine.guiText != null)
            {
                text = Engine.guiText;
                Engine.guiText = null;
            }
            Engine.GuiDrawn.Add("field " + text);
            return text;
        }

        public static void Space(float pixels) { }
    }
}
