using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Intent.MinHost.Commands;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost {

	/// <summary>
	/// The host's window: a menu and a toolbar of commands, the model tree and a status bar. On
	/// load it makes the model the command line asked for (the model file, a new model of the
	/// root design, or a new model) and shows the value of the expression given with it.
	/// </summary>
	internal class MainWindow : Form {

		readonly MenuStrip menu = new MenuStrip();
		readonly ToolStrip toolbar = new ToolStrip();
		readonly StatusStrip statusBar = new StatusStrip();
		readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
		readonly ModelTree modelTree = new ModelTree();
		string runningCommand;

		/// <summary>
		/// What a command needs before it can run.
		/// </summary>
		enum Needs { Nothing, Session, Part }

		/// <summary>
		/// What each command item runs, and what it needs.
		/// </summary>
		class CommandItem {
			public Func<MainWindow, Command> Create;
			public Needs Needs;
		}

		public MainWindow(bool uiMode)
		{
			UIMode = uiMode;

			ToolStripMenuItem file = Menu("&File",
				Item("&New", w => new NewModelCommand(w), Needs.Session, Keys.Control | Keys.N),
				Item("&Open...", w => new OpenModelCommand(w), Needs.Session, Keys.Control | Keys.O),
				Item("&Save As...", w => new SaveModelCommand(w), Needs.Session, Keys.Control | Keys.S),
				new ToolStripSeparator(),
				Item("&Import Model...", w => new ImportModelFileCommand(w), Needs.Part, Keys.None),
				Item("&Export Model...", w => new ExportModelFileCommand(w), Needs.Part, Keys.None),
				new ToolStripSeparator());
			ToolStripMenuItem exit = new ToolStripMenuItem("E&xit");
			exit.Click += (s, e) => Close();
			file.DropDownItems.Add(exit);
			menu.Items.Add(file);
			menu.Items.Add(Menu("&Model",
				Item("&Change Root Design...", w => new ChangeRootDesignCommand(w), Needs.Session, Keys.None),
				Item("&Add Child...", w => new AddChildCommand(w), Needs.Part, Keys.Control | Keys.A),
				Item("&Parameters...", w => new ParametersCommand(w), Needs.Part, Keys.Control | Keys.P),
				Item("&View Design...", w => new ViewDesignCommand(w), Needs.Part, Keys.None),
				new ToolStripSeparator(),
				Item("&Delete", w => new DeleteCommand(w), Needs.Part, Keys.Delete),
				Item("Delete Dynamic &Rules", w => new DeleteDynamicRulesCommand(w), Needs.Part, Keys.None),
				Item("Re&vert All", w => new RevertAllCommand(w), Needs.Session, Keys.None)));
			menu.Items.Add(Menu("&Tools",
				Item("&Options...", w => new OptionsCommand(w), Needs.Nothing, Keys.None)));
			menu.Items.Add(Menu("&Help",
				Item("&Help", w => new HelpCommand(w), Needs.Nothing, Keys.F1),
				Item("&About...", w => new AboutCommand(w), Needs.Nothing, Keys.None)));

			toolbar.Items.AddRange(new ToolStripItem[] {
				Button("New", w => new NewModelCommand(w), Needs.Session),
				Button("Open", w => new OpenModelCommand(w), Needs.Session),
				Button("Save", w => new SaveModelCommand(w), Needs.Session),
				new ToolStripSeparator(),
				Button("Add Child", w => new AddChildCommand(w), Needs.Part),
				Button("Parameters", w => new ParametersCommand(w), Needs.Part),
				Button("Delete", w => new DeleteCommand(w), Needs.Part) });

			statusLabel.Spring = true;
			statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			statusBar.Items.Add(statusLabel);
			modelTree.Dock = DockStyle.Fill;
			modelTree.AfterSelect += (s, e) => UpdateControls();
			modelTree.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is Part) Run(w => new ParametersCommand(w), "Parameters"); };

			Controls.Add(modelTree);
			Controls.Add(toolbar);
			Controls.Add(menu);
			Controls.Add(statusBar);
			MainMenuStrip = menu;
			ClientSize = new Size(480, 560);
			StartPosition = FormStartPosition.CenterScreen;
			Text = Resources.ProductName;
			Status = null;
		}

		public bool UIMode { get; private set; }

		public ModelTree ModelTree
		{
			get { return modelTree; }
		}

		public Part SelectedPart
		{
			get { return modelTree.SelectedPart; }
			set { modelTree.SelectedPart = value; }
		}

		/// <summary>
		/// The status bar text; null shows Ready. A command's text is put in for {0}.
		/// </summary>
		public string Status
		{
			set
			{
				statusLabel.Text = value == null ? Resources.Ready : string.Format(CultureInfo.CurrentCulture, value, runningCommand);
				statusBar.Refresh();
			}
		}

		/// <summary>
		/// Enables the command items: most need the Intent session, some a selected part too, and
		/// each its command's IsEnabled.
		/// </summary>
		public void UpdateControls()
		{
			UpdateItems(menu.Items);
			UpdateItems(toolbar.Items);
		}

		void UpdateItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items) {
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
					UpdateItems(menuItem.DropDownItems);
				CommandItem command = item.Tag as CommandItem;
				if (command == null)
					continue;
				bool enabled = command.Needs == Needs.Nothing || (IntentSession.Established && (command.Needs == Needs.Session || SelectedPart != null));
				if (enabled) {
					Command c = command.Create(this);
					enabled = c.IsEnabled;
					IDisposable disposable = c as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				item.Enabled = enabled;
			}
		}

		static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
			menuItem.DropDownItems.AddRange(items);
			return menuItem;
		}

		ToolStripItem Item(string text, Func<MainWindow, Command> create, Needs needs, Keys keys)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.ShortcutKeys = keys;
			return Bind(item, create, needs);
		}

		ToolStripItem Button(string text, Func<MainWindow, Command> create, Needs needs)
		{
			return Bind(new ToolStripButton(text), create, needs);
		}

		ToolStripItem Bind(ToolStripItem item, Func<MainWindow, Command> create, Needs needs)
		{
			string text = item.Text;
			item.Tag = new CommandItem { Create = create, Needs = needs };
			item.Click += (s, e) => Run(create, text);
			return item;
		}

		void Run(Func<MainWindow, Command> create, string text)
		{
			runningCommand = text.Replace("&", string.Empty).TrimEnd('.');
			Command command = create(this);
			try {
				command.Execute();
			} finally {
				IDisposable disposable = command as IDisposable;
				if (disposable != null)
					disposable.Dispose();
				runningCommand = null;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (IntentSession.Established)
				LoadStartModel();
			else
				statusLabel.Text = "The Intent session is not started.";
			modelTree.UpdateModelTree();
			UpdateControls();
		}

		/// <summary>
		/// Makes the model the command line asked for and shows the value of its expression; an
		/// error is shown in the status bar.
		/// </summary>
		void LoadStartModel()
		{
			Options options = Program.Options;
			try {
				if (!string.IsNullOrEmpty(options.ModelFileName)) {
					IntentConnect.LoadModel(options.ModelFileName);
				} else {
					IntentConnect.NewModel();
					if (!string.IsNullOrEmpty(Program.RootDesignName))
						IntentConnect.ChangeRootDesign(Program.RootDesignName);
				}
				if (!string.IsNullOrEmpty(options.ExpressionToEvaluate)) {
					Value value = IntentAPI.Instance.ActiveRoot.EvaluateExpression(new Source(options.ExpressionToEvaluate));
					statusLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.OperationReturned0, value.ToFormula());
				}
			} catch (Exception ex) {
				statusLabel.Text = ex.Message;
			}
		}
	}
}
