// A stand-in for Unity's UI and TextMesh Pro packages, not the packages: texts, dropdowns and buttons.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            try
            {
                calls?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }

    public class TMP_Dropdown : Selectable
    {
        /// <summary>
        /// In this stub this is a plain field; TMP's value property clamps to the options and fires
        /// onValueChanged.
        /// </summary>
        public int value;
    }
}
