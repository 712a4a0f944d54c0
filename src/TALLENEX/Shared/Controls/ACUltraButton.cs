namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Windows.Forms;
    using Infragistics.Win;

    /// <summary>
    /// The push button of the applications. It can be a form's accept or cancel button and
    /// closes a modal form with its <see cref="Button.DialogResult"/>.
    /// </summary>
    public class ACUltraButton : Button
    {
        private DefaultableBoolean mUseHotTracking = DefaultableBoolean.Default;

        public ACUltraButton()
        {
            UseVisualStyleBackColor = true;
        }

        /// <summary>
        /// Whether the button lights up while the mouse is over it; it does unless this is False.
        /// </summary>
        [DefaultValue(DefaultableBoolean.Default)]
        public DefaultableBoolean UseHotTracking
        {
            get { return mUseHotTracking; }
            set
            {
                mUseHotTracking = value;
                if (value == DefaultableBoolean.False)
                {
                    // A flat button keeps its colour under the mouse.
                    FlatStyle = FlatStyle.Flat;
                    FlatAppearance.MouseOverBackColor = BackColor;
                }
                else
                {
                    FlatStyle = FlatStyle.Standard;
                }
            }
        }
    }
}
