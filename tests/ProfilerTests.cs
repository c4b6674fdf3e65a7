extern alias profiler;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using profiler::Autodesk.Intent.Utilities.Profiler;
using Xunit;

namespace Intent.Tests
{
	public class ProfilerTests
	{
		const string Sample =
			"# sample trace\n" +
			"Begin, %%project:Root:Frame\n" +
			"Begin, Frame.Width\n" +
			"End, Frame.Width, time 40\n" +
			"Begin, Frame.Height\n" +
			"Begin, Frame.Rail\n" +
			"End, Frame.Rail, time 15\n" +
			"Begin, %%EVAL_TEMP_1\n" +
			"End, %%EVAL_TEMP_1, time 3\n" +
			"End, Frame.Height, time 30\n" +
			"Begin, Frame.Tiny\n" +
			"End, Frame.Tiny, time 0\n" +
			"End, %%project:Root:Frame, time 100\n";

		static T Field<T>(ProfilerForm form, string name)
		{
			return (T)typeof(ProfilerForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		static void Call(ProfilerForm form, string name, params object[] args)
		{
			typeof(ProfilerForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
		}

		static string Trace(string text)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text);
			return file;
		}

		// The tree as "label{children}" and the top list as "rule own total" rows.
		static string Tree(TreeNode node)
		{
			return node.Text + (node.Nodes.Count == 0 ? "" : "{" + string.Join(", ", node.Nodes.Cast<TreeNode>().Select(Tree)) + "}");
		}

		static string Tree(ProfilerForm form)
		{
			return Tree(Field<TreeView>(form, "treeCalls").Nodes[0]);
		}

		static string[] List(ProfilerForm form)
		{
			return Field<ListView>(form, "listFunctions").Items.Cast<ListViewItem>()
				.Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
		}

		static ProfilerForm Load(string text, int threshold)
		{
			var form = new ProfilerForm();
			Call(form, "LoadTree", Trace(text), threshold);
			return form;
		}

		[Fact]
		public void LoadBuildsTheCallTreeAndTheTopRules()
		{
			using (var form = new ProfilerForm())
			{
				// The threshold comes from the box, so the resx must start it with a number.
				Assert.Equal("0", Field<TextBox>(form, "boxThreshold").Text);
				string file = Trace(Sample);
				Call(form, "LoadTree", file, 0);
				// Sorted by total; a call of 0 is pruned and a filtered call's time stays its parent's own time.
				const string tree = "root{100 : 30 : Frame{40 : 40 : Frame.Width, 30 : 15 : Frame.Height{15 : 15 : Frame.Rail}}}";
				Assert.Equal(tree, Tree(form));
				Assert.Equal(new[] { "Frame.Width 40 40", "Frame 30 100", "Frame.Height 15 30", "Frame.Rail 15 15" }, List(form));

				// The Load button's path: the file name and Reload, which reads the threshold box.
				typeof(ProfilerForm).GetField("_filename", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, file);
				Call(form, "Reload");
				Assert.EndsWith(" - " + file, form.Text);
				Assert.Equal(tree, Tree(form));

				// A mode button clicked while a slow trace still loads waits for that load to end.
				string pipe = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
				System.Diagnostics.Process.Start("sh", string.Format("-c \"{{ head -c 60 {0}; sleep 1.2; tail -c +61 {0}; }} > {1}\"", file, pipe));
				using (Timer click = new Timer { Interval = 300 })
				{
					click.Tick += delegate { click.Stop(); Field<RadioButton>(form, "radioCalls").Checked = true; };
					click.Start();
					Call(form, "LoadTree", pipe, 0);
				}
				Assert.Equal(tree, Tree(form));
			}
		}

		[Fact]
		public void ThresholdFiltersAndOrderBranches()
		{
			// Calls at or below the threshold go with their subtree, and their time becomes the parent's own time.
			using (var form = Load(Sample, 30))
			{
				Assert.Equal("root{100 : 60 : Frame{40 : 40 : Frame.Width}}", Tree(form));
				Assert.Equal(new[] { "Frame 60 100", "Frame.Width 40 40" }, List(form));
			}

			// Comments, blank lines and an End with no Begin are skipped; filtered names (exact or part, after the
			// project prefix is removed) vanish and their children attach to the enclosing call.
			const string filtered =
				"# comment\n\n" +
				"End, Stray, time 9\n" +
				"Begin, TopAssy:%%project:\n" +
				"Begin, %%project:Root:A\n" +
				"Begin, %%EVAL_TEMP_7\n" +
				"Begin, B\n" +
				"End, B, time 5\n" +
				"End, %%EVAL_TEMP_7, time 8\n" +
				"Begin, %%project:Root:\n" +
				"End, %%project:Root:, time 1\n" +
				"End, %%project:Root:A, time 20\n" +
				"End, TopAssy:%%project:, time 50\n";
			using (var form = Load(filtered, 0))
			{
				Assert.Equal("root{20 : 15 : A{5 : 5 : B}}", Tree(form));
			}

			// Sorted mode orders siblings by total time; the Call order button keeps the order of the trace.
			const string order = "Begin, X\nBegin, Small\nEnd, Small, time 5\nBegin, Big\nEnd, Big, time 20\nEnd, X, time 30\n";
			using (var form = Load(order, 0))
			{
				Assert.Equal("root{30 : 5 : X{20 : 20 : Big, 5 : 5 : Small}}", Tree(form));
				Field<RadioButton>(form, "radioCalls").Checked = true;
				Call(form, "LoadTree", Trace(order), 0);
				Assert.Equal("root{30 : 5 : X{5 : 5 : Small, 20 : 20 : Big}}", Tree(form));
			}
		}
	}
}
