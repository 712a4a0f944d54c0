// Stand-in for the Infragistics component UltraControlContainerEditor: lets a grid column edit its
// cells with an ordinary control. Written from the callers in this project; only the members they
// use. The editing control is laid over the cell while it is edited; the cells themselves show
// their text, so the rendering control is only kept hidden.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Edits a grid cell with <see cref="EditingControl"/>: while a cell is edited the control lies
    /// over it, its <see cref="EditingControlPropertyName"/> property holding the cell's text.
    /// Enter or leaving the control ends the edit and hands the property's text back to the grid;
    /// Escape drops it.
    /// </summary>
    public class UltraControlContainerEditor : Component, ISupportInitialize
    {
        #region Private member variables

        private Control mEditingControl;
        private Control mRenderingControl;
        private Action<bool> mFinishEdit;
        private bool mFinishing;

        #endregion

        #region Constructors

        public UltraControlContainerEditor()
        {
        }

        public UltraControlContainerEditor(IContainer container) : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Public properties

        public string Name { get; set; }

        /// <summary>
        /// The control that holds the editing control when it has no parent of its own.
        /// </summary>
        public Control ContainingControl { get; set; }

        /// <summary>
        /// The control laid over a cell while it is edited; hidden otherwise.
        /// </summary>
        public Control EditingControl
        {
            get { return mEditingControl; }
            set
            {
                mEditingControl = value;
                HideControl(mEditingControl);
            }
        }

        /// <summary>
        /// The property of the editing control that takes the cell's text and gives back the
        /// edited text.
        /// </summary>
        public string EditingControlPropertyName { get; set; }

        /// <summary>
        /// Kept hidden: the cells show their own text.
        /// </summary>
        public Control RenderingControl
        {
            get { return mRenderingControl; }
            set
            {
                mRenderingControl = value;
                HideControl(mRenderingControl);
            }
        }

        public string RenderingControlPropertyName { get; set; }

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            HideControl(mEditingControl);
            HideControl(mRenderingControl);
        }

        #endregion

        #region Editing (called by the grid)

        /// <summary>
        /// Whether a cell is being edited with the control.
        /// </summary>
        internal bool IsEditing
        {
            get { return mFinishEdit != null; }
        }

        /// <summary>
        /// Lays the editing control over the cell (screenBounds in screen coordinates), puts the
        /// cell's text into its property and focuses it. finishEdit(true) is called when the edit
        /// should be kept, finishEdit(false) when it is dropped.
        /// </summary>
        internal bool BeginEdit(Rectangle screenBounds, string text, Action<bool> finishEdit)
        {
            if (mEditingControl == null || string.IsNullOrEmpty(EditingControlPropertyName)) return false;

            Control parent = mEditingControl.Parent;
            if (parent == null)
            {
                if (ContainingControl == null) return false;
                ContainingControl.Controls.Add(mEditingControl);
                parent = ContainingControl;
            }

            SetText(mEditingControl, EditingControlPropertyName, text);

            mFinishEdit = finishEdit;
            mEditingControl.Bounds = parent.RectangleToClient(screenBounds);
            mEditingControl.Visible = true;
            mEditingControl.BringToFront();
            HookKeys(mEditingControl, true);
            mEditingControl.Leave += EditingControl_Leave;
            mEditingControl.Focus();
            return true;
        }

        /// <summary>
        /// The text in the editing control's property.
        /// </summary>
        internal string GetEditedText()
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(mEditingControl)[EditingControlPropertyName];
            object value = property == null ? null : property.GetValue(mEditingControl);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Hides the editing control and forgets the cell.
        /// </summary>
        internal void EndEdit()
        {
            if (mEditingControl != null)
            {
                mEditingControl.Leave -= EditingControl_Leave;
                HookKeys(mEditingControl, false);
                HideControl(mEditingControl);
            }

            mFinishEdit = null;
        }

        #endregion

        #region Private methods

        private static void SetText(Control control, string propertyName, string text)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(control)[propertyName];
            if (property == null)
            {
                throw new InvalidOperationException(control.GetType().Name + " has no property " + propertyName + ".");
            }

            if (property.PropertyType == typeof(string) || property.PropertyType == typeof(object))
            {
                property.SetValue(control, text);
            }
            else
            {
                property.SetValue(control, property.Converter.ConvertFromString(text));
            }
        }

        private static void HideControl(Control control)
        {
            if (control != null)
            {
                control.Visible = false;
            }
        }

        /// <summary>
        /// Hooks Enter and Escape on the control and every control inside it.
        /// </summary>
        private void HookKeys(Control control, bool hook)
        {
            control.KeyDown -= EditingControl_KeyDown;
            if (hook)
            {
                control.KeyDown += EditingControl_KeyDown;
            }

            foreach (Control child in control.Controls)
            {
                HookKeys(child, hook);
            }
        }

        private void Finish(bool keep)
        {
            if (mFinishing || mFinishEdit == null) return;

            mFinishing = true;
            try
            {
                mFinishEdit(keep);
            }
            finally
            {
                mFinishing = false;
            }
        }

        private void EditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                Finish(e.KeyCode == Keys.Enter);
            }
        }

        private void EditingControl_Leave(object sender, EventArgs e)
        {
            Finish(true);
        }

        #endregion
    }
}
