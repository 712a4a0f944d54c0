// Stand-in for the Infragistics control UltraToolbarsDockArea (namespace
// Infragistics.Win.UltraWinToolbars): the strip along an edge of a container where a toolbars
// manager shows its ribbon and toolbars. Written from the callers in this project; only the
// members they use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A panel docked to the edge <see cref="DockedPosition"/> names. Its manager puts the ribbon
    /// (top area) and the toolbars of that edge in it, stacked away from the edge; the area is as
    /// deep as they are, and hidden when empty.
    /// </summary>
    public class UltraToolbarsDockArea : Panel
    {
        #region Private member variables

        private readonly List<DockAreaContent> mContents = new List<DockAreaContent>();
        private DockedPosition mDockedPosition;
        private UltraToolbarsManager mToolbarsManager;

        #endregion

        public UltraToolbarsDockArea()
        {
            Size = Size.Empty;
            Dock = DockStyle.Top;
        }

        #region Public properties

        /// <summary>
        /// The edge the area docks to.
        /// </summary>
        public DockedPosition DockedPosition
        {
            get { return mDockedPosition; }
            set
            {
                mDockedPosition = value;
                switch (value)
                {
                    case DockedPosition.Bottom:
                        Dock = DockStyle.Bottom;
                        break;
                    case DockedPosition.Left:
                        Dock = DockStyle.Left;
                        break;
                    case DockedPosition.Right:
                        Dock = DockStyle.Right;
                        break;
                    default:
                        Dock = DockStyle.Top;
                        break;
                }

                UpdateExtent();
                if (mToolbarsManager != null)
                {
                    mToolbarsManager.OnStructureChanged();
                }
            }
        }

        /// <summary>
        /// The manager whose ribbon and toolbars the area shows.
        /// </summary>
        public UltraToolbarsManager ToolbarsManager
        {
            get { return mToolbarsManager; }
            set
            {
                if (mToolbarsManager == value)
                {
                    return;
                }

                if (mToolbarsManager != null)
                {
                    mToolbarsManager.UnregisterDockArea(this);
                }

                mToolbarsManager = value;
                if (value != null)
                {
                    value.RegisterDockArea(this);
                }
            }
        }

        /// <summary>
        /// The depth of the band along the area's inner side with which the user resizes docked
        /// toolbars; toolbars keep their size here.
        /// </summary>
        public int InitialResizeAreaExtent { get; set; }

        #endregion

        #region Internal members

        private bool IsHorizontal
        {
            get { return mDockedPosition == DockedPosition.Top || mDockedPosition == DockedPosition.Bottom; }
        }

        /// <summary>
        /// Replaces the area's contents (the old ones are taken out, not disposed) and sizes the
        /// area to them.
        /// </summary>
        internal void SetContents(IEnumerable<DockAreaContent> contents)
        {
            SuspendLayout();
            foreach (DockAreaContent old in mContents)
            {
                if (old.Control.Parent == this)
                {
                    Controls.Remove(old.Control);
                }
            }

            mContents.Clear();
            mContents.AddRange(contents);
            foreach (DockAreaContent content in mContents)
            {
                content.Control.Dock = DockStyle.None;
                content.Control.Visible = content.Shown();
                Controls.Add(content.Control);
            }

            ResumeLayout(false);
            UpdateExtent();
        }

        /// <summary>
        /// Makes the area as deep as its shown contents.
        /// </summary>
        internal void UpdateExtent()
        {
            int extent = 0;
            foreach (DockAreaContent content in mContents)
            {
                content.Control.Visible = content.Shown();
                if (content.Shown())
                {
                    extent += IsHorizontal ? content.Depth(true) : content.Depth(false);
                }
            }

            if (IsHorizontal)
            {
                Height = extent;
            }
            else
            {
                Width = extent;
            }

            // An empty area is hidden: a docked panel keeps at least a pixel otherwise.
            Visible = extent > 0;
            PerformLayout();
        }

        #endregion

        #region Protected overrides

        /// <summary>
        /// Stacks the shown contents from the docked edge inwards, each across the whole area.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            int offset = 0;
            foreach (DockAreaContent content in mContents)
            {
                if (!content.Shown())
                {
                    continue;
                }

                Control child = content.Control;
                if (IsHorizontal)
                {
                    int height = content.Depth(true);
                    int y = mDockedPosition == DockedPosition.Top ? offset : Height - offset - height;
                    child.SetBounds(0, y, Width, height);
                    offset += height;
                }
                else
                {
                    int width = content.Depth(false);
                    int x = mDockedPosition == DockedPosition.Left ? offset : Width - offset - width;
                    child.SetBounds(x, 0, width, Height);
                    offset += width;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Something a dock area shows (the ribbon, a toolbar's strip) and whether it shows.
    /// </summary>
    internal sealed class DockAreaContent
    {
        internal DockAreaContent(Control control, Func<bool> shown)
        {
            Control = control;
            Shown = shown;
        }

        internal Control Control { get; private set; }

        internal Func<bool> Shown { get; private set; }

        /// <summary>
        /// The room the content needs across the area: its height in a top or bottom area, its
        /// width in a left or right one (a strip's preferred size, another control's size).
        /// </summary>
        internal int Depth(bool horizontalArea)
        {
            Size size = Control is ToolStrip ? Control.PreferredSize : Control.Size;
            return horizontalArea ? size.Height : size.Width;
        }
    }
}
