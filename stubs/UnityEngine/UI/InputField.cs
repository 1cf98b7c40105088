// Stand-in for UnityEngine.UI.InputField: keeps its text; the Host types by setting text and invoking onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            set
            {
                string v = value ?? "";
                if (_text == v)
                {
                    return;
                }
                // The value is stored as given, with no character limit or content validation,
                // unlike Unity's InputField.
                _text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
