// Stands in for the engine's UI controls (UnityEngine.UI): they hold what they show, with no drawing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        bool on = true;
        ToggleGroup toggleGroup;

        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (value && toggleGroup != null)
                    toggleGroup.NotifyToggleOn(this);
            }
        }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                // Unlike Unity, which first takes a toggle out of its old group, this stub leaves
                // it in the old group's list, and setting a group again adds it again.
                toggleGroup = value;
                value?.toggles.Add(this);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        // Turns the group's other toggles off.
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.Where(t => t != toggle))
                other.isOn = false;
        }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }
}
