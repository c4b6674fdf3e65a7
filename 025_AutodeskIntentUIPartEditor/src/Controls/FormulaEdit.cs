/*
 * A DevExpress popup editor whose drop-down form hosts an Actipro SyntaxEditor for editing the
 * value as text. RepositoryItemFormulaEdit registers the editor class, repository item, view info
 * type and FormulaEditPainter under the name held in ControlName, and both static constructors
 * call that registration. When the popup opens, FormulaPopupForm copies the owner's EditValue into
 * the syntax editor as text, and its ResultValue hands that text back. FormulaEditPainter draws
 * glyph-kind buttons itself and passes every other button to the view info's own button painter.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Popup;
using DevExpress.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using System.Drawing;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors.Drawing;

namespace Autodesk.Intent.UI.PartEditor.Controls
{
    public class FormulaEdit : PopupBaseEdit
    {
        static FormulaEdit()
        {
            // Runs before the first FormulaEdit exists, so the "FormulaEdit" type name is
            // registered by the time EditorTypeName is used.
            RepositoryItemFormulaEdit.RegisterCustomEdit();
        }

        public override string EditorTypeName
        {
            get { return RepositoryItemFormulaEdit.ControlName; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemFormulaEdit Properties
        {
            // The 'as' cast yields null if the base repository item is not a
            // RepositoryItemFormulaEdit.
            get { return base.Properties as RepositoryItemFormulaEdit; }
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new FormulaPopupForm(this);
        }
    }

    public class FormulaPopupForm : PopupBaseSizeableForm
    {
        private SyntaxEditor m_syntaxEditor;

        internal FormulaPopupForm(FormulaEdit ownerEdit)
            : base(ownerEdit)
        {
            InitSyntaxEditor();
        }

        private void InitSyntaxEditor()
        {
            m_syntaxEditor = new SyntaxEditor();
            // The editor starts hidden and unsplit; EmbeddedControl exposes it to the base popup
            // form once it is in this form's Controls.
            m_syntaxEditor.SplitType = SyntaxEditorSplitType.None;
            m_syntaxEditor.Visible = false;
            m_syntaxEditor.Document.ModifiedChanged += Document_ModifiedChanged;
            this.Controls.Add(m_syntaxEditor);
            UpdateEditor();
        }

        void Document_ModifiedChanged(object sender, EventArgs e)
        {
        }

        protected override Control EmbeddedControl
        {
            get
            {
                return m_syntaxEditor;
            }
        }

        [Browsable(false)]
        public new FormulaEdit OwnerEdit
        {
            get { return base.OwnerEdit as FormulaEdit; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // UpdateEditor runs on every show as well as once during construction, so overrides
            // must tolerate repeated calls.
            if (this.Visible)
                UpdateEditor();
            base.OnVisibleChanged(e);
        }

        protected virtual void UpdateEditor()
        {
        }

        public SyntaxEditor Editor
        {
            get { return m_syntaxEditor; }
        }

        public override void ShowPopupForm()
        {
            // EditValue is read with Convert.ToString, so a null EditValue gives an empty text.
            m_syntaxEditor.Text = Convert.ToString(OwnerEdit.EditValue);
            // Cleared after loading the text so that only edits made in the popup leave the
            // document marked modified.
            m_syntaxEditor.Document.Modified = false;
            base.ShowPopupForm();
            // Focus is set after the base call has shown the form.
            FocusFormControl(Editor);
        }

        [Category("Appearance")]
        public override object ResultValue
        {
            get
            {
                return Editor.Text as string;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the field is dropped here; the SyntaxEditor is still in this form's
                // Controls collection when base.Dispose runs.
                if (m_syntaxEditor != null)
                    m_syntaxEditor = null;
            }
            base.Dispose(disposing);
        }

    }

    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemFormulaEdit : RepositoryItemPopupBase
    {
        internal const string ControlName = "FormulaEdit";

        public override string EditorTypeName
        {
            get { return ControlName; }
        }

        public RepositoryItemFormulaEdit()
        {
        }

        static RepositoryItemFormulaEdit()
        {
            RegisterCustomEdit();
        }

        public static void RegisterCustomEdit()
        {
            // The final true argument is passed with the painter; ControlName ties this entry to
            // the EditorTypeName of both the control and the repository item.
            EditorClassInfo info = new EditorClassInfo(
                ControlName, typeof(FormulaEdit),
                typeof(RepositoryItemFormulaEdit), typeof(DevExpress.XtraEditors.ViewInfo.PopupBaseEditViewInfo),
                new FormulaEditPainter(), true);

            EditorRegistrationInfo.Default.Editors.Add(info);
        }
   }

    public class FormulaEditPainter : ButtonEditPainter
    {
        protected override void DrawButtons(ControlGraphicsInfoArgs info, DevExpress.XtraEditors.ViewInfo.EditorButtonObjectCollection collection, bool drawNormalDisabled)
        {
            DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo vi = info.ViewInfo as DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo;
            foreach (EditorButtonObjectInfoArgs e in collection)
            {
                bool drawNormal = e.State == DevExpress.Utils.Drawing.ObjectState.Normal || e.State == DevExpress.Utils.Drawing.ObjectState.Disabled;
                // Buttons are split between two calls: Normal or Disabled ones are drawn when
                // drawNormalDisabled is true, and all others, such as Pressed, when it is false.
                if (drawNormal != drawNormalDisabled) continue;
                if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
                {
                    Rectangle r = e.Bounds;
                    Image glyph = e.Button.Image;
                    info.Graphics.FillRectangle(e.BackAppearance.GetBackBrush(info.Cache), r);
                    // The image is centred without scaling; for bounds at (100, 2) sized 20×18 and
                    // a 16×16 glyph it lands at (102, 3).
                    if (glyph != null) info.Graphics.DrawImageUnscaled(glyph, r.X + (r.Width - glyph.Width) / 2, r.Y + (r.Height - glyph.Height) / 2);
                    continue;
                }
                // The cache is attached only for the delegated painter call and detached again
                // afterwards.
                e.Cache = info.Cache;
                vi.GetButtonPainter(e).DrawObject(e);
                e.Cache = null;
            }
        }
    }
}
