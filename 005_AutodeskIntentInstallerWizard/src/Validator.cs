/*
 * Walks a visual tree and runs the validation rules of every locally set data binding, marking
 * each failing binding invalid so that its error shows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.Intent.InstallerWizard
{
	public static class Validator
	{
		public static bool IsValid(DependencyObject parent)
		{
			bool valid = true;

			// Validate all the bindings on the parent
			LocalValueEnumerator lve = parent.GetLocalValueEnumerator();
			while (lve.MoveNext()) {
				LocalValueEntry entry = lve.Current;

				if (BindingOperations.IsDataBound(parent, entry.Property)) {
					Binding b = BindingOperations.GetBinding(parent, entry.Property);

					if (b != null) {
						foreach (ValidationRule r in b.ValidationRules) {
							// Each rule checks the current target value with a null culture.
							ValidationResult vr = r.Validate(parent.GetValue(entry.Property), null);

							if (!vr.IsValid) {
								BindingExpression be = BindingOperations.GetBindingExpression(parent, entry.Property);
								Validation.MarkInvalid(be, new ValidationError(r, be, vr.ErrorContent, null));
								// Checking continues after a failure, so every invalid binding in
								// the tree is marked, not just the first.
								valid = false;
							}
						}
					}
				}
			}

		  // Validate all the bindings on the children
			for (int i = 0; i != VisualTreeHelper.GetChildrenCount(parent); ++i) {
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);

				// Children are checked recursively, and one invalid descendant makes the whole
				// result false.
				if (! IsValid(child)) {
					valid = false;
				}
			}

			return valid;
	  }
	}
}
