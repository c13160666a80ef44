using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// A text box for search filters: it shows <see cref="SearchPrompt"/> in grey while empty and unfocused,
	/// and raises <see cref="Search"/> when the user presses Enter or stops typing for a moment.
	/// </summary>
	public class SearchTextBox : TextBox
	{
		private const int TypingPauseMilliseconds = 400;

		private readonly Label _PromptLabel;
		private readonly Timer _TypingTimer;

		public event EventHandler Search;

		public SearchTextBox()
		{
			_PromptLabel = new Label
			{
				AutoSize = false,
				Dock = DockStyle.Fill,
				ForeColor = SystemColors.GrayText,
				BackColor = Color.Transparent,
				TextAlign = ContentAlignment.MiddleLeft,
				Cursor = Cursors.IBeam
			};
			_PromptLabel.Click += (sender, e) => Focus();
			Controls.Add(_PromptLabel);

			_TypingTimer = new Timer { Interval = TypingPauseMilliseconds };
			_TypingTimer.Tick += (sender, e) =>
			{
				_TypingTimer.Stop();
				OnSearch();
			};
		}

		/// <summary>The hint shown while the box is empty, e.g. "Search by name".</summary>
		public string SearchPrompt
		{
			get { return _PromptLabel.Text; }
			set
			{
				_PromptLabel.Text = value;
				UpdatePrompt();
			}
		}

		protected virtual void OnSearch()
		{
			Search?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			UpdatePrompt();
			_TypingTimer.Stop();
			_TypingTimer.Start();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				_TypingTimer.Stop();
				OnSearch();
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			UpdatePrompt();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			UpdatePrompt();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_PromptLabel.Font = Font;
		}

		private void UpdatePrompt()
		{
			_PromptLabel.Visible = TextLength == 0 && !Focused && !string.IsNullOrEmpty(_PromptLabel.Text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_TypingTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
