namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Windows.Forms;
    using Appearance = Infragistics.Win.Appearance;

    /// <summary>
    /// The label of the applications, coloured and set in the font of its
    /// <see cref="Appearance"/>.
    /// </summary>
    public class ACUltraLabel : Label
    {
        private Appearance mAppearance;

        /// <summary>
        /// The colours and font of the label; unset parts keep the label's own. The label takes
        /// them when the appearance is set.
        /// </summary>
        [DefaultValue(null)]
        public Appearance Appearance
        {
            get { return mAppearance; }
            set
            {
                mAppearance = value;
                AppearanceHelper.Apply(this, value);
            }
        }
    }
}
