// Stand-in for the Infragistics pane types of namespace Infragistics.Win.UltraWinDock
// (DockablePaneBase, DockAreaPane, DockableControlPane and their collections): the panes an
// UltraDockManager shows and closes. Written from the callers in this project; only the members
// they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// A pane that can be shown or closed. Its caption is <see cref="Text"/>.
    /// </summary>
    public abstract class DockablePaneBase
    {
        #region Private member variables

        private string mText;

        #endregion

        #region Public properties and methods

        /// <summary>
        /// The caption shown above the pane; without one the pane has no caption bar.
        /// </summary>
        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                OnTextChanged();
            }
        }

        /// <summary>
        /// Whether the pane is closed (not shown).
        /// </summary>
        public abstract bool Closed { get; set; }

        /// <summary>
        /// The size of the pane.
        /// </summary>
        public abstract Size Size { get; set; }

        /// <summary>
        /// Shows the pane and the dock area holding it.
        /// </summary>
        public void Show()
        {
            Closed = false;
        }

        /// <summary>
        /// Closes the pane; a dock area with no pane left open is hidden.
        /// </summary>
        public void Close()
        {
            Closed = true;
        }

        #endregion

        internal virtual void OnTextChanged()
        {
        }
    }

    /// <summary>
    /// A dock area: one or more panes docked together to an edge of the host control. Its
    /// <see cref="Size"/> is the size of the docked area: the width counts on the left and right
    /// edges, the height on the top edge.
    /// </summary>
    public class DockAreaPane : DockablePaneBase
    {
        #region Private member variables

        private readonly DockablePanesCollection mPanes;
        private bool mClosed;
        private Size mSize = new Size(200, 200);
        private WindowDockingArea mArea;
        private Splitter mSplitter;

        #endregion

        #region Constructors

        public DockAreaPane(DockedLocation dockedLocation, Guid id)
        {
            DockedLocation = dockedLocation;
            mPanes = new DockablePanesCollection(this);
        }

        #endregion

        #region Public properties

        public DockedLocation DockedLocation { get; private set; }

        public ChildPaneStyle ChildPaneStyle { get; set; }

        /// <summary>
        /// The id of the dock area this one was docked before in the designer; the host
        /// control's z-order, which the designer sets, decides the layout here.
        /// </summary>
        public Guid DockedBefore { get; set; }

        public DockablePanesCollection Panes
        {
            get { return mPanes; }
        }

        public override bool Closed
        {
            get { return mClosed; }
            set
            {
                mClosed = value;
                if (!value && !mPanes.HasOpenPane)
                {
                    // Showing an area whose panes were all closed shows them again.
                    foreach (DockablePaneBase pane in mPanes)
                    {
                        pane.Closed = false;
                    }
                }

                UpdateVisibility();
            }
        }

        public override Size Size
        {
            get { return mArea != null ? mArea.Size : mSize; }
            set
            {
                mSize = value;
                ApplySize();
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// The area is shown while it is open and holds at least one open pane.
        /// </summary>
        internal void UpdateVisibility()
        {
            if (mArea != null)
            {
                bool visible = !mClosed && mPanes.HasOpenPane;
                mArea.Visible = visible;
                if (mSplitter != null)
                {
                    mSplitter.Visible = visible;
                }
            }
        }

        /// <summary>
        /// Docks the designer's docking area to this area's edge with a splitter on its inner
        /// side, sizes it, and shows it or not.
        /// </summary>
        internal void Attach(WindowDockingArea area, Control host)
        {
            mArea = area;
            area.Dock = ToDockStyle(DockedLocation);

            if (host != null && area.Parent == host && mSplitter == null)
            {
                mSplitter = new Splitter();
                mSplitter.Dock = area.Dock;
                host.Controls.Add(mSplitter);
                host.Controls.SetChildIndex(mSplitter, host.Controls.GetChildIndex(area));
            }

            ApplySize();
            UpdateVisibility();
        }

        #endregion

        #region Private methods

        private static DockStyle ToDockStyle(DockedLocation location)
        {
            switch (location)
            {
                case DockedLocation.DockedLeft:
                    return DockStyle.Left;
                case DockedLocation.DockedRight:
                    return DockStyle.Right;
                default:
                    return DockStyle.Top;
            }
        }

        private void ApplySize()
        {
            if (mArea == null)
            {
                return;
            }

            if (DockedLocation == DockedLocation.DockedLeft || DockedLocation == DockedLocation.DockedRight)
            {
                mArea.Width = mSize.Width;
            }
            else
            {
                mArea.Height = mSize.Height;
            }
        }

        #endregion
    }

    /// <summary>
    /// A pane holding one control, inside a dock area.
    /// </summary>
    public class DockableControlPane : DockablePaneBase
    {
        #region Private member variables

        private bool mClosed;
        private Size mSize;
        private Label mCaption;

        #endregion

        #region Constructors

        /// <summary>
        /// Makes a pane with the ids the designer gives: its own, and the floating and docked
        /// parents with its index in each. The pane belongs to the dock area whose Panes it is
        /// added to.
        /// </summary>
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The control the pane shows.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// The control's bounds before it was put in the pane.
        /// </summary>
        public Rectangle OriginalControlBounds { get; set; }

        /// <summary>
        /// The dock area holding the pane.
        /// </summary>
        public DockAreaPane DockAreaPane { get; internal set; }

        public override bool Closed
        {
            get { return mClosed; }
            set
            {
                mClosed = value;
                if (DockAreaPane != null)
                {
                    if (!value && DockAreaPane.Closed)
                    {
                        DockAreaPane.Closed = false;
                    }
                    else
                    {
                        DockAreaPane.UpdateVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// The pane's size within its dock area, which the dock area's size decides here.
        /// </summary>
        public override Size Size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Fills the designer's window with the control, under a caption bar when the pane has
        /// a caption.
        /// </summary>
        internal void Attach(DockableWindow window)
        {
            window.Dock = DockStyle.Fill;
            Control.Dock = DockStyle.Fill;

            mCaption = new Label();
            mCaption.Dock = DockStyle.Top;
            mCaption.AutoSize = false;
            mCaption.Height = 20;
            mCaption.TextAlign = ContentAlignment.MiddleLeft;
            mCaption.BackColor = SystemColors.ActiveCaption;
            mCaption.ForeColor = SystemColors.ActiveCaptionText;
            window.Controls.Add(mCaption);
            OnTextChanged();
        }

        internal override void OnTextChanged()
        {
            if (mCaption != null)
            {
                mCaption.Text = Text;
                mCaption.Visible = !string.IsNullOrEmpty(Text);
            }
        }

        #endregion
    }

    /// <summary>
    /// The panes of a dock area.
    /// </summary>
    public class DockablePanesCollection : IEnumerable<DockablePaneBase>
    {
        private readonly DockAreaPane mOwner;
        private readonly List<DockablePaneBase> mPanes = new List<DockablePaneBase>();

        internal DockablePanesCollection(DockAreaPane owner)
        {
            mOwner = owner;
        }

        public void AddRange(DockablePaneBase[] panes)
        {
            if (panes == null) throw new ArgumentNullException("panes");

            foreach (DockablePaneBase pane in panes)
            {
                mPanes.Add(pane);
                DockableControlPane controlPane = pane as DockableControlPane;
                if (controlPane != null)
                {
                    controlPane.DockAreaPane = mOwner;
                }
            }
        }

        internal bool HasOpenPane
        {
            get { return mPanes.Exists(p => !p.Closed); }
        }

        public IEnumerator<DockablePaneBase> GetEnumerator()
        {
            return mPanes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mPanes.GetEnumerator();
        }
    }

    /// <summary>
    /// The dock areas of an <see cref="UltraDockManager"/>.
    /// </summary>
    public class DockAreasCollection : IEnumerable<DockAreaPane>
    {
        private readonly List<DockAreaPane> mAreas = new List<DockAreaPane>();

        internal DockAreasCollection()
        {
        }

        public void AddRange(DockAreaPane[] areas)
        {
            if (areas == null) throw new ArgumentNullException("areas");

            mAreas.AddRange(areas);
        }

        public IEnumerator<DockAreaPane> GetEnumerator()
        {
            return mAreas.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mAreas.GetEnumerator();
        }
    }
}
