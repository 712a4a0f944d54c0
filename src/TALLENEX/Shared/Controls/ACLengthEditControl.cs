namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Windows.Forms;
    using TALLENEX.Shared.Utility;

    /// <summary>
    /// Edits an imperial length as text, e.g. in a grid cell (the editing control of an
    /// UltraControlContainerEditor, through <see cref="LengthString"/>). A length it is given is
    /// shown in its <see cref="InchDisplayStyle"/>.
    /// </summary>
    public class ACLengthEditControl : UserControl
    {
        /// <summary>
        /// The finest imperial precision the applications offer; a length rounded to any coarser
        /// one is written exactly in it.
        /// </summary>
        private const int FinestImperialPrecision = 64;

        private readonly TextBox mTextBox;
        private InchDisplayStyle mInchDisplayStyle = InchDisplayStyle.Fraction;

        public ACLengthEditControl()
        {
            mTextBox = new TextBox();
            mTextBox.Dock = DockStyle.Fill;
            mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            Controls.Add(mTextBox);
        }

        /// <summary>
        /// How the part of a length below one inch is written: as a fraction or as decimals.
        /// </summary>
        [DefaultValue(InchDisplayStyle.Fraction)]
        public InchDisplayStyle InchDisplayStyle
        {
            get { return mInchDisplayStyle; }
            set { mInchDisplayStyle = value; }
        }

        /// <summary>
        /// The text edited. Text that is a length (plain numbers in inches) is shown in the
        /// control's inch style, other text as it is; reading gives what is in the box.
        /// </summary>
        [DefaultValue("")]
        public string LengthString
        {
            get { return mTextBox.Text; }
            set
            {
                Length length;
                if (!string.IsNullOrWhiteSpace(value) && Length.TryParse(value, ImperialUnits.Instance, out length))
                {
                    mTextBox.Text = Length.Format(length.Millimeters, UnitsOfMeasurement.Imperial, FinestImperialPrecision, mInchDisplayStyle);
                }
                else
                {
                    mTextBox.Text = value ?? string.Empty;
                }

                mTextBox.SelectAll();
            }
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            mTextBox.Focus();
        }

        /// <summary>
        /// Imperial units for reading plain numbers as inches.
        /// </summary>
        private sealed class ImperialUnits : IUnitsProvider
        {
            internal static readonly ImperialUnits Instance = new ImperialUnits();

            public UnitsOfMeasurement Units
            {
                get { return UnitsOfMeasurement.Imperial; }
            }

            public int ImperialPrecision
            {
                get { return FinestImperialPrecision; }
            }
        }
    }
}
