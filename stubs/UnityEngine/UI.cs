// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): graphics, images, texts, buttons, input fields, sliders, toggles,
// the canvas scaler and UnityEvent. Clicks come from the host (Click).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// Does nothing in this stub, whereas Unity's SetNativeSize resizes the image's
        /// RectTransform to the sprite's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image
        {
            get => (targetGraphic ?? (targetGraphic = GetComponent<Image>())) as Image;
            set => targetGraphic = value;
        }
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A player's click: only an active, interactable button answers.</summary>
        public bool Click()
        {
            if (!IsActive() || !IsInteractable()) return false;
            try { onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// The value is clamped to 0..1 and raises no event here, while Unity's Slider clamps to
        /// its minValue..maxValue and invokes onValueChanged when the value changes.
        /// </summary>
        float current;
        /// <summary>Between 0 and 1.</summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool on;
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && group != null)
                    foreach (var other in Engine.AllObjects().SelectMany(g => g.components).OfType<Toggle>().Where(t => t != this && t.group == group))
                        other.isOn = false;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>A player's click flips it, unless it is the one that stays on in its group.</summary>
        public bool Click()
        {
            if (!IsActive() || !IsInteractable()) return false;
            if (on && group != null) return true;
            try { isOn = !on; }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class CanvasScaler : UIBehaviour { public float matchWidthOrHeight; }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
