/*
 * Windows Forms viewer that reads a profiler log of nested Begin and End lines and shows it two
 * ways: as a call tree whose nodes carry total and local times, and as a list of the rules with
 * the highest local time. LoadTree parses the file with the current tree node acting as a call
 * stack, attaches a RuleTiming to each kept node, prunes nodes at or below the threshold and
 * collects the kept timings in _listTimings. After parsing, the timings are sorted by local time,
 * RefillTree colours the heaviest nodes and RefillFunctionsList fills the list. Selecting a list
 * row jumps to its tree node. Every load, whether from the command line, the Load button, the
 * Reload button or a change of ordering mode, goes through Reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using static Autodesk.Intent.Utils.LookAndFeel;
using System.Globalization;

namespace Autodesk.Intent.Utilities.Profiler
{
    public class ProfilerForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lines whose first character is this symbol are skipped as comments, as are blank lines.
        /// </summary>
        private const char c_commentSymbol = '#';
        /// <summary>
        /// Each character is a separate split point, so a comma followed by a space yields an empty
        /// token between two fields, and the token indices in LoadTree count these empty pieces.
        /// </summary>
        private const string c_sepChars = ", ";
        /// <summary>
        /// Token 0 must equal one of these two markers exactly; a line with any other marker is
        /// read but changes nothing in the tree.
        /// </summary>
        private const string c_signBegin = "Begin";
        private const string c_signEnd = "End";

        private System.Windows.Forms.TreeView treeCalls;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.GroupBox groupBoxThreshold;
        private System.Windows.Forms.TextBox boxThreshold;
        private System.Windows.Forms.OpenFileDialog openFileDlg;
        private System.Windows.Forms.Label labelLegend;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.GroupBox groupWeightest;
        private System.Windows.Forms.ListView listFunctions;
        private System.Windows.Forms.ColumnHeader headerRule;
        private System.Windows.Forms.ColumnHeader headerLocalTime;
        private System.Windows.Forms.ColumnHeader headerTotal;
        private System.Windows.Forms.GroupBox groupMode;
        private System.Windows.Forms.RadioButton radioSorted;
        private System.Windows.Forms.RadioButton radioCalls;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Path of the current profile; while it is null the Reload button and the mode buttons do
        /// not load anything.
        /// </summary>
        private string _filename;
        /// <summary>
        /// Root of the call tree built by LoadTree; an End line never closes it, so it carries no
        /// RuleTiming in its Tag.
        /// </summary>
        private System.Windows.Forms.TreeNode _rootNode;
        /// <summary>
        /// Set only while LoadTree reads the file, and reset to null once the file is closed.
        /// </summary>
        private System.IO.StreamReader _reader;
        private readonly char[] _seps;
        /// <summary>
        /// Timings of every node kept above the threshold in the last load, sorted by local time
        /// once parsing ends.
        /// </summary>
        private List<RuleTiming> _listTimings;
        /// <summary>
        /// Scratch buffer reused by SortTreeNode; it is emptied after each sort, so it never
        /// carries nodes from one call to the next.
        /// </summary>
        private List<System.Windows.Forms.TreeNode> _arrSortHelper;
        private TreeNodesComparer _comparer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Read by LoadTree whenever a node closes; true orders its children with
        /// TreeNodesComparer, false keeps them in the order the calls appear in the file.
        /// </summary>
        private bool _sortTree = true;
        private System.Windows.Forms.GroupBox controlSeparator;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusBarMessage;
        private System.Windows.Forms.Timer loadTimer;

        /// <summary>
        /// These capacities only presize the buffers; they do not limit how many timings or
        /// children are stored.
        /// </summary>
        public ProfilerForm()
        {
            _seps = c_sepChars.ToCharArray();
            _listTimings = new List<RuleTiming>(50000);
            _arrSortHelper = new List<System.Windows.Forms.TreeNode>(30);
            _comparer = new TreeNodesComparer();
            InitializeComponent();
        }

        /// <summary>
        /// Takes the first command-line argument as the profile path when that file exists, then
        /// starts the timer so the load runs from the message loop after the form is shown, not
        /// inside OnLoad.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.Text = Properties.Resources.ProfilerTitle;
            System.String[] cmdargs = Environment.GetCommandLineArgs();
            if (cmdargs.Length > 1)
            {
                String filename = cmdargs[1];

                if(File.Exists(filename))
                {
                    _filename = filename;
                }
            }
            loadTimer.Start();
            base.OnLoad(e);
        }

        /// <summary>
        /// Stopping the timer first makes this tick run only once; without a valid command-line
        /// file, only the control enabling is applied.
        /// </summary>
        private void loadTimer_Tick(object sender, EventArgs e)
        {
            loadTimer.Stop();

            if (_filename != null)
            {
                Reload();
            }

            CheckThresholdEnabling();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, texts and positions come from the form's resources; the event wiring connects the
        /// buttons, list, radio buttons and timer to the handlers below, and radioSorted starts
        /// checked to match the initial _sortTree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilerForm));
            this.treeCalls = new System.Windows.Forms.TreeView();
            this.btnLoad = new System.Windows.Forms.Button();
            this.groupBoxThreshold = new System.Windows.Forms.GroupBox();
            this.boxThreshold = new System.Windows.Forms.TextBox();
            this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.labelLegend = new System.Windows.Forms.Label();
            this.btnReload = new System.Windows.Forms.Button();
            this.groupWeightest = new System.Windows.Forms.GroupBox();
            this.listFunctions = new System.Windows.Forms.ListView();
            this.headerRule = new System.Windows.Forms.ColumnHeader();
            this.headerLocalTime = new System.Windows.Forms.ColumnHeader();
            this.headerTotal = new System.Windows.Forms.ColumnHeader();
            this.groupMode = new System.Windows.Forms.GroupBox();
            this.radioCalls = new System.Windows.Forms.RadioButton();
            this.radioSorted = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.controlSeparator = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusBarMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.loadTimer = new System.Windows.Forms.Timer(this.components);
            this.groupBoxThreshold.SuspendLayout();
            this.groupWeightest.SuspendLayout();
            this.groupMode.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeCalls
            // 
            resources.ApplyResources(this.treeCalls, "treeCalls");
            this.treeCalls.HideSelection = false;
            this.treeCalls.Name = "treeCalls";
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.toolTip1.SetToolTip(this.btnLoad, resources.GetString("btnLoad.ToolTip"));
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // groupBoxThreshold
            // 
            this.groupBoxThreshold.Controls.Add(this.boxThreshold);
            resources.ApplyResources(this.groupBoxThreshold, "groupBoxThreshold");
            this.groupBoxThreshold.Name = "groupBoxThreshold";
            this.groupBoxThreshold.TabStop = false;
            // 
            // boxThreshold
            // 
            resources.ApplyResources(this.boxThreshold, "boxThreshold");
            this.boxThreshold.Name = "boxThreshold";
            // 
            // openFileDlg
            // 
            this.openFileDlg.AddExtension = false;
            resources.ApplyResources(this.openFileDlg, "openFileDlg");
            // 
            // labelLegend
            // 
            resources.ApplyResources(this.labelLegend, "labelLegend");
            this.labelLegend.Name = "labelLegend";
            // 
            // btnReload
            // 
            resources.ApplyResources(this.btnReload, "btnReload");
            this.btnReload.Name = "btnReload";
            this.toolTip1.SetToolTip(this.btnReload, resources.GetString("btnReload.ToolTip"));
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // groupWeightest
            // 
            this.groupWeightest.Controls.Add(this.listFunctions);
            resources.ApplyResources(this.groupWeightest, "groupWeightest");
            this.groupWeightest.Name = "groupWeightest";
            this.groupWeightest.TabStop = false;
            // 
            // listFunctions
            // 
            resources.ApplyResources(this.listFunctions, "listFunctions");
            this.listFunctions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerRule,
            this.headerLocalTime,
            this.headerTotal});
            this.listFunctions.HideSelection = false;
            this.listFunctions.MultiSelect = false;
            this.listFunctions.Name = "listFunctions";
            this.listFunctions.UseCompatibleStateImageBehavior = false;
            this.listFunctions.View = System.Windows.Forms.View.Details;
            this.listFunctions.SelectedIndexChanged += new System.EventHandler(this.listFunctions_SelectedIndexChanged);
            // 
            // headerRule
            // 
            resources.ApplyResources(this.headerRule, "headerRule");
            // 
            // headerLocalTime
            // 
            resources.ApplyResources(this.headerLocalTime, "headerLocalTime");
            // 
            // headerTotal
            // 
            resources.ApplyResources(this.headerTotal, "headerTotal");
            // 
            // groupMode
            // 
            this.groupMode.Controls.Add(this.radioCalls);
            this.groupMode.Controls.Add(this.radioSorted);
            resources.ApplyResources(this.groupMode, "groupMode");
            this.groupMode.Name = "groupMode";
            this.groupMode.TabStop = false;
            // 
            // radioCalls
            // 
            resources.ApplyResources(this.radioCalls, "radioCalls");
            this.radioCalls.Name = "radioCalls";
            this.radioCalls.CheckedChanged += new System.EventHandler(this.radioCalls_CheckedChanged);
            // 
            // radioSorted
            // 
            this.radioSorted.Checked = true;
            resources.ApplyResources(this.radioSorted, "radioSorted");
            this.radioSorted.Name = "radioSorted";
            this.radioSorted.TabStop = true;
            this.radioSorted.CheckedChanged += new System.EventHandler(this.radioSorted_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnLoad);
            this.flowLayoutPanel1.Controls.Add(this.btnReload);
            this.flowLayoutPanel1.Controls.Add(this.controlSeparator);
            this.flowLayoutPanel1.Controls.Add(this.groupBoxThreshold);
            this.flowLayoutPanel1.Controls.Add(this.groupMode);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // controlSeparator
            // 
            resources.ApplyResources(this.controlSeparator, "controlSeparator");
            this.controlSeparator.Name = "controlSeparator";
            this.controlSeparator.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeCalls);
            this.splitContainer1.Panel1.Controls.Add(this.labelLegend);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupWeightest);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarMessage});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // statusBarMessage
            // 
            this.statusBarMessage.Name = "statusBarMessage";
            resources.ApplyResources(this.statusBarMessage, "statusBarMessage");
            // 
            // loadTimer
            // 
            this.loadTimer.Tick += new System.EventHandler(this.loadTimer_Tick);
            // 
            // ProfilerForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "ProfilerForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.groupBoxThreshold.ResumeLayout(false);
            this.groupBoxThreshold.PerformLayout();
            this.groupWeightest.ResumeLayout(false);
            this.groupMode.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs, such as the open-file
        /// dialog.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ProfilerForm());
        }

        private void UpdateLoadStatus(string filename, int count)
        {
            statusBarMessage.Text = string.Format(CultureInfo.CurrentCulture,
                Properties.Resources.Status_Loading_File_Count, filename, count);
            // Repaints the status text during the synchronous parse. Input waits until the parse
            // ends, so a click on Load or a mode button cannot start a load inside this one.
            statusStrip1.Refresh();
        }

        /// <summary>
        /// Parses the threshold, builds the tree and puts the file path in the window title. Any
        /// failure, including a non-numeric threshold, shows the exception text and clears
        /// _filename so later reloads do not retry that file. The finally block always clears the
        /// status text and reapplies the control enabling.
        /// </summary>
        private void Reload()
        {
            using (WaitCursor cursor = new WaitCursor())
            {
                try
                {
                    int threshold = Convert.ToInt32(boxThreshold.Text, 10);
                    LoadTree(_filename, threshold);

                    this.Text = string.Format(CultureInfo.InvariantCulture, 
                        "{0} - {1}", Properties.Resources.ProfilerTitle, _filename);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, e.ToString(),Properties.Resources.ProfileLoadFailed);
                    _filename = null;
                    this.Text = Properties.Resources.ProfilerTitle;
                }
                finally
                {
                    CheckThresholdEnabling();
                    statusBarMessage.Text = String.Empty;
                }
            }
        }

        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            if(openFileDlg.ShowDialog() == DialogResult.OK)
            {
                _filename = openFileDlg.FileName;
                Reload();
            }
        }
        
        /// <summary>
        /// With the current settings every occurrence of the normalization string is removed, so
        /// "%%project:Root:Part.Rule" becomes "Part.Rule", and a name equal to that string becomes
        /// empty and is then filtered out.
        /// </summary>
        private string NormalizeRuleName(string rulename)
        {
            if (!Settings.NormalizeRule)
            {
                return rulename;
            }
            return rulename.Replace(Settings.NormalizationString, string.Empty);
        }
        
        /// <summary>
        /// Builds the tree in one pass: a Begin line adds a child under currentNode and steps into
        /// it, and an End line closes currentNode and steps back to its parent. On close, local
        /// time is the End line's total minus the totals of the children still attached, so the
        /// time of children pruned below the threshold stays in their parent's local time. Example:
        /// a total of 100 with kept children of 30 and 50 gives a local time of 20. A node whose
        /// total does not exceed the threshold is removed along with its subtree.
        /// </summary>
        private void LoadTree(string filename, int threshold)
        {
            UpdateLoadStatus(filename, 0);
            // Only the previous timings are dropped here; the old tree stays on screen until
            // RefillTree replaces it.
            _listTimings.Clear();
            int line_counter = 0;
            DateTime timeOfLastUpdate = DateTime.Now;
            _rootNode = new System.Windows.Forms.TreeNode(Settings.RootName);
            System.Windows.Forms.TreeNode currentNode = _rootNode;
            using (_reader = new StreamReader(filename))
            {
                string line = null;
                while ((line = _reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line[0] == c_commentSymbol)
                    {
                        continue;
                    }
                    // The sign is token 0, the rule name token 2 and, on End lines, the total time
                    // token 5, all counted after splitting on every comma and every space.
                    string[] tokens = line.Split(_seps);
                    string sign = tokens[0];
                    string name = NormalizeRuleName(tokens[2]);
                    // Skipping both the Begin and the End of a filtered name keeps the nesting
                    // balanced, as long as the two lines carry the same name.
                    if (Filters.IsRuleFiltered(name))
                    {
                        continue;
                    }
                    if (sign == c_signBegin)
                    {
                        System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(name);
                        currentNode.Nodes.Add(node);
                        currentNode = node;
                    }
                    else if (sign == c_signEnd)
                    {
                        // An End with no open Begin would otherwise step above the root, so it is
                        // ignored.
                        if (currentNode.Parent == null)
                        {
                            continue;
                        }
                        // A missing or non-numeric time throws here, and Reload then reports the
                        // error and abandons the load.
                        int totalTime = int.Parse(tokens[5]);
                        // Counts closed calls only; this number is shown in the loading status.
                        line_counter++;

                        System.Windows.Forms.TreeNode thisNode = currentNode;
                        currentNode = currentNode.Parent;

                        TreeNodeCollection children = thisNode.Nodes;
                        int childrenTotalTime = totalTime;
                        foreach (System.Windows.Forms.TreeNode child in children)
                        {
                            // Every child still attached has a RuleTiming in its Tag, because a
                            // child was closed before its parent and is detached at its own End
                            // unless it received one.
                            childrenTotalTime -= ((RuleTiming)child.Tag).TotalTime;
                        }
                        // A total equal to the threshold is pruned; only totals strictly larger
                        // than it are kept.
                        if (totalTime > threshold)
                        {
                            RuleTiming t = new RuleTiming(name, totalTime, childrenTotalTime);
                            _listTimings.Add(t);
                            t.Node = thisNode;

                            thisNode.Text = t.ToString();
                            thisNode.Tag=t;
                            // All children are closed by now, so each level is sorted once. The
                            // root's own children are never sorted, because the root never closes.
                            if (_sortTree)
                            {
                                SortTreeNode(thisNode);
                            }
                        }
                        else
                        {
                            thisNode.Remove();
                        }
                    }

                    // only update status once per second
                    DateTime now = DateTime.Now;
                    // Each status update forces a synchronous repaint, so updates are spaced out
                    // rather than sent for every line.
                    if ((now - timeOfLastUpdate).Seconds >= 1)
                    {
                        UpdateLoadStatus(filename, line_counter);
                        timeOfLastUpdate = now;
                    }
                }
            }
            _reader = null;

            // Sorts by descending local time, so the first entries are the heaviest rules for both
            // the list and the tree highlighting.
            _listTimings.Sort(new WeightestNodesComparer());

            RefillTree();
            RefillFunctionsList();
        }

        /// <summary>
        /// Copies the children out, sorts them with TreeNodesComparer and puts them back in that
        /// order; the comparer needs a RuleTiming in every child's Tag.
        /// </summary>
        private void SortTreeNode(TreeNode node)
        {
            TreeNodeCollection children = node.Nodes;
            if (children != null)
            {
                foreach (TreeNode child in children)
                {
                    _arrSortHelper.Add(child);
                }
                _arrSortHelper.Sort(_comparer);
                children.Clear();
                children.AddRange(_arrSortHelper.ToArray());
                _arrSortHelper.Clear();
            }
        }

        /// <summary>
        /// Adds rows in _listTimings order and stops once the counter passes
        /// Settings.TopRulesNumber; each row's Tag points back to its RuleTiming so a selection can
        /// find the tree node.
        /// </summary>
        private void RefillFunctionsList()
        {
            listFunctions.BeginUpdate();
            listFunctions.Items.Clear();
            try
            {
                if (_listTimings.Count > 0)
                {
                    int number = 0;
                    foreach (RuleTiming t in _listTimings)
                    {
                        ListViewItem item = listFunctions.Items.Add(t.Rule);
                        item.SubItems.Add(t.LocalTime.ToString());
                        item.SubItems.Add(t.TotalTime.ToString());
                        item.Tag = t;

                        if ((++number) > Settings.TopRulesNumber)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                listFunctions.EndUpdate();
            }
        }

        /// <summary>
        /// Shows the newly built tree, colours the nodes of the heaviest timings with the same
        /// cutoff as the function list, and selects the root; BeginUpdate and EndUpdate hold back
        /// repaints during these changes.
        /// </summary>
        private void RefillTree()
        {
            treeCalls.BeginUpdate();
            try
            {
                treeCalls.Nodes.Clear();
                treeCalls.Nodes.Add(_rootNode);

                if (_listTimings.Count > 0)
                {
                    int number = 0;
                    foreach (RuleTiming t in _listTimings)
                    {
                        t.Node.ForeColor = Settings.HighlightedColor;

                        if ((++number) > Settings.TopRulesNumber)
                        {
                            break;
                        }
                    }
                }
                treeCalls.SelectedNode = _rootNode;
                _rootNode.EnsureVisible();
            }
            finally
            {
                treeCalls.EndUpdate();
            }
        }

        private void btnReload_Click(object sender, System.EventArgs e)
        {
            if (_filename != null)
            {
                Reload();
            }
        }

        /// <summary>
        /// Both controls are switched off each time this runs, which is at startup and after every
        /// load attempt.
        /// </summary>
        private void CheckThresholdEnabling()
        {
            bool enabled = false;
            groupBoxThreshold.Enabled = enabled;
            btnReload.Enabled = enabled;
        }

        /// <summary>
        /// EnsureVisible expands the node's ancestors and scrolls the tree so the chosen rule's
        /// node can be seen before it is selected.
        /// </summary>
        private void listFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listFunctions.SelectedItems.Count > 0)
            {
                RuleTiming t = (RuleTiming)(listFunctions.SelectedItems[0].Tag);
                t.Node.EnsureVisible();
                treeCalls.SelectedNode = t.Node;
            }
        }

        /// <summary>
        /// _sortTree is only read while loading, so an open file is reloaded for the new order to
        /// show.
        /// </summary>
        private void radioSorted_CheckedChanged(object sender, EventArgs e)
        {
            _sortTree = true;
            if (_filename != null)
            {
                Reload();
            }
        }

        /// <summary>
        /// Turns sorting off and reloads an open file, so each level keeps its children in call
        /// order.
        /// </summary>
        private void radioCalls_CheckedChanged(object sender, EventArgs e)
        {
            _sortTree = false;
            if (_filename != null)
            {
                Reload();
            }
        }
    }
}
