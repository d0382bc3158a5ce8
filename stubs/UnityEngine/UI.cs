// Stand-in for the Unity engine (no Unity here): the UI parts keep their state and nothing is
// drawn; Engine's renderer prints the texts and its input presses buttons, toggles and fills
// input fields. Left out: layout, fonts, navigation, pointer events, the event system itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added from code only; they are not copied by Instantiate, as in Unity.
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Only imported by the code: one scene, never loaded or unloaded.
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Sprites
{
    // Only imported by the code.
    public static class DataUtility
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = "";
        internal string shown;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (value != m_Text)
                {
                    m_Text = value;
                    Changed();
                }
            }
        }

        internal override void Cloned()
        {
            if (m_Text != "")
            {
                Changed();
            }
        }

        // Shown again when its object comes back into view.
        internal void Revealed()
        {
            shown = null;
            Cloned();
        }

        void Changed()
        {
            if (!Engine.changed.Contains(this))
            {
                Engine.changed.Add(this);
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual void Select()
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField]
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        // No caret or keyboard here: the player types with the `type` command.
        public void ActivateInputField()
        {
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // A change calls onValueChanged, as in Unity.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value != m_IsOn)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Outline : UIBehaviour
    {
    }
}
