using System;
using System.Windows.Forms;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// A labelled path box with a browse button. With <see cref="BrowseFileFilter"/> set the button picks a
	/// file, otherwise a folder. <see cref="PathChanged"/> follows every change of the path.
	/// </summary>
	public class FileDirectoryChooser : UserControl
	{
		private readonly Label _Label;
		private readonly TextBox _PathTextBox;
		private readonly Button _BrowseButton;

		public event EventHandler PathChanged;

		public FileDirectoryChooser()
		{
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1, Margin = Padding.Empty };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_Label = new Label { AutoSize = true, Anchor = AnchorStyles.Left, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
			_PathTextBox = new TextBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
			_BrowseButton = new Button { Text = "Browse...", AutoSize = true, Anchor = AnchorStyles.Right };
			// Fires both for typing and for assignments through Path, since both change the text
			// box.
			_PathTextBox.TextChanged += (sender, e) => PathChanged?.Invoke(this, EventArgs.Empty);
			_BrowseButton.Click += BrowseButton_Click;
			layout.Controls.Add(_Label, 0, 0);
			layout.Controls.Add(_PathTextBox, 1, 0);
			layout.Controls.Add(_BrowseButton, 2, 0);
			Controls.Add(layout);
		}

		public string Label
		{
			get { return _Label.Text; }
			set { _Label.Text = value; }
		}

		public string Path
		{
			get { return _PathTextBox.Text; }
			set { _PathTextBox.Text = value; }
		}

		/// <summary>An open-file dialog filter such as "Shape files|*.shp"; empty to choose a folder.</summary>
		public string BrowseFileFilter { get; set; }

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			// A null or empty filter selects the folder dialog.
			if (string.IsNullOrEmpty(BrowseFileFilter))
			{
				using (var dialog = new FolderBrowserDialog { SelectedPath = Path })
				{
					if (dialog.ShowDialog(this) == DialogResult.OK)
						Path = dialog.SelectedPath;
				}
				return;
			}
			// CheckFileExists means the dialog only accepts a file that exists.
			using (var dialog = new OpenFileDialog { Filter = BrowseFileFilter, CheckFileExists = true })
			{
				// Surrounding blanks would otherwise end up in the directory and file name given
				// to the dialog.
				string current = Path.Trim();
				if (current.Length > 0)
				{
					// GetDirectoryName and GetFileName can throw ArgumentException on a malformed
					// path. The dialog then opens without a preset location rather than failing.
					try
					{
						dialog.InitialDirectory = System.IO.Path.GetDirectoryName(current);
						dialog.FileName = System.IO.Path.GetFileName(current);
					}
					catch (ArgumentException)
					{
					}
				}
				if (dialog.ShowDialog(this) == DialogResult.OK)
					Path = dialog.FileName;
			}
		}
	}
}
