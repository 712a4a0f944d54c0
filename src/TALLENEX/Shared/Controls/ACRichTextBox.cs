namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// The rich text box of the applications. A <see cref="Transparent"/> box takes the colour of
    /// the control it lies on, so that it looks part of it.
    /// </summary>
    public class ACRichTextBox : RichTextBox
    {
        private bool mTransparent;

        /// <summary>
        /// Whether the box shows its parent's background colour (and follows it) instead of its
        /// own.
        /// </summary>
        [DefaultValue(false)]
        public bool Transparent
        {
            get { return mTransparent; }
            set
            {
                mTransparent = value;
                TakeParentColour();
            }
        }

        /// <summary>
        /// The column of a data binding that the box stands for; kept for the binding code of the
        /// forms, the box itself does not use it.
        /// </summary>
        [DefaultValue(null)]
        public string BindingColumnName { get; set; }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            TakeParentColour();
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            TakeParentColour();
        }

        private void TakeParentColour()
        {
            if (!mTransparent || Parent == null) return;

            // A rich text box cannot be see-through: it takes the first solid colour behind it.
            for (Control control = Parent; control != null; control = control.Parent)
            {
                if (control.BackColor.A == 255)
                {
                    BackColor = control.BackColor;
                    return;
                }
            }
        }
    }
}
