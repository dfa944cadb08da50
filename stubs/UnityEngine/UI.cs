// Stand-in for the Unity engine: the UI components, events, the event system and blend modes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    /// <summary>A listener that throws is logged and the others still run.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) Engine.Guard(() => call());
        }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) Engine.Guard(() => call(arg));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// preferredHeight here is 20 per line of text rather than measured from the font and layout as
    /// in Unity.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = "";
        /// <summary>Grows with the line count.</summary>
        public float preferredHeight => text.Split('\n').Length * 20f;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class Dropdown : Selectable
    {
        public int value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The first active event system of the scene.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    EventSystem e = g.GetComponent<EventSystem>();
                    if (e != null && g.activeInHierarchy) return e;
                }
                return null;
            }
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero, One, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
