// Stand-in for the VisualHint SmartPropertyGrid library: the in-place editing of values. The editor laid over a value
// follows the row's feel; a committed value is checked by the row's validator, written to the bound object, and
// announced with PropertyChanged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid
    {
        private Func<Property, bool> _CommitEditor;
        private bool _Committing;

        private void ShowEditor(Property row)
        {
            if (row == _EditedRow && _Editor != null)
                return;
            HideEditor(true);
            if (!_Rows.Contains(row))
                return;
            var value = row.Value;
            var feel = EffectiveFeel(row);
            bool isButton = string.Equals(feel, FeelNames.Button, StringComparison.OrdinalIgnoreCase);
            if (value == null || !Enabled || !row.Enabled || feel == FeelNames.None || (value.ReadOnly && !isButton))
                return;
            switch (feel.ToLowerInvariant())
            {
                case FeelNames.Checkbox:
                    ToggleValue(row);
                    return;
                case FeelNames.Button:
                    {
                        var editor = new PropInPlaceButton();
                        editor.TextBox.Text = value.DisplayString;
                        if (row.Feel != null)
                            editor.ButtonText = row.Feel.ButtonCaption;
                        editor.Button.Click += (s, e) => PropertyButtonClicked?.Invoke(this, new PropertyButtonClickedEventArgs(new PropertyEnumerator(this, row)));
                        Open(row, editor, r => true);
                        return;
                    }
                case FeelNames.UITypeEditor:
                    {
                        var editor = new PropInPlaceUITypeEditor(value);
                        editor.TextBox.Text = value.DisplayString;
                        editor.TextBox.ReadOnly = value.UnderlyingType != typeof(string);
                        editor.ValueEdited += (s, e) => CloseEditorLater(row);
                        Open(row, editor, r => editor.Tag != null ? Store(r, editor.Tag) : Store(r, ParseOrInvalid(r, editor.TextBox.Text)));
                        return;
                    }
                case FeelNames.List:
                case FeelNames.RadioButton:
                case FeelNames.EditList:
                    {
                        bool free = feel.Equals(FeelNames.EditList, StringComparison.OrdinalIgnoreCase);
                        var choices = value.GetChoices();
                        var combo = new ComboBox { DropDownStyle = free ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList, FlatStyle = FlatStyle.Flat };
                        foreach (var choice in choices)
                            combo.Items.Add(choice.Value);
                        var current = value.DisplayString;
                        combo.SelectedIndex = combo.Items.IndexOf(current);
                        if (free)
                            combo.Text = current;
                        if (!free)
                            combo.SelectionChangeCommitted += (s, e) => CloseEditorLater(row);
                        Open(row, combo, r =>
                        {
                            if (combo.SelectedIndex >= 0 && (!free || combo.Text == (string)combo.Items[combo.SelectedIndex]))
                                return Store(r, choices[combo.SelectedIndex].Key);
                            return free ? Store(r, ParseOrInvalid(r, combo.Text)) : true;
                        });
                        if (!free)
                            combo.DroppedDown = true;
                        return;
                    }
                case FeelNames.EditUpDown:
                case FeelNames.UpDown:
                    {
                        var editor = new PropInPlaceUpDown();
                        editor.TextBox.Text = value.DisplayString;
                        editor.Pressed += button => StepUpDown(row, editor, button);
                        Open(row, editor, r => Store(r, ParseOrInvalid(r, editor.TextBox.Text)));
                        return;
                    }
                case FeelNames.EditUnit:
                    {
                        var editor = new PropInPlaceUnit();
                        editor.TextBox.Text = value.DisplayString;
                        var unit = row.UnitValue;
                        var unitChoices = unit != null ? unit.GetChoices() : new List<KeyValuePair<object, string>>();
                        foreach (var choice in unitChoices)
                            editor.Units.Items.Add(choice.Value);
                        editor.Units.SelectedIndex = unit != null ? editor.Units.Items.IndexOf(unit.DisplayString) : -1;
                        editor.Units.Visible = unitChoices.Count > 0;
                        Open(row, editor, r =>
                        {
                            bool changed = false;
                            if (unit != null && editor.Units.SelectedIndex >= 0 && !Equals(unitChoices[editor.Units.SelectedIndex].Key, unit.GetValue()))
                            {
                                unit.SetValue(unitChoices[editor.Units.SelectedIndex].Key);
                                changed = true;
                            }
                            return Store(r, ParseOrInvalid(r, editor.TextBox.Text), changed);
                        });
                        return;
                    }
                case FeelNames.MultilineEdit:
                    {
                        var box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, BorderStyle = BorderStyle.None, Text = value.DisplayString };
                        Open(row, box, r => Store(r, ParseOrInvalid(r, box.Text)));
                        return;
                    }
                case FeelNames.TrackbarEdit:
                    {
                        var range = value.Validator as PropertyValidatorMinMax;
                        var bar = new TrackBar { Minimum = range != null ? (int)range.Min : 0, Maximum = range != null ? (int)range.Max : 100, TickStyle = TickStyle.None, AutoSize = false };
                        int current;
                        if (int.TryParse(value.DisplayString, NumberStyles.Integer, CultureInfo.CurrentCulture, out current))
                            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, current));
                        bar.MouseUp += (s, e) => CloseEditorLater(row);
                        Open(row, bar, r => Store(r, ParseOrInvalid(r, bar.Value.ToString(CultureInfo.CurrentCulture))));
                        return;
                    }
                case FeelNames.DateTime:
                    {
                        var picker = new DateTimePicker();
                        var look = value.Look as PropertyDateTimeLook;
                        if (look != null)
                        {
                            picker.Format = DateTimePickerFormat.Custom;
                            picker.CustomFormat = look.Format;
                        }
                        else
                            picker.Format = DateTimePickerFormat.Short;
                        var date = value.GetValue();
                        if (date is DateTime && (DateTime)date >= picker.MinDate && (DateTime)date <= picker.MaxDate)
                            picker.Value = (DateTime)date;
                        picker.CloseUp += (s, e) => CloseEditorLater(row);
                        Open(row, picker, r => Store(r, picker.Value.Date));
                        return;
                    }
                default:
                    {
                        var box = new TextBox { BorderStyle = BorderStyle.None, Text = value.DisplayString };
                        Open(row, box, r => Store(r, ParseOrInvalid(r, box.Text)));
                        return;
                    }
            }
        }

        private void Open(Property row, Control editor, Func<Property, bool> commit)
        {
            _Editor = editor;
            _EditedRow = row;
            _CommitEditor = commit;
            editor.Font = RowFont(row);
            editor.Leave += (s, e) => { if (_Editor == editor) HideEditor(true); };
            Controls.Add(editor);
            PlaceEditor();
            editor.BringToFront();
            editor.Focus();
            var box = editor as TextBox ?? (editor as PropInPlaceTextButtonBase)?.TextBox ?? (editor as PropInPlaceUpDown)?.TextBox ?? (editor as PropInPlaceUnit)?.TextBox;
            if (box != null)
            {
                box.Focus();
                box.SelectAll();
            }
            Invalidate();
            InPlaceCtrlVisible?.Invoke(this, new InPlaceCtrlVisibleEventArgs(new PropertyEnumerator(this, row), editor));
        }

        private void PlaceEditor()
        {
            if (_Editor == null || _EditedRow == null)
                return;
            var bounds = ValueBounds(_EditedRow);
            if (_Editor is ComboBox || _Editor is DateTimePicker)
                bounds.Height = Math.Max(bounds.Height, _Editor.PreferredSize.Height);
            _Editor.Bounds = bounds;
        }

        /// <summary>Closes the editor; with commit its value is stored first. An editor whose drop-down or dialog is open stays.</summary>
        private void HideEditor(bool commit)
        {
            if (_Editor == null || _Committing || (_Editor as PropInPlaceUITypeEditor)?.Editing == true)
                return;
            var editor = _Editor;
            var row = _EditedRow;
            var commitEditor = _CommitEditor;
            _Committing = true;
            try
            {
                if (commit && !commitEditor(row))
                    return;
            }
            finally
            {
                _Committing = false;
            }
            if (_Editor != editor)
                return;
            _Editor = null;
            _EditedRow = null;
            _CommitEditor = null;
            bool hadFocus = editor.ContainsFocus;
            Controls.Remove(editor);
            // The editor may be running one of its own event handlers: it is disposed once that has returned.
            if (IsHandleCreated)
                BeginInvoke((Action)editor.Dispose);
            else
                editor.Dispose();
            if (hadFocus)
                Focus();
            Invalidate();
            InPlaceCtrlHidden?.Invoke(this, new InPlaceCtrlVisibleEventArgs(new PropertyEnumerator(this, row), editor));
            if (_PendingChange != null)
            {
                var changed = _PendingChange;
                _PendingChange = null;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(new PropertyEnumerator(this, changed)));
            }
        }

        private Property _PendingChange;

        /// <summary>Commits and closes the row's editor after the editor's current event has returned.</summary>
        private void CloseEditorLater(Property row)
        {
            Action close = () =>
            {
                if (_EditedRow == row)
                    HideEditor(true);
            };
            if (IsHandleCreated)
                BeginInvoke(close);
            else
                close();
        }

        private static readonly object Invalid = new object();

        private object ParseOrInvalid(Property row, string text)
        {
            try
            {
                return row.Value.ParseDisplayString(text);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is NotSupportedException || ex.InnerException is FormatException)
            {
                return Invalid;
            }
        }

        /// <summary>
        /// Checks and stores a value. A refused value is not stored and the editor closes with the old value
        /// (ValueNotValidBehaviorMode), after ValueValidation has been raised.
        /// </summary>
        private bool Store(Property row, object newValue, bool alreadyChanged = false)
        {
            var value = row.Value;
            var validator = value.Validator;
            if (newValue == Invalid || (validator != null && !validator.Check(newValue)))
            {
                if (ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.Beep)
                    SystemSounds.Beep.Play();
                if (validator != null && _Editor != null)
                    _ToolTip.Show(validator.Message, this, _Editor.Left, _Editor.Bottom, 2500);
                ValueValidation?.Invoke(this, new ValueValidationEventArgs(new PropertyEnumerator(this, row)));
                if (alreadyChanged)
                    _PendingChange = row;
                return true;
            }
            if (alreadyChanged || !Equals(newValue, value.GetValue()))
            {
                value.SetValue(newValue);
                _PendingChange = row;
            }
            return true;
        }

        private void ToggleValue(Property row)
        {
            var value = row.Value;
            var current = value.GetValue();
            object next;
            if (current is bool || Nullable.GetUnderlyingType(value.UnderlyingType) == typeof(bool))
                next = !(current is bool && (bool)current);
            else
            {
                var choices = value.GetChoices();
                if (choices.Count == 0)
                    return;
                int index = choices.FindIndex(c => Equals(c.Key, current));
                next = choices[(index + 1) % choices.Count].Key;
            }
            if (value.Validator != null && !value.Validator.Check(next))
                return;
            value.SetValue(next);
            Invalidate();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(new PropertyEnumerator(this, row)));
        }

        /// <summary>An up/down press: PropertyUpDown may set the new text; without a handler a number steps by one.</summary>
        private void StepUpDown(Property row, PropInPlaceUpDown editor, PropertyUpDownEventArgs.UpDownButtons button)
        {
            var args = new PropertyUpDownEventArgs(new PropertyEnumerator(this, row), button, editor.TextBox.Text);
            if (PropertyUpDown != null)
                PropertyUpDown(this, args);
            else
            {
                decimal number;
                decimal.TryParse(editor.TextBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
                number += button == PropertyUpDownEventArgs.UpDownButtons.Up ? 1 : -1;
                var range = row.Value.Validator as PropertyValidatorMinMax;
                if (range != null)
                    number = Math.Max(range.Min, Math.Min(range.Max, number));
                args.Value = number.ToString(CultureInfo.CurrentCulture);
            }
            editor.TextBox.Text = args.Value;
            editor.TextBox.SelectAll();
        }
    }
}
