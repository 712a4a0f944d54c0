using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;

using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// A rectangular array of holes in a hole group: NumHolesX columns HoleSpacingX apart by
    /// NumHolesY rows HoleSpacingY apart, laid out from the group's position by HoleEditTool.
    /// </summary>
    [TypeConverter(typeof(HoleArrayConverter))]
    public class HoleArray : HoleArrayComponent
    {
        /// <summary>
        /// Largest count the spinner offers for one direction.
        /// </summary>
        private const int MaxHolesPerDirection = 1000;

        private int mNumHolesX = 1;
        private int mNumHolesY = 1;
        private double mHoleSpacingX = 0.0;
        private double mHoleSpacingY = 0.0;

        /// <summary>
        /// One hole, spaced at the group defaults (the spacing last confirmed in the hole editor)
        /// once more holes are added.
        /// </summary>
        public HoleArray()
        {
            mHoleSpacingX = HoleViewGroup._defaultHoleSpacingX;
            mHoleSpacingY = HoleViewGroup._defaultHoleSpacingY;
        }

        /// <summary>
        /// Number of columns; at least 1.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("NumHolesXCaption")]
        [LocalizedCategory("HoleArrayCaption")]
        [LocalizedDescription("NumHolesXDescriptionCaption")]
        [Editor(typeof(NumericUpDownTypeEditor), typeof(UITypeEditor))]
        [MinMax(1, MaxHolesPerDirection)]
        [PropertyOrder(0)]
        [ReadOnly(false)]
        public int NumHolesX
        {
            get { return mNumHolesX; }
            set { mNumHolesX = Math.Max(1, value); }
        }

        /// <summary>
        /// Number of rows; at least 1.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("NumHolesYCaption")]
        [LocalizedCategory("HoleArrayCaption")]
        [LocalizedDescription("NumHolesYDescriptionCaption")]
        [Editor(typeof(NumericUpDownTypeEditor), typeof(UITypeEditor))]
        [MinMax(1, MaxHolesPerDirection)]
        [PropertyOrder(1)]
        [ReadOnly(false)]
        public int NumHolesY
        {
            get { return mNumHolesY; }
            set { mNumHolesY = Math.Max(1, value); }
        }

        /// <summary>
        /// Distance between hole centres along X, and to the next array along X when no gap
        /// separates them.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleSpacingXCaption")]
        [LocalizedCategory("HoleArrayCaption")]
        [LocalizedDescription("HoleSpacingXDescriptionCaption")]
        [PropertyOrder(2)]
        [ReadOnly(false)]
        public Length HoleSpacingX
        {
            get { return (Length)mHoleSpacingX; }
            set { mHoleSpacingX = (double)value; }
        }

        /// <summary>
        /// Distance between hole centres along Y.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleSpacingYCaption")]
        [LocalizedCategory("HoleArrayCaption")]
        [LocalizedDescription("HoleSpacingYDescriptionCaption")]
        [PropertyOrder(3)]
        [ReadOnly(false)]
        public Length HoleSpacingY
        {
            get { return (Length)mHoleSpacingY; }
            set { mHoleSpacingY = (double)value; }
        }

        /// <summary>
        /// Copies the counts, spacings and unit settings.
        /// </summary>
        public override HoleArrayComponent Clone()
        {
            HoleArray array = new HoleArray();
            array.mNumHolesX = mNumHolesX;
            array.mNumHolesY = mNumHolesY;
            array.mHoleSpacingX = mHoleSpacingX;
            array.mHoleSpacingY = mHoleSpacingY;
            array.Units = Units;
            array.ImperialPrecision = ImperialPrecision;
            return array;
        }
    }

    /// <summary>
    /// The arrays and gaps of a hole group, in layout order. Any change to the list raises
    /// ItemsChangedEvent. In a property grid each component is listed as a child row labelled
    /// with its index, e.g. "...[002]", which HoleEditControl finds by that label.
    /// </summary>
    [TypeConverter(typeof(HoleArrayConverter))]
    [Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
    public class HoleArrayCollection : Collection<HoleArrayComponent>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Raised after a component is added, removed or replaced, or the list is cleared.
        /// </summary>
        public event EventHandler ItemsChangedEvent;

        /// <summary>
        /// True when something already listens to ItemsChangedEvent.
        /// </summary>
        public bool HasItemChangedEvent()
        {
            return ItemsChangedEvent != null;
        }

        protected override void InsertItem(int index, HoleArrayComponent item)
        {
            base.InsertItem(index, item);
            OnItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnItemsChanged();
        }

        /// <summary>
        /// Putting back the component already there is no change.
        /// </summary>
        protected override void SetItem(int index, HoleArrayComponent item)
        {
            bool changed = !ReferenceEquals(this[index], item);
            base.SetItem(index, item);
            if (changed)
            {
                OnItemsChanged();
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnItemsChanged();
        }

        private void OnItemsChanged()
        {
            EventHandler handler = ItemsChangedEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// One property per component, so the grid lists the components as child rows.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptor[] properties = new PropertyDescriptor[Count];
            for (int index = 0; index < Count; index++)
            {
                properties[index] = new ComponentPropertyDescriptor(this, index);
            }
            return new PropertyDescriptorCollection(properties);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

        /// <summary>
        /// A component of the collection seen as a property, listed for every kind of hole.
        /// </summary>
        private class ComponentPropertyDescriptor : PropertyDescriptor
        {
            private readonly HoleArrayCollection mCollection;
            private readonly int mIndex;

            public ComponentPropertyDescriptor(HoleArrayCollection collection, int index)
                : base("Component" + index.ToString("D3"), new Attribute[]
                {
                    new StandardRoundHoleAttribute(true),
                    new StandardSquareHoleAttribute(true),
                    new CountersunkHoleAttribute(true),
                    new BlindHoleAttribute(true),
                    new SlotRoundAttribute(true),
                    new SlotSquareAttribute(true)
                })
            {
                mCollection = collection;
                mIndex = index;
            }

            /// <summary>
            /// The item caption with the index in three digits, e.g. index 4 gives "...[004]".
            /// </summary>
            public override string DisplayName
            {
                get { return StruCadSystemStrings.HoleArrayComponentItemCaption + "[" + mIndex.ToString("D3") + "]"; }
            }

            public override string Description
            {
                get { return DisplayName; }
            }

            public override Type ComponentType
            {
                get { return typeof(HoleArrayCollection); }
            }

            public override Type PropertyType
            {
                get { return mIndex < mCollection.Count && mCollection[mIndex] != null ? mCollection[mIndex].GetType() : typeof(HoleArrayComponent); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            /// <summary>
            /// Null once the component has been removed from the collection.
            /// </summary>
            public override object GetValue(object component)
            {
                return mIndex < mCollection.Count ? mCollection[mIndex] : null;
            }

            public override void SetValue(object component, object value)
            {
                HoleArrayComponent item = value as HoleArrayComponent;
                if (item != null && mIndex < mCollection.Count)
                {
                    mCollection[mIndex] = item;
                }
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
