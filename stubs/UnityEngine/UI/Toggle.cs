// Stand-in for UnityEngine.UI.Toggle: isOn raises onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                // No toggle group is told and no graphic fades, unlike Unity's Toggle.
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
