using System;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>Shows the cloud key (storage container) the program uses, with a button to copy it.</summary>
    public class ViewCloudKeyForm : RSLDCBaseForm
    {
        public ViewCloudKeyForm()
        {
            Text = "Roadsoft Cloud Key";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Read once when the form is built; a key entered later does not appear until the form
            // is reopened.
            string key = SharedUtils.AzureContainerKey;
            // With no key the box shows a placeholder. Copy is disabled in that case, so the
            // placeholder is never copied, and Clipboard.SetText is never handed an empty string.
            var keyBox = new TextBox { ReadOnly = true, Width = 320, Text = key.IsNullOrEmpty() ? "(no cloud key has been entered)" : key };
            var copy = new Button { Text = "Copy", AutoSize = true, Enabled = !key.IsNullOrEmpty() };
            var close = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.OK };
            copy.Click += (sender, args) => Clipboard.SetText(key);

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Padding = new Padding(8), Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = "Cloud key:", AutoSize = true });
            layout.Controls.Add(keyBox);
            // Right-to-left flow puts Close at the right edge with Copy to its left.
            layout.Controls.Add(new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill, Controls = { close, copy } });
            Controls.Add(layout);
            AcceptButton = close;
            // Enter and Escape both close the form with OK.
            CancelButton = close;
        }
    }
}
