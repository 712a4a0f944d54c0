using System;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Base of the attributes that say for which kind of hole a property is shown in a property
    /// grid, e.g. [SlotRound(true)] on SlotLength. The hole editors set the grid's
    /// BrowsableAttributes to one of them, e.g. new SlotRoundAttribute(true), and the grid then
    /// lists only the properties that carry that attribute with the same value. A property without
    /// the attribute is compared as the attribute's Default (false), so it is hidden.
    /// </summary>
    public abstract class HoleKindAttribute : Attribute
    {
        private readonly bool mShow;

        protected HoleKindAttribute(bool show)
        {
            mShow = show;
        }

        /// <summary>
        /// True when the property is shown for this kind of hole.
        /// </summary>
        public bool Show
        {
            get { return mShow; }
        }

        /// <summary>
        /// Equal when both are the same attribute class with the same value. Mono's attribute
        /// filter compares with Equals, the .NET one with Match, so both agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            HoleKindAttribute other = obj as HoleKindAttribute;
            return other != null && other.GetType() == GetType() && other.mShow == mShow;
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode() ^ mShow.GetHashCode();
        }

        public override bool Match(object obj)
        {
            return Equals(obj);
        }

        /// <summary>
        /// The default is "not shown", the value a property without the attribute is given.
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            return !mShow;
        }
    }

    /// <summary>
    /// Shows a property for round holes: regular, threaded holes and pop marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class StandardRoundHoleAttribute : HoleKindAttribute
    {
        /// <summary>
        /// Looked up by the attribute filter for properties that do not carry the attribute.
        /// </summary>
        public static readonly StandardRoundHoleAttribute Default = new StandardRoundHoleAttribute(false);

        public StandardRoundHoleAttribute(bool show)
            : base(show)
        {
        }
    }

    /// <summary>
    /// Shows a property for square holes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class StandardSquareHoleAttribute : HoleKindAttribute
    {
        public static readonly StandardSquareHoleAttribute Default = new StandardSquareHoleAttribute(false);

        public StandardSquareHoleAttribute(bool show)
            : base(show)
        {
        }
    }

    /// <summary>
    /// Shows a property for round-ended slots.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SlotRoundAttribute : HoleKindAttribute
    {
        public static readonly SlotRoundAttribute Default = new SlotRoundAttribute(false);

        public SlotRoundAttribute(bool show)
            : base(show)
        {
        }
    }

    /// <summary>
    /// Shows a property for square-ended (rectangular) slots.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SlotSquareAttribute : HoleKindAttribute
    {
        public static readonly SlotSquareAttribute Default = new SlotSquareAttribute(false);

        public SlotSquareAttribute(bool show)
            : base(show)
        {
        }
    }

    /// <summary>
    /// Shows a property for countersunk (and counterbored) holes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CountersunkHoleAttribute : HoleKindAttribute
    {
        public static readonly CountersunkHoleAttribute Default = new CountersunkHoleAttribute(false);

        public CountersunkHoleAttribute(bool show)
            : base(show)
        {
        }
    }

    /// <summary>
    /// Shows a property for blind holes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class BlindHoleAttribute : HoleKindAttribute
    {
        public static readonly BlindHoleAttribute Default = new BlindHoleAttribute(false);

        public BlindHoleAttribute(bool show)
            : base(show)
        {
        }
    }
}
