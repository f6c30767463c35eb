// Stand-in for Unity's UnityEngine.UI, not the real package: only the members that src/, the example
// and the tests call.
using System;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text;
}

public class Image : MonoBehaviour { }

public class Button : MonoBehaviour
{
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}
