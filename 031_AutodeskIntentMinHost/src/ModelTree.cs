using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Intent.MinHost {

	/// <summary>
	/// The parts of the active model, from its root part down, each with its rules. Which parts and
	/// rules show, and how they are labelled, follows the Show* flags of the options. A part's
	/// children and rules are read when its node is first expanded.
	/// </summary>
	internal class ModelTree : TreeView {

		const string Unread = "...";

		/// <summary>
		/// A part selected before the tree showed it; the next update selects it.
		/// </summary>
		string pendingSelection;

		public ModelTree()
		{
			HideSelection = false;
		}

		static Options Options
		{
			get { return Program.Options; }
		}

		/// <summary>
		/// The part of the selected node (for a rule, or a category, the part it belongs to).
		/// </summary>
		public Part SelectedPart
		{
			get
			{
				for (TreeNode node = SelectedNode; node != null; node = node.Parent) {
					if (node.Tag is Part)
						return (Part)node.Tag;
				}
				return null;
			}
			set
			{
				SelectedNode = value == null ? null : FindNode(Nodes, value.RefChain.ToString());
				pendingSelection = SelectedNode == null && value != null ? value.RefChain.ToString() : null;
			}
		}

		/// <summary>
		/// Builds the tree again from the model; the nodes that were expanded and the selected
		/// part stay so where they still exist.
		/// </summary>
		public void UpdateModelTree()
		{
			Part selectedPart = SelectedPart;
			string selected = pendingSelection ?? (selectedPart != null ? selectedPart.RefChain.ToString() : null);
			pendingSelection = null;
			List<string> expanded = new List<string>();
			CollectExpanded(Nodes, expanded);

			BeginUpdate();
			try {
				Nodes.Clear();
				if (IntentSession.Established && !IntentAPI.Instance.ActiveModel.IsEmpty) {
					TreeNode root = AddPart(Nodes, IntentAPI.Instance.ActiveRoot);
					root.Expand();
					foreach (string chain in expanded) {
						TreeNode node = FindNode(Nodes, chain);
						if (node != null)
							node.Expand();
					}
					SelectedNode = selected != null ? FindNode(Nodes, selected) ?? root : root;
				}
			} finally {
				EndUpdate();
			}
		}

		static void CollectExpanded(TreeNodeCollection nodes, List<string> expanded)
		{
			foreach (TreeNode node in nodes) {
				if (node.IsExpanded && node.Tag is Part) {
					expanded.Add(((Part)node.Tag).RefChain.ToString());
					CollectExpanded(node.Nodes, expanded);
				}
			}
		}

		/// <summary>
		/// The node of a part, reading the parts on the way to it.
		/// </summary>
		TreeNode FindNode(TreeNodeCollection nodes, string refChain)
		{
			foreach (TreeNode node in nodes) {
				Part part = node.Tag as Part;
				if (part == null)
					continue;
				string chain = part.RefChain.ToString();
				if (string.Equals(chain, refChain, StringComparison.OrdinalIgnoreCase))
					return node;
				if (refChain.StartsWith(chain + ".", StringComparison.OrdinalIgnoreCase)) {
					Fill(node);
					return FindNode(node.Nodes, refChain);
				}
			}
			return null;
		}

		static TreeNode AddPart(TreeNodeCollection nodes, Part part)
		{
			string text = part.RefChain.Last;
			Design design;
			if (Options.ShowDesignNames && part.TryGetDesign(out design))
				text += " : " + design.Name;
			TreeNode node = nodes.Add(text);
			node.Tag = part;
			node.Nodes.Add(Unread);
			return node;
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			Fill(e.Node);
			base.OnBeforeExpand(e);
		}

		/// <summary>
		/// Reads a part node's children and rules when it still holds the placeholder.
		/// </summary>
		static void Fill(TreeNode node)
		{
			Part part = node.Tag as Part;
			if (part == null || node.Nodes.Count != 1 || node.Nodes[0].Tag != null || node.Nodes[0].Text != Unread)
				return;
			node.Nodes.Clear();
			try {
				if (Options.ShowChildren) {
					foreach (Part child in part.GetChildren())
						AddPart(node.Nodes, child);
				}
				foreach (Rule rule in part.GetAllRules())
					AddRule(node, rule);
			} catch (IntentException ex) {
				node.Nodes.Add(ex.Message);
			}
		}

		static void AddRule(TreeNode partNode, Rule rule)
		{
			RuleFlags flags = rule.RuleFlags;
			// Child rules show as their parts; a parameter that the parent's child rule gives stays.
			if ((flags.IsChild || flags.IsChildList) && !flags.IsParent)
				return;
			if ((flags.IsMethod && !Options.ShowMethods) || (flags.IsGroup && !Options.ShowGroups))
				return;
			if (!Options.ShowHidden && rule.IsHidden)
				return;
			string text = rule.Name;
			if (Options.ShowOwner && rule.Design != null)
				text += " (" + rule.Design.Name + ")";
			TreeNodeCollection nodes = partNode.Nodes;
			if (Options.ShowCategories) {
				Annotation category = rule.Annotations[Annotation.CategoryId];
				string name = category != null && !string.IsNullOrEmpty(category.Content) ? category.Content : "Other";
				TreeNode categoryNode = nodes[name] ?? nodes.Add(name, name);
				nodes = categoryNode.Nodes;
			}
			nodes.Add(text).Tag = rule;
		}
	}
}
