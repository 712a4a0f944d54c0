// Stand-in for the Infragistics types UltraGridLayout, UltraGridOverride, GroupByBox and the
// bands serializer of UltraGrid: the look and behaviour settings of a grid. Written from the callers
// in this project; only the members they use. Settings that change behaviour (editing, adding,
// deleting, selecting, tabbing, fitting, headers, colours) are applied to the grid at once; the
// others are kept for the designer code.
using System;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The layout of an <see cref="UltraGrid"/>: its bands and the settings that apply to all of
    /// them.
    /// </summary>
    public class UltraGridLayout
    {
        #region Private member variables

        private readonly UltraGrid mGrid;
        private readonly BandsCollection mBands;
        private readonly BandsSerializer mBandsSerializer;
        private readonly UltraGridOverride mOverride;
        private readonly GroupByBox mGroupByBox = new GroupByBox();
        private Infragistics.Win.Appearance mAppearance;
        private AutoFitStyle mAutoFitStyle;
        private TabNavigation mTabNavigation;

        #endregion

        internal UltraGridLayout(UltraGrid grid)
        {
            mGrid = grid;
            mBands = new BandsCollection(this);
            mBandsSerializer = new BandsSerializer(this);
            mOverride = new UltraGridOverride(this);
        }

        #region Public properties

        /// <summary>
        /// The bands; band 0 holds the columns of the bound data source.
        /// </summary>
        public BandsCollection Bands
        {
            get { return mBands; }
        }

        /// <summary>
        /// Adds the bands that the designer has set up before the grid is bound.
        /// </summary>
        public BandsSerializer BandsSerializer
        {
            get { return mBandsSerializer; }
        }

        /// <summary>
        /// Settings of all bands: editing, adding, deleting, selecting and the colours.
        /// </summary>
        public UltraGridOverride Override
        {
            get { return mOverride; }
        }

        /// <summary>
        /// The grid's colours; BackColor is the colour behind the rows.
        /// </summary>
        public Infragistics.Win.Appearance Appearance
        {
            get
            {
                if (mAppearance == null)
                {
                    mAppearance = new Infragistics.Win.Appearance();
                }

                return mAppearance;
            }
            set
            {
                mAppearance = value;
                OnChanged();
            }
        }

        internal bool HasAppearance
        {
            get { return mAppearance != null; }
        }

        public AutoFitStyle AutoFitStyle
        {
            get { return mAutoFitStyle; }
            set
            {
                mAutoFitStyle = value;
                OnChanged();
            }
        }

        public TabNavigation TabNavigation
        {
            get { return mTabNavigation; }
            set
            {
                mTabNavigation = value;
                OnChanged();
            }
        }

        public GroupByBox GroupByBox
        {
            get { return mGroupByBox; }
        }

        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public int MaxColScrollRegions { get; set; }

        public int MaxBandDepth { get; set; }

        public ScrollBarLook ScrollBarLook { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public ScrollBounds ScrollBounds { get; set; }

        public ViewStyleBand ViewStyleBand { get; set; }

        #endregion

        internal UltraGrid Grid
        {
            get { return mGrid; }
        }

        internal void OnChanged()
        {
            mGrid.OnLayoutChanged();
        }
    }

    /// <summary>
    /// Settings that apply to every band of the grid unless a band or cell says otherwise.
    /// </summary>
    public class UltraGridOverride
    {
        #region Private member variables

        private readonly UltraGridLayout mLayout;
        private DefaultableBoolean mAllowUpdate;
        private DefaultableBoolean mAllowDelete;
        private AllowAddNew mAllowAddNew;
        private CellClickAction mCellClickAction;
        private DefaultableBoolean mRowSelectors;
        private SelectType mSelectTypeRow;
        private HeaderClickAction mHeaderClickAction;
        private RowSizing mRowSizing;
        private AllowColSwapping mAllowColSwapping;
        private Infragistics.Win.Appearance mRowAppearance;
        private Infragistics.Win.Appearance mHeaderAppearance;
        private Infragistics.Win.Appearance mRowSelectorAppearance;
        private Infragistics.Win.Appearance mTemplateAddRowAppearance;

        #endregion

        internal UltraGridOverride(UltraGridLayout layout)
        {
            mLayout = layout;
        }

        #region Behaviour

        /// <summary>
        /// False makes every cell read-only.
        /// </summary>
        public DefaultableBoolean AllowUpdate
        {
            get { return mAllowUpdate; }
            set
            {
                mAllowUpdate = value;
                mLayout.OnChanged();
            }
        }

        /// <summary>
        /// False keeps the user from deleting rows (selected rows and the Delete key).
        /// </summary>
        public DefaultableBoolean AllowDelete
        {
            get { return mAllowDelete; }
            set
            {
                mAllowDelete = value;
                mLayout.OnChanged();
            }
        }

        public AllowAddNew AllowAddNew
        {
            get { return mAllowAddNew; }
            set
            {
                mAllowAddNew = value;
                mLayout.OnChanged();
            }
        }

        public CellClickAction CellClickAction
        {
            get { return mCellClickAction; }
            set
            {
                mCellClickAction = value;
                mLayout.OnChanged();
            }
        }

        /// <summary>
        /// False hides the row selectors at the left of the rows.
        /// </summary>
        public DefaultableBoolean RowSelectors
        {
            get { return mRowSelectors; }
            set
            {
                mRowSelectors = value;
                mLayout.OnChanged();
            }
        }

        public SelectType SelectTypeRow
        {
            get { return mSelectTypeRow; }
            set
            {
                mSelectTypeRow = value;
                mLayout.OnChanged();
            }
        }

        public SelectType SelectTypeCol { get; set; }

        public HeaderClickAction HeaderClickAction
        {
            get { return mHeaderClickAction; }
            set
            {
                mHeaderClickAction = value;
                mLayout.OnChanged();
            }
        }

        public RowSizing RowSizing
        {
            get { return mRowSizing; }
            set
            {
                mRowSizing = value;
                mLayout.OnChanged();
            }
        }

        public AllowColSwapping AllowColSwapping
        {
            get { return mAllowColSwapping; }
            set
            {
                mAllowColSwapping = value;
                mLayout.OnChanged();
            }
        }

        public AllowRowSummaries AllowRowSummaries { get; set; }

        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public int CellPadding { get; set; }

        #endregion

        #region Appearances

        /// <summary>
        /// Colours of the data rows.
        /// </summary>
        public Infragistics.Win.Appearance RowAppearance
        {
            get { return mRowAppearance; }
            set
            {
                mRowAppearance = value;
                mLayout.OnChanged();
            }
        }

        /// <summary>
        /// Colours of the column headers.
        /// </summary>
        public Infragistics.Win.Appearance HeaderAppearance
        {
            get { return mHeaderAppearance; }
            set
            {
                mHeaderAppearance = value;
                mLayout.OnChanged();
            }
        }

        /// <summary>
        /// Colours of the row selectors.
        /// </summary>
        public Infragistics.Win.Appearance RowSelectorAppearance
        {
            get { return mRowSelectorAppearance; }
            set
            {
                mRowSelectorAppearance = value;
                mLayout.OnChanged();
            }
        }

        /// <summary>
        /// Colours of the empty row at the bottom in which the user adds rows.
        /// </summary>
        public Infragistics.Win.Appearance TemplateAddRowAppearance
        {
            get { return mTemplateAddRowAppearance; }
            set
            {
                mTemplateAddRowAppearance = value;
                mLayout.OnChanged();
            }
        }

        public Infragistics.Win.Appearance ActiveCellAppearance { get; set; }

        public Infragistics.Win.Appearance ActiveCellColumnHeaderAppearance { get; set; }

        public Infragistics.Win.Appearance ActiveCellRowSelectorAppearance { get; set; }

        public Infragistics.Win.Appearance CardAreaAppearance { get; set; }

        public Infragistics.Win.Appearance CellAppearance { get; set; }

        public Infragistics.Win.Appearance GroupByRowAppearance { get; set; }

        public Infragistics.Win.Appearance HotTrackHeaderAppearance { get; set; }

        public Infragistics.Win.Appearance HotTrackRowSelectorAppearance { get; set; }

        #endregion
    }

    /// <summary>
    /// Settings of the box above the rows in which columns are dragged to group by them; the grid
    /// here groups nothing, so they are kept only.
    /// </summary>
    public class GroupByBox
    {
        public Infragistics.Win.Appearance Appearance { get; set; }

        public Infragistics.Win.Appearance BandLabelAppearance { get; set; }

        public Infragistics.Win.Appearance PromptAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden { get; set; }
    }

    /// <summary>
    /// Takes the bands that the designer code sets up before the grid is bound; their settings
    /// (such as ColHeadersVisible) apply to the band of the same position once data is bound.
    /// </summary>
    public class BandsSerializer
    {
        private readonly UltraGridLayout mLayout;

        internal BandsSerializer(UltraGridLayout layout)
        {
            mLayout = layout;
        }

        public void Add(UltraGridBand band)
        {
            mLayout.Bands.AddDesignedBand(band);
        }
    }
}
