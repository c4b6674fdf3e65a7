using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.Intent.UI.PartEditor.Repository
{
	/// <summary>
	/// A RepositoryItemComboBox, intended for booleans, that has two items with given string values.
	/// Further, it handles conversion between the editor-value combo items and the boxed-bool-value
	/// that a BoolControl gets/sets.
	/// </summary>
	internal class BooleanComboBoxRepositoryItem : DevExpress.XtraEditors.Repository.RepositoryItemComboBox
	{
		
		/// <summary>
		/// Constructor.  
		/// </summary>
		public BooleanComboBoxRepositoryItem()
            : this(Autodesk.Intent.UI.PartEditor.Properties.Resources.TrueString, Autodesk.Intent.UI.PartEditor.Properties.Resources.FalseString)
		{
		}
		
		/// <summary>
		/// Constructor that allows setting of the display strings for the true and false cases.
		/// </summary>
		/// <param name="trueString">The display string for the 'true' case.</param>
		/// <param name="falseString">The display string for the 'false' case.</param>
		public BooleanComboBoxRepositoryItem(string trueString, string falseString)
		{
			TrueString = trueString;
			FalseString = falseString;

            // With text editing disabled, the user can only pick one of the two items, so typed
            // text never has to be parsed.
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

			// Items are added in the fixed order true, then false.
			Items.Add(new BooleanComboItem(true, TrueString));
			Items.Add(new BooleanComboItem(false, FalseString));
            // Parse turns the selection into a bool, and Format turns a bool back into display
            // text; together they let the editor hold a bool.
            this.ParseEditValue += OnParseEditValue;
            this.FormatEditValue += OnFormatEditValue;
		}
		
		/// <summary>
		/// Gets the Name field of the repository item.
		/// </summary>
		public override string Name
		{
			get
			{
				// The name is fixed and assignments are ignored.
				return "customBooleanComboBox";
			}
			set
			{}
		}

        public override bool AutoHeight
        {
            get
            {
                // AutoHeight is always false and setting it has no effect, so the editor keeps the
                // height its container gives it.
                return false;
            }
            set
            {}
        }

		/// <summary>
		/// Gets the underlying (bool) value from a BooleanComboItem's Value property, 
		/// or figures out whether the value-object from the editor
		/// is true or false based on it's string representation.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks>
		/// Doesn't handle editor values set to nulls or to strings - only bool or BooleanComboItem
		/// values.  May want to enhance this, only thing is that TextToValue and ValueToText are marked
		/// as internal and we don't want to override to make them public.
		/// </remarks>
		private static void OnParseEditValue(object sender, ConvertEditValueEventArgs e)
		{
			// A selected item yields its bool, so the stored edit value is a bool and not the
			// item.
			if (e.Value is BooleanComboItem)
			{
				e.Value = ((BooleanComboItem) e.Value).Value;
				e.Handled = true;
			}
			else if (e.Value is bool)
			{
				// A bool is passed through unchanged and marked handled, so the default conversion
				// does not run on it.
				e.Value = (bool) e.Value;
				e.Handled = true;
			}
            // else Handled is still false, allow further processing (like converting from string)
		}

        private void OnFormatEditValue(object sender, ConvertEditValueEventArgs e)
        {
            // An item is shown by its display string, or by Value.ToString() when that string is
            // null.
            BooleanComboItem item = e.Value as BooleanComboItem;
            if (item != null)
            {
                e.Value = item.ToString(); ;
                e.Handled = true;
                return;
            }

            // A boxed bool maps to TrueString or FalseString; a null or any other type is left
            // unhandled for the default formatting.
            bool? boolean = e.Value as bool?;
            if (boolean.HasValue)
            {
                e.Value = boolean.Value ? TrueString : FalseString;
                e.Handled = true;
                return;
            }
        }

		/// <summary>
		/// A string that is 'true' when making the IntentValue version of the
		/// boolean (to be stored back in a persistent name, etc)
		/// </summary>
        /// <remarks>Property setter is private.  We want to have control over
        /// when this changes since its value is controlling other major members in DevExpress's framework
        /// that are not compromised if these other members can be refreshed.</remarks>
		public string TrueString { get; private set; }

		/// <summary>
		/// A string that is 'false' when making the IntentValue version of the
		/// boolean (to be stored back in a persistent name, etc)
		/// </summary>
        /// <remarks>Property setter is private.  We want to have control over
        /// when this changes since its value is controlling other major members in DevExpress's framework
        /// that are not compromised if these other members can be refreshed.</remarks>
		public string FalseString { get; private set; }
	}

	/// <summary>
	/// A combo item that has a simple bool value associated with a given string.
	/// </summary>
	internal class BooleanComboItem
	{
		/// <summary>
		/// Constructor.  This sets the underlying bool value and its associated dispay string.
		/// </summary>
		/// <param name="value">The bool value.</param>
		/// <param name="displayString">The string to display for that bool value.</param>
		internal BooleanComboItem(bool value, string displayString)
		{
            this.Value = value;
			this.DisplayString = displayString;
		}

        /// <summary>
        /// The underlying boolean value associated with this combo item.
        /// </summary>
        /// <remarks>Property setter is private.  We want to have control over
        /// when this changes since its value is controlling other major members in DevExpress's framework
        /// that are not compromised if these other members can be refreshed.</remarks>
        /// <seealso cref="Autodesk.Intent.UI.PartEditor.Repository.BooleanComboBoxRepositoryItem.OnParseEditValue"/>
        public bool Value { get; private set; }

        /// <summary>
        /// The display string associated with <c>this.Value</c>.
        /// </summary>
        /// <remarks>Property setter is private.  We want to have control over
        /// when this changes since its value is controlling other major members in DevExpress's framework
        /// that are not compromised if these other members can be refreshed.</remarks>
        public string DisplayString { get; private set; }

		/// <summary>
		/// The string representation of this item - this just replies with what the combo repositiory
		/// item would be formatting for display.
		/// </summary>
		/// <returns>The display string for this BooleanComboItem.</returns>
		public override string ToString()
		{
			string _result = DisplayString;
            // A null display string falls back to "True" or "False" from bool.ToString(), so
            // ToString never returns null.
            if (_result == null)
            {
                _result = Value.ToString();
            }

            return _result;
		}
	}

	
}
