namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Windows.Forms;
    using Infragistics.Win;

    /// <summary>
    /// The text box of the applications.
    /// </summary>
    public class ACUltraTextBox : TextBox, ISupportInitialize
    {
        private UIElementBorderStyle mBorderStyle = UIElementBorderStyle.Default;

        /// <summary>
        /// The border: none, a single line (Solid, Dotted, RoundedSoft) or the sunken default.
        /// </summary>
        [DefaultValue(UIElementBorderStyle.Default)]
        public new UIElementBorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = AppearanceHelper.ToBorderStyle(value);
            }
        }

        /// <summary>
        /// The drawing style of the box; kept for the designer code, the box is drawn in the
        /// WinForms style.
        /// </summary>
        [DefaultValue(EmbeddableElementDisplayStyle.Default)]
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        /// <summary>
        /// The column of a data binding that the box stands for; kept for the binding code of the
        /// forms, the box itself does not use it.
        /// </summary>
        [DefaultValue(null)]
        public string BindingColumnName { get; set; }

        /// <summary>
        /// Kept for the designer code; the box needs no setting up.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
