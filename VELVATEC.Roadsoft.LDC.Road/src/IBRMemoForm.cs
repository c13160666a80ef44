using System;
using System.Drawing;
using System.Windows.Forms;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Edits the memo of a segment's IBR rating. OK takes the edited text; Cancel gives back the memo it was opened with.
    /// </summary>
    public class IBRMemoForm : Form
    {
        private readonly string _OriginalMemo;
        private readonly TextBox _MemoTextBox;

        public IBRMemoForm(string memo)
        {
            // A null memo becomes empty, so Memo gives back an empty string after Cancel, never
            // null.
            _OriginalMemo = memo ?? string.Empty;
            Text = "IBR Memo";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(360, 200);
            ShowInTaskbar = false;

            // MaxLength limits only typing, not Text set in code, so an original memo longer than
            // 255 characters is shown whole.
            _MemoTextBox = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = _OriginalMemo, MaxLength = 255 };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(_MemoTextBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Before the dialog is shown, and after it is closed any way other than OK, this returns
        /// the original memo.
        /// </summary>
        public string Memo => DialogResult == DialogResult.OK ? _MemoTextBox.Text : _OriginalMemo;
    }
}
