using System;
using System.Globalization;
using Autodesk.Intent.Common.UI.Properties;
using Autodesk.Intent.Language;
using DevExpress.XtraTreeList;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// Helpers the dialogs share for showing and checking designs.
	/// </summary>
	public static class APIUtil
	{
		/// <summary>
		/// Checks the name of a design about to be created: it must be a valid name, unused among
		/// the project designs, and not the name of the system design it is made from. Returns the
		/// reason it is not acceptable, or an empty string (never null) when it is.
		/// </summary>
		public static string ValidateNewDesignName(string name, DesignsEnumerator projectDesigns, string systemDesignName)
		{
			if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
				return Resources.DesignName_Empty;
			if (!IntentSourceUtil.IsValidName(name))
				return string.Format(CultureInfo.CurrentCulture, Resources.DesignName_Invalid, name);
			if (projectDesigns != null && projectDesigns.Find(name) != null)
				return string.Format(CultureInfo.CurrentCulture, Resources.DesignName_Exists, name);
			if (systemDesignName != null && string.Equals(name, systemDesignName, StringComparison.OrdinalIgnoreCase))
				return Resources.DesignName_SameAsSystemDesign;
			return string.Empty;
		}

		/// <summary>
		/// The text that names a design in an edit box: its display name, followed by its name in
		/// parentheses when the two differ; empty for no design.
		/// </summary>
		public static string GetDisplayText(Design design)
		{
			if (design == null)
				return string.Empty;
			string displayName = design.DisplayName;
			if (string.IsNullOrEmpty(displayName) || displayName == design.Name)
				return design.Name;
			return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", displayName, design.Name);
		}

		/// <summary>
		/// FilterNode handler that hides the nodes of designs loaded from compiled (binary) files,
		/// whose source cannot be a parent.
		/// </summary>
		public static void ExcludeBinaryDesignNode(FilterNodeEventArgs e)
		{
			Design design = e.Node.GetValue(DesignsEnumerator.DesignColumnName) as Design;
			if (design != null && design.IsBinary)
			{
				e.Node.Visible = false;
				e.Handled = true;
			}
		}
	}
}
