// Stand-in for the Unity engine: the UI components the scripts use. Nothing is drawn; the start
// prints each Text that is set and wires each Button's onClick.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string value;

        public static event Action<Text> textChanged;

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                textChanged?.Invoke(this);
            }
        }
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }
}
