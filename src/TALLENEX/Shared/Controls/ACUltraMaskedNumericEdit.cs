namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinMaskedEdit;
    using Appearance = Infragistics.Win.Appearance;

    /// <summary>
    /// A box for a number typed to an input mask. A mask "{double:-9.4}" takes a number of up to
    /// nine digits before the decimal point and four after it, with a sign where the mask has
    /// "-"; when the box is left, a number is limited to <see cref="MinValue"/> ..
    /// <see cref="MaxValue"/> and rounded to the mask's decimals. Any other mask, such as a
    /// feet-and-inches mask -nnnnn' nn nn/16", takes digits ('n', '#', '9'), a sign where it has
    /// "-", and the mask's other characters. Other keys are refused.
    /// </summary>
    public class ACUltraMaskedNumericEdit : TextBox
    {
        #region Private member variables

        private static readonly Regex DoubleMask = new Regex(@"^\{double:(-?)(\d+)(?:\.(\d+))?\}$", RegexOptions.IgnoreCase);

        private string mInputMask = string.Empty;
        private bool mIsDoubleMask;
        private bool mAllowsSign = true;
        private int mDecimals = -1;
        private string mLiterals = string.Empty;
        private Appearance mAppearance;
        private UIElementBorderStyle mBorderStyle = UIElementBorderStyle.Default;

        #endregion

        #region Public properties

        /// <summary>
        /// The mask the typed text must follow (see the class).
        /// </summary>
        [DefaultValue("")]
        public string InputMask
        {
            get { return mInputMask; }
            set
            {
                mInputMask = value ?? string.Empty;
                ReadMask();
            }
        }

        /// <summary>
        /// How the text is read: as a number (Double) or as the mask gives it.
        /// </summary>
        [DefaultValue(EditAsType.UseSpecifiedMask)]
        public EditAsType EditAs { get; set; }

        /// <summary>
        /// Which characters make up the value; kept for the designer code, the box is read through
        /// its Text, which always holds the mask's literals that were typed.
        /// </summary>
        [DefaultValue(MaskMode.Raw)]
        public MaskMode DataMode { get; set; }

        /// <summary>
        /// The largest number a double mask takes; null for no limit.
        /// </summary>
        [DefaultValue(null)]
        public object MaxValue { get; set; }

        /// <summary>
        /// The smallest number a double mask takes; null for no limit.
        /// </summary>
        [DefaultValue(null)]
        public object MinValue { get; set; }

        /// <summary>
        /// The colours and font of the box; unset parts keep the box's own.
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

        #endregion

        #region Protected overrides

        /// <summary>
        /// Refuses characters the mask does not take.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !IsAllowed(e.KeyChar))
            {
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Limits and rounds a number typed to a double mask.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            if (!mIsDoubleMask || EditAs != EditAsType.Double) return;

            double number;
            if (!double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)) return;

            double limited = number;
            double limit;
            if (TryGetNumber(MaxValue, out limit) && limited > limit)
            {
                limited = limit;
            }

            if (TryGetNumber(MinValue, out limit) && limited < limit)
            {
                limited = limit;
            }

            if (mDecimals >= 0)
            {
                limited = Math.Round(limited, mDecimals);
            }

            if (limited != number)
            {
                Text = limited.ToString(CultureInfo.CurrentCulture);
            }
        }

        #endregion

        #region Private methods

        private void ReadMask()
        {
            Match match = DoubleMask.Match(mInputMask);
            mIsDoubleMask = match.Success;
            if (mIsDoubleMask)
            {
                mAllowsSign = match.Groups[1].Value == "-";
                mDecimals = match.Groups[3].Success ? int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                mLiterals = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            else
            {
                mAllowsSign = mInputMask.Length == 0 || mInputMask.IndexOf('-') >= 0;
                mDecimals = -1;
                mLiterals = mInputMask.Length == 0 ? string.Empty : Regex.Replace(mInputMask, "[n#9-]", string.Empty);
            }
        }

        private bool IsAllowed(char c)
        {
            if (char.IsDigit(c)) return true;
            if (c == '-' || c == CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0]) return mAllowsSign;
            if (mInputMask.Length == 0) return true;
            if (mIsDoubleMask && mDecimals == 0) return false;
            return mLiterals.IndexOf(c) >= 0;
        }

        private static bool TryGetNumber(object value, out double number)
        {
            number = 0;
            if (value == null) return false;

            try
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }

        #endregion
    }
}
