using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using Autodesk.Intent.UI.PartEditor.Controls;

namespace Autodesk.Intent.UI.PartEditor
{
    /// <summary>
    /// Kind of value editor
    /// </summary>
    public enum EditorType
    {
        /// <summary>
        /// Aliases share the value of the name before them, so Text and TextBox compare equal, and
        /// the same holds for the other pairs.
        /// </summary>
        Unknown,

        Formula,
        
        Text, TextBox = Text,
        IntentName, NameTextBox = IntentName,
        MultilineText, MultilineTextBox=MultilineText,
        IntegerText,
        NumberText,
        NumericSpin,
        ComboBox,
        ComboBoxNotAllowOther,
        CheckBox,
        BooleanCombo, BooleanComboBox=BooleanCombo,
        SelectFile,
        SelectFolder,
        IntentPart,
        InventorEntity,
        BooleanRadioGroup,
        Custom
    };

    /// <summary>
    /// Interface for editor
    /// </summary>
    public interface IPartEditorControl
    {
        /// <summary>
        /// Real intent part that is being edited.
        /// </summary>
        Part ContextPart { get; set; }

        /// <summary>
        /// Called to apply changes made in the Part Editor. Possibly passing in a temporary part that should be
        /// renamed before it can be reassoaciated with the permanent part.
        /// </summary>
        /// <param name="renamedPart">Should not ever be null</param>
        /// <returns>TRUE - Changed, FALSE - Nothing changed</returns>
        bool ApplyChanges(Part renamedPart);

        /// <summary>
        /// Refreshes part editor data after rolled of Commit nor Abort
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Section uses this data to set its own attribute so that custom editors can consume it
        /// </summary>
        /// <scenario>The command would set the Section's attribute, and the section would set this property on this
        /// control.</scenario>
        object InventorInteractionEventsObject { get; set; }

        /// <summary>
        /// This is how editors communicate their preferred size.
        /// </summary>
        ControlConfiguration ControlConfiguration
        {
            // Editors report their preferred size, minimum size and resize hints through this
            // object.
            get;
        }

        /// <summary>
        /// How the standard PartEditor communicates exit and handle-value-changed.
        /// </summary>
        event EventHandler<UpdateButtonEventArgs> UpdateOkButton;

        /// <summary>
        /// How the standard PartEditor communicates enable/disable-apply, and handle-value-changed.
        /// </summary>
        event EventHandler<UpdateButtonEventArgs> UpdateApplyButton;

        /// <summary>
        /// This is the standard way to get the names of the rules that were modified and the values they 
        /// have now.
        /// </summary>
        IDictionary<string, object> GetRulesCurrentValues();

        /// <summary>
        /// This is the standard way to get a standard editor to comlpletely re-set itself.
        /// </summary>
        /// <param name="modifiedRules">A map of rule names to values.</param>
        void RefreshFromRulesCurrentValues(IDictionary<string, object> modifiedRules);
    }

    /// <summary>
    /// Internal hook for filling an editor with sample data.
    /// </summary>
    internal interface ISampleDataProvider
    {
        void LoadSampleData();
    }
}
