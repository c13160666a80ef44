// Stand-in for the VisualHint SmartPropertyGrid library: the arguments of the grid's events.
using System;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(PropertyEnumerator propertyEnum)
        {
            PropertyEnum = propertyEnum;
        }

        public PropertyEnumerator PropertyEnum { get; }
    }

    public class PropertyChangedEventArgs : PropertyEventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyHyperLinkClickedEventArgs : PropertyEventArgs
    {
        public PropertyHyperLinkClickedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyButtonClickedEventArgs : PropertyEventArgs
    {
        public PropertyButtonClickedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertySelectedEventArgs : PropertyEventArgs
    {
        public PropertySelectedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyCreatedEventArgs : PropertyEventArgs
    {
        public PropertyCreatedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class ValueValidationEventArgs : PropertyEventArgs
    {
        public ValueValidationEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyExpandedEventArgs : PropertyEventArgs
    {
        public PropertyExpandedEventArgs(PropertyEnumerator propertyEnum, bool expanded) : base(propertyEnum)
        {
            Expanded = expanded;
        }

        public bool Expanded { get; }
    }

    public class InPlaceCtrlVisibleEventArgs : PropertyEventArgs
    {
        public InPlaceCtrlVisibleEventArgs(PropertyEnumerator propertyEnum, Control inPlaceCtrl) : base(propertyEnum)
        {
            InPlaceCtrl = inPlaceCtrl;
        }

        public Control InPlaceCtrl { get; }
    }

    /// <summary>Raised by an up/down button; a handler may replace Value, the text that the row then takes.</summary>
    public class PropertyUpDownEventArgs : PropertyEventArgs
    {
        public enum UpDownButtons
        {
            Up,
            Down
        }

        public PropertyUpDownEventArgs(PropertyEnumerator propertyEnum, UpDownButtons buttonPressed, string value) : base(propertyEnum)
        {
            ButtonPressed = buttonPressed;
            Value = value;
        }

        public UpDownButtons ButtonPressed { get; }

        public string Value { get; set; }
    }
}
