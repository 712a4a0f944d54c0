// Stand-in for the Infragistics property bags of a tool (namespace
// Infragistics.Win.UltraWinToolbars): SharedProps, shared by every tool of one key, InstanceProps,
// kept by each placement of the tool, and AppearancesHolder. Written from the callers in this
// project; only the members they use.
using System.Drawing;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Holds one appearance of a tool (its large or its small one).
    /// </summary>
    public class AppearancesHolder
    {
        private readonly SharedProps mOwner;
        private Appearance mAppearance;

        internal AppearancesHolder(SharedProps owner)
        {
            mOwner = owner;
        }

        public Appearance Appearance
        {
            get { return mAppearance; }
            set
            {
                mAppearance = value;
                mOwner.OnChanged();
            }
        }

        internal Image Image
        {
            get { return mAppearance != null ? mAppearance.ImageResolved : null; }
        }
    }

    /// <summary>
    /// The settings every placement of a tool shares: caption, tooltip, images, enabled and
    /// visible. A tool placed in a ribbon group, menu or toolbar uses the SharedProps of the tool
    /// with its key in the manager's Tools, so a change through any of them shows on all.
    /// </summary>
    public class SharedProps
    {
        #region Private member variables

        private readonly ToolBase mOwner;
        private readonly AppearancesHolder mAppearancesLarge;
        private readonly AppearancesHolder mAppearancesSmall;
        private string mCaption;
        private string mToolTipText;
        private bool mEnabled = true;
        private bool mVisible = true;
        private bool mEnabledSet;
        private bool mVisibleSet;
        private ToolDisplayStyle mDisplayStyle;

        #endregion

        internal SharedProps(ToolBase owner)
        {
            mOwner = owner;
            mAppearancesLarge = new AppearancesHolder(this);
            mAppearancesSmall = new AppearancesHolder(this);
        }

        #region Public properties

        /// <summary>
        /// The appearance (image) used where the tool shows large.
        /// </summary>
        public AppearancesHolder AppearancesLarge
        {
            get { return mAppearancesLarge; }
        }

        /// <summary>
        /// The appearance (image) used where the tool shows small.
        /// </summary>
        public AppearancesHolder AppearancesSmall
        {
            get { return mAppearancesSmall; }
        }

        /// <summary>
        /// The caption; null or empty shows the key in words.
        /// </summary>
        public string Caption
        {
            get { return mCaption; }
            set
            {
                mCaption = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The tooltip; without one the caption is the tooltip.
        /// </summary>
        public string ToolTipText
        {
            get { return mToolTipText; }
            set
            {
                mToolTipText = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                mEnabledSet = true;
                OnChanged();
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                mVisibleSet = true;
                OnChanged();
            }
        }

        public ToolDisplayStyle DisplayStyle
        {
            get { return mDisplayStyle; }
            set
            {
                mDisplayStyle = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The place of the tool when menus are merged; menus are not merged here.
        /// </summary>
        public int MergeOrder { get; set; }

        #endregion

        #region Internal members

        internal Image LargeImage
        {
            get { return mAppearancesLarge.Image ?? mAppearancesSmall.Image; }
        }

        internal Image SmallImage
        {
            get { return mAppearancesSmall.Image ?? mAppearancesLarge.Image; }
        }

        internal void OnChanged()
        {
            mOwner.OnPropsChanged();
        }

        /// <summary>
        /// Takes the settings the designer gave a placement of the tool, where this tool's own
        /// were left unset.
        /// </summary>
        internal void MergeFrom(SharedProps other)
        {
            if (string.IsNullOrEmpty(mCaption))
            {
                mCaption = other.mCaption;
            }

            if (string.IsNullOrEmpty(mToolTipText))
            {
                mToolTipText = other.mToolTipText;
            }

            if (!mEnabledSet && other.mEnabledSet)
            {
                mEnabled = other.mEnabled;
                mEnabledSet = true;
            }

            if (!mVisibleSet && other.mVisibleSet)
            {
                mVisible = other.mVisible;
                mVisibleSet = true;
            }

            if (mAppearancesLarge.Appearance == null)
            {
                mAppearancesLarge.Appearance = other.mAppearancesLarge.Appearance;
            }

            if (mAppearancesSmall.Appearance == null)
            {
                mAppearancesSmall.Appearance = other.mAppearancesSmall.Appearance;
            }

            if (mDisplayStyle == ToolDisplayStyle.Default)
            {
                mDisplayStyle = other.mDisplayStyle;
            }
        }

        #endregion
    }

    /// <summary>
    /// The settings of one placement of a tool (in a ribbon group, menu, toolbar...).
    /// </summary>
    public class InstanceProps
    {
        #region Private member variables

        private readonly ToolBase mOwner;
        private DefaultableBoolean mVisible;
        private int mWidth;

        #endregion

        internal InstanceProps(ToolBase owner)
        {
            mOwner = owner;
        }

        #region Public properties

        /// <summary>
        /// Whether this placement shows; Default follows SharedProps.Visible, False hides it
        /// whatever SharedProps says.
        /// </summary>
        public DefaultableBoolean Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                mOwner.OnPropsChanged();
            }
        }

        /// <summary>
        /// Whether a separator comes before the tool.
        /// </summary>
        public bool IsFirstInGroup { get; set; }

        /// <summary>
        /// Ribbon tools with the same button group sit side by side in one row.
        /// </summary>
        public string ButtonGroup { get; set; }

        public RibbonToolSize PreferredSizeOnRibbon { get; set; }

        /// <summary>
        /// The smallest size the tool takes when the ribbon is short of room; the ribbon here
        /// always shows the preferred size.
        /// </summary>
        public RibbonToolSize MinimumSizeOnRibbon { get; set; }

        /// <summary>
        /// The width of an edit tool's box in pixels; 0 keeps the default.
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set
            {
                mWidth = value;
                mOwner.OnPropsChanged();
            }
        }

        #endregion
    }
}
