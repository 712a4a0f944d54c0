/*
 * Gives the property grid what it needs to edit hole array settings. A property attribute holds
 * numeric bounds, a step and a count of decimal places. A type editor reads that attribute and
 * shows a drop-down NumericUpDown limited to those bounds. A converter supplies short captions for
 * the array classes. HoleArrayComponent carries unit settings hidden from the grid, and
 * HoleArrayGap adds an editable distance. The editor shows the spinner only for properties that
 * carry MinMaxAttribute; in every other case it hands back the incoming value.
 */
using System;
using TALLENEX.Shared.Utility;
using System.ComponentModel;
using TALLENEX.Shared.StruCad;
using TALLENEX.Applications.Cam.Controls;
using System.Drawing.Design;
using System.Globalization;

namespace TALLENEX.Applications.Cam.Controls
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class MinMaxAttribute : System.Attribute
    {
        public decimal Min { get; private set; }
        public decimal Max { get; private set; }
        public decimal Increment { get; private set; }
        public int DecimalPlaces { get; private set; }

        /// <summary>
        /// Passes 0 as the minimum through the int overload, so the range is 0 to max with step 1
        /// and no decimal places.
        /// </summary>
        public MinMaxAttribute(ushort max)
            : this(0, max)
        {

        }

        /// <summary>
        /// Forwards to the decimal constructor with 0 decimal places; the ints widen to decimal
        /// implicitly.
        /// </summary>
        public MinMaxAttribute(int min, int max, int increment = 1)
            : this(min, max, increment, 0)
        {

        }

        public MinMaxAttribute(decimal min, decimal max, decimal increment = 1, int decimalPlaces = 0)
        {
            this.Min = min;
            this.Max = max;
            this.Increment = increment;
            this.DecimalPlaces = decimalPlaces;
        }

        public bool IsInRange(object value)
        {
            // The bounds are inclusive: with Min 1 and Max 10, the value 10 passes and 10.5 fails.
            // A value that cannot convert to decimal makes ChangeType throw.
            decimal val = (decimal)System.Convert.ChangeType(value, typeof(decimal));
            return val <= this.Max && val >= this.Min;
        }

        /// <summary>
        /// Clamps rather than rejects: with Min 1 and Max 10, 12 becomes 10, 0 becomes 1 and 5 is
        /// unchanged.
        /// </summary>
        public decimal PutInRange(object value)
        {
            decimal val = (decimal)System.Convert.ChangeType(value, typeof(decimal));
            if (val > this.Max)
                val = this.Max;
            else if (val < this.Min)
                val = this.Min;

            return val;
        }
    }

    public class NumericUpDownTypeEditor : UITypeEditor
    {
        
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle(context);

            // Read-only properties report the Modal style, and all others report DropDown.
            return context.PropertyDescriptor.IsReadOnly ? UITypeEditorEditStyle.Modal : UITypeEditorEditStyle.DropDown;
        }
        
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            try
            {
                // Without a component instance or a service provider there is nothing to edit, so
                // the value goes back untouched.
                if (!(context != null && context.Instance != null) || provider == null)
                    return value;

                System.Windows.Forms.Design.IWindowsFormsEditorService editorService =
                    (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

                if (editorService == null)
                    return value;

                // This is null when the property lacks MinMaxAttribute; that case skips the
                // spinner and ends at the final return of the original value.
                MinMaxAttribute attrib = (MinMaxAttribute)context.PropertyDescriptor.Attributes[typeof(MinMaxAttribute)];

                if (attrib != null)
                {
                    // Value is clamped first because NumericUpDown throws when Value is set
                    // outside Minimum..Maximum, which would happen if the stored value lies
                    // outside the attribute's range.
                    System.Windows.Forms.NumericUpDown nud = new System.Windows.Forms.NumericUpDown()
                    {
                        Size = new System.Drawing.Size(60, 120),
                        Minimum = attrib.Min,
                        Maximum = attrib.Max,
                        Increment = attrib.Increment,
                        DecimalPlaces = attrib.DecimalPlaces,
                        Value = attrib.PutInRange(value)
                    };

                    // DropDownControl blocks until the drop-down closes, so nud.Value holds the
                    // user's choice on the next lines.
                    editorService.DropDownControl(nud);
                    // Raised after every drop-down, even when the user left the number as it was.
                    context.OnComponentChanged();

                    // Turns the decimal back into the property's declared type, so an int property
                    // receives an int and not a decimal.
                    return System.Convert.ChangeType(nud.Value, context.PropertyDescriptor.PropertyType);
                }
            }
            catch
            { }

            // Reached when the attribute is absent or when an exception was swallowed by the empty
            // catch.
            return value;
        }
    }
}

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// Supplies grid captions for the hole array classes; every other conversion is left to
    /// ExpandableObjectConverter.
    /// </summary>
    internal class HoleArrayConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is HoleArray)
            {
                HoleArray ha = (HoleArray)value;

                // Appends the counts after the localized caption: NumHolesX 3 and NumHolesY 2 give
                // the caption followed by "3x2".
                return StruCadSystemStrings.ArrayCaption +  ha.NumHolesX + "x" + ha.NumHolesY;
            }
            else if (destType == typeof(string) && value is HoleArrayGap)
            {
                HoleArrayGap tol = (HoleArrayGap)value;

                return StruCadSystemStrings.CustomGapCaption;
            }
            else if (destType == typeof(string) && value is HoleArrayCollection)
            {
                // A collection shows an empty caption, leaving only its expandable children
                // visible.
                return "";
            }
            else
            {
                // Allow the ExpandableObjectConverter to handle the conversion.
                return base.ConvertTo(context, culture, value, destType);
            }
        }
    }

    [TypeConverter(typeof(HoleArrayConverter))]
    public class HoleArrayComponent : IUnitsProvider
    {
        /// <summary>
        /// The base version returns null, so callers get a copy only from subclasses that override
        /// it, such as HoleArrayGap.
        /// </summary>
        public virtual HoleArrayComponent Clone()
        {

            return null;
        }

        #region IUnitsProvider Members

        /// <summary>
        /// Gets or sets the units
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMeasurement Units { get; set; }
        /// <summary>
        /// Gets or sets the units of mass
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMass UnitsOfMass { get; set; }
        /// <summary>
        /// Gets or sets the units of area
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfArea UnitsOfArea { get; set; }
        /// <summary>
        /// Gets or sets the units of volume
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfVolume UnitsOfVolume { get; set; }
        /// <summary>
        /// Gets the units to the nth power
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfNthPower UnitsOfNthPower
        {
            get
            {
                // Has no setter and always yields the default value of UnitsOfNthPower.
                return default(UnitsOfNthPower);
            }
        }
        /// <summary>
        /// Gets or sets the imperial precision
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImperialPrecision { get; set; }
        /// <summary>
        /// Gets or sets the inches to fractions display style
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InchDisplayStyle InchesDisplayStyle { get; set; }

        #endregion
    }

    [TypeConverter(typeof(HoleArrayConverter))]
    public class HoleArrayGap : HoleArrayComponent
    {
        public HoleArrayGap()
        {
            // Sets the starting gap to twice the default horizontal hole spacing.
            mDistance = HoleViewGroup._defaultHoleSpacingX * 2;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this 0.0 is replaced at once
        /// by the default spacing.
        /// </summary>
        private double mDistance = 0.0;

        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleArrayGapDistanceCaption")]
        [LocalizedCategory("HoleArrayCaption")]
        [LocalizedDescription("HoleArrayGapDistanceDescriptionCaption")]
        [PropertyOrder(0)]
        [ReadOnly(false)]
        public Length Distance
        {
            // The field is a double exposed as Length, so this relies on conversions between the
            // two types in both directions.
            get { return mDistance; }
            set { mDistance = value; }
        }

        /// <summary>
        /// Copies only the distance; the units settings of the copy keep their defaults.
        /// </summary>
        public override HoleArrayComponent Clone()
        {
            HoleArrayGap elem = new HoleArrayGap();
            elem.Distance = mDistance;
            return elem;
        }
    }
}
