/*
 * Provides a grid cell editor whose button lets the user pick an Inventor entity and puts that
 * entity's name in the cell. GetRepositoryItem builds the DevExpress button edit item and hooks
 * its click, value change and leave events. A click creates a fresh InventorEntitySelection from
 * the Part Editor control's interaction events, subscribes to its results, disables the button and
 * starts selection. A valid pick writes the entity name into the clicked editor. Leaving the
 * editor or disposing unhooks and disposes the selection object and re-enables the button.
 */
using System;
using System.Windows.Forms;
using Autodesk.Intent.UI.PartEditor.Interfaces;
using Inventor;
using Autodesk.Intent.UI.PartEditor.InventorControls.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.Intent.UI.PartEditor.InventorControls
{
    public sealed class InventorEntitySelectionControl : ICustomEditor, IDisposable
    {
        #region Fields
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemTestButtonEdit;
        private ButtonEdit _buttonEdit;
        private InventorEntitySelection m_inventorEntitySelection;
        #endregion
        
        #region constructor
        public InventorEntitySelectionControl()
        {
        }
        #endregion
        #region iCustomEditor
        public PartEditorControl PEControl { get; set; }

        private void m_inventorEntitySelection_EntitySelectedError(object sender, EntitySelectedErrorEventArgs e)
        {
            MessageBox.Show(e.ErrorMessage, Resources.PartEditor_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        
        /// <summary>
        /// Intent work features are refused: the user sees the error, and CleanupHandlers is set to
        /// false so the selection object resets and waits for another pick instead of ending.
        /// </summary>
        private void m_inventorEntitySelection_EntitySelected(object sender, EntitySelectedEventArgs e)
        {
            if (e.IsIntentWorkFeature)
            {
                //for now, no selection of Intent workfeatures
                m_inventorEntitySelection_EntitySelectedError(this, new EntitySelectedErrorEventArgs(Resources.IntentWorkFeatureSelection_Error));
                e.CleanupHandlers = false;
                return;
            }
            
            // Writes to the editor captured in the click handler, not to the repository item, so
            // the name lands in the cell being edited.
            _buttonEdit.Text = e.EntityName;
        }

        /// <summary>
        /// Builds a new item on each call and keeps it in the field, so SetupEvents and cleanup act
        /// on the item from the latest call.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem GetRepositoryItem()
        {
            repositoryItemTestButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            // 
            // repositoryItemTestButtonEdit
            // 
            this.repositoryItemTestButtonEdit.Name = "repositoryItemTestButtonEdit";
            this.repositoryItemTestButtonEdit.AutoHeight = false;
            this.repositoryItemTestButtonEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemTestButtonEdit.NullText = string.Empty;
            this.repositoryItemTestButtonEdit.TextEditStyle = TextEditStyles.Standard;
            // Buttons[0] is the default button of a new button edit item; its enabled state is
            // toggled during selection to stop a second selection from being started.
            this.repositoryItemTestButtonEdit.Buttons[0].ToolTip = Resources.SelectInventorEntity;
            this.repositoryItemTestButtonEdit.Buttons[0].Kind = ButtonPredefines.Glyph;
            this.repositoryItemTestButtonEdit.Buttons[0].Image = Resources.ArrowSelected;
            this.repositoryItemTestButtonEdit.Buttons[0].Enabled = true;
            this.repositoryItemTestButtonEdit.ButtonClick += new ButtonPressedEventHandler(RepositoryItemTestButtonEditClick);
            this.repositoryItemTestButtonEdit.EditValueChanged += new EventHandler(repositoryItemTestButtonEdit_EditValueChanged);
            this.repositoryItemTestButtonEdit.Leave += new EventHandler(repositoryItemTestButtonEdit_Leave);
            return repositoryItemTestButtonEdit;
        }

        private void repositoryItemTestButtonEdit_Leave(object sender, EventArgs e)
        {
            CleanupSelectionObject();
        }

        private void repositoryItemTestButtonEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Forwards the change to the Part Editor with the editor as sender and the original
            // arguments.
            CustomEditValueChanged(sender, e);
        }

        private void RepositoryItemTestButtonEditClick(object sender, EventArgs e)
        {
            //this throws a global exception b/c of designer mode
            if (PEControl == null || PEControl.InventorInteractionEventsObject == null)
            {
                // Without a Part Editor control or its interaction events there is nothing to
                // select with, so the click does nothing.
                return;
            }

            // A new selection object is made per click; the button disabled in SetupEvents stops a
            // second click from replacing one that is still active.
            m_inventorEntitySelection = new InventorEntitySelection(PEControl.InventorInteractionEventsObject);

            SetupEvents();
            _buttonEdit = sender as ButtonEdit;
        }

        private void SetupEvents()
        {
            repositoryItemTestButtonEdit.Buttons[0].Enabled = false;
            m_inventorEntitySelection.EntitySelected += m_inventorEntitySelection_EntitySelected;
            m_inventorEntitySelection.EntitySelectedError += m_inventorEntitySelection_EntitySelectedError;
            m_inventorEntitySelection.SetupSelectionEvents();
        }

        private void CleanupSelectionObject()
        {
            // Still null when cleanup runs before GetRepositoryItem has been called, for example
            // from Dispose.
            if (repositoryItemTestButtonEdit != null)
                repositoryItemTestButtonEdit.Buttons[0].Enabled = true;
            
            // Leave can fire with no selection in progress, in which case only the button is
            // re-enabled.
            if (m_inventorEntitySelection == null)
                return;

            // unhook events before setting to null, but dispose too, because we recreate it on button click
            m_inventorEntitySelection.EntitySelected -= m_inventorEntitySelection_EntitySelected;
            m_inventorEntitySelection.EntitySelectedError -= m_inventorEntitySelection_EntitySelectedError;

            m_inventorEntitySelection.Dispose();
            m_inventorEntitySelection = null;
        }

        public void Dispose()
        {
            CleanupSelectionObject();
            if (repositoryItemTestButtonEdit != null)
                repositoryItemTestButtonEdit.Dispose();
        }
        #endregion

        #region public event handling
        public event EventHandler CustomEditValueChanged;
        #endregion
    }
}
