// Engine stand-in (not Unity): the UI components and events the game's scripts call. An Image
// keeps its sprite and colour, a Text its text, and pressing a Button runs its listeners: first the
// calls wired in the scene (the Inspector's OnClick, which the host's table gives), then those
// added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>Blank placeholder art has no size of its own, so the size stays.</summary>
        public void SetNativeSize() { }
    }

    /// <summary>As the engine's, a text set to null reads back empty.</summary>
    public class Text : Graphic
    {
        [SerializeField] private string shown = string.Empty;
        public string text { get { return shown; } set { shown = value ?? string.Empty; } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();
        [SerializeField] private List<Object> callTargets = new List<Object>();
        [SerializeField] private List<string> callMethods = new List<string>();
        [SerializeField] private List<string> callArguments = new List<string>();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
        public Image image { get { return GetComponent<Image>(); } }

        /// <summary>Wires the button to a public method, as the Inspector's OnClick does.</summary>
        public void AddPersistentCall(Component target, string method, string argument = null)
        {
            callTargets.Add(target); callMethods.Add(method); callArguments.Add(argument);
        }

        public bool Calls(Type type, string method, string argument)
        {
            for (int i = 0; i < callTargets.Count; i++)
                if (type.IsInstanceOfType(callTargets[i]) && callMethods[i] == method && callArguments[i] == argument) return true;
            return false;
        }

        public void Press()
        {
            for (int i = 0; i < callTargets.Count; i++)
            {
                if (!callTargets[i]) continue;
                MethodInfo m = callTargets[i].GetType().GetMethod(callMethods[i]);
                object[] args = null;
                if (m.GetParameters().Length == 1)
                    args = new object[] { Convert.ChangeType(callArguments[i], m.GetParameters()[0].ParameterType) };
                Runtime.Call(callTargets[i], m, args);
            }
            try { clicked.Invoke(); }
            catch (Exception e) { Runtime.Report(e); }
        }
    }
}
