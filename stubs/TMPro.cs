// Stand-in for TextMeshPro (TMPro): text and input field components.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour { public string text = ""; }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onSubmit = new();
        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
