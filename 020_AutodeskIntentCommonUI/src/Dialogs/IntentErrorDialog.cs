using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	/// <summary>
	/// Shows an engine error: its message and context, and the evaluation stack (part, rule,
	/// design, formula) that led to it, with one button per answer the caller allows.
	/// </summary>
	public class IntentErrorDialog : CommonForm
	{
		/// <summary>
		/// The answers offered (combined) and the one given (single). Close is always offered.
		/// </summary>
		[Flags]
		public enum ButtonOptions
		{
			Close = 1,
			/// <summary>Stop and keep the model as it is, to continue later.</summary>
			Suspend = 2,
			/// <summary>Undo what the failed operation changed.</summary>
			Cancel = 4,
			/// <summary>Go on as if the error had not happened.</summary>
			Ignore = 8,
			/// <summary>Look into the error.</summary>
			Debug = 16
		}

		private readonly IntentException _exception;
		private ButtonOptions _result = ButtonOptions.Close;

		private TextBox messageTextBox;
		private ListView stackListView;
		private FlowLayoutPanel buttonPanel;

		public IntentErrorDialog(IntentException exception, ButtonOptions options)
		{
			if (exception == null)
				throw new ArgumentNullException("exception");
			_exception = exception;
			InitializeComponent();

			Text = string.IsNullOrEmpty(exception.Title) ? MsgBox.Caption : exception.Title;
			messageTextBox.Text = string.IsNullOrEmpty(exception.Context) ? exception.Message : exception.Message + Environment.NewLine + exception.Context;
			foreach (EvaluationStackItem item in exception.ErrorDetail.EvaluationStack)
				stackListView.Items.Add(new ListViewItem(new string[] { item.PartRef, item.RuleName, item.DesignName, item.RuleFormula }));

			// The buttons are added right to left, so they read Close, Suspend, Cancel, Ignore, Debug.
			foreach (ButtonOptions option in new ButtonOptions[] { ButtonOptions.Debug, ButtonOptions.Ignore, ButtonOptions.Cancel, ButtonOptions.Suspend, ButtonOptions.Close })
			{
				if (option != ButtonOptions.Close && (options & option) == 0)
					continue;
				Button button = new Button();
				button.Name = option.ToString().ToLowerInvariant() + "Button";
				button.Text = option.ToString();
				button.Tag = option;
				button.Click += new EventHandler(button_Click);
				buttonPanel.Controls.Add(button);
				if (option == ButtonOptions.Close)
					CancelButton = AcceptButton = button;
			}
		}

		/// <summary>
		/// Shows the dialog modally and returns it; ErrorDialogResult holds the answer.
		/// </summary>
		public static IntentErrorDialog ShowDialog(IntentException exception, ButtonOptions options)
		{
			IntentErrorDialog dialog = new IntentErrorDialog(exception, options);
			dialog.ShowDialog();
			return dialog;
		}

		public IntentException Exception { get { return _exception; } }

		/// <summary>
		/// The button pressed; Close when the window was closed some other way.
		/// </summary>
		public ButtonOptions ErrorDialogResult { get { return _result; } }

		private void button_Click(object sender, EventArgs e)
		{
			_result = (ButtonOptions)((Button)sender).Tag;
			Close();
		}

		private void InitializeComponent()
		{
			messageTextBox = new TextBox();
			stackListView = new ListView();
			buttonPanel = new FlowLayoutPanel();
			SuspendLayout();

			messageTextBox.Name = "messageTextBox";
			messageTextBox.Multiline = true;
			messageTextBox.ReadOnly = true;
			messageTextBox.ScrollBars = ScrollBars.Vertical;
			messageTextBox.Dock = DockStyle.Top;
			messageTextBox.Height = 80;

			stackListView.Name = "stackListView";
			stackListView.Dock = DockStyle.Fill;
			stackListView.View = View.Details;
			stackListView.FullRowSelect = true;
			stackListView.Columns.Add("Part", 140);
			stackListView.Columns.Add("Rule", 100);
			stackListView.Columns.Add("Design", 100);
			stackListView.Columns.Add("Formula", 150);

			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Padding = new Padding(6);

			ClientSize = new Size(520, 300);
			Controls.Add(stackListView);
			Controls.Add(messageTextBox);
			Controls.Add(buttonPanel);
			MinimizeBox = false;
			Name = "IntentErrorDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
