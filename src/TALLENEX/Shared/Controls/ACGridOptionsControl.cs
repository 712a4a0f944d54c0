namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using TALLENEX.Shared.Controls.BaseControls;

    /// <summary>
    /// Base of the panes that show a grid (<see cref="BoundGrid"/>) with a menu of grid options.
    /// It makes the grid-options toolbars manager, docked within the pane, with a toolbar keyed
    /// "GridOptions", and carries out the options it knows on the bound grid: "SelectAll",
    /// "CopyToClipboard", "AutoFitColumns" and "ResetGridLayout". The other options of the
    /// grid-options menu ("ExpandAll", "CollapseAll", "PrintPreview", "Export", "GroupBy",
    /// "FilterColumns", "RowSummaries", "ShowHideColumns", "ResetSortOrder") need grid features
    /// these grids do not have, so their tools are hidden. Derived panes add their own tools
    /// (such as "Batch Update") and handle their clicks.
    /// </summary>
    public class ACGridOptionsControl : BaseControl
    {
        #region Tool keys

        private const string GridOptionsToolbarKey = "GridOptions";
        private const string SelectAllKey = "SelectAll";
        private const string CopyToClipboardKey = "CopyToClipboard";
        private const string AutoFitColumnsKey = "AutoFitColumns";
        private const string ResetGridLayoutKey = "ResetGridLayout";

        /// <summary>
        /// Options of the grid-options menu that need grid features these grids do not have.
        /// </summary>
        private static readonly string[] UnsupportedOptionKeys =
        {
            "ExpandAll", "CollapseAll", "PrintPreview", "Export", "GroupBy", "FilterColumns",
            "RowSummaries", "ShowHideColumns", "ResetSortOrder"
        };

        #endregion

        #region Protected member variables

        /// <summary>
        /// The manager of the grid-options tools, docked within the pane.
        /// </summary>
        protected UltraToolbarsManager mGridOptionsToolbarsManager;

        #endregion

        #region Private member variables

        private IContainer mComponents;
        private ACUltraGrid mBoundGrid;
        /// <summary>
        /// The bound grid's column fitting when it was bound, which ResetGridLayout restores.
        /// </summary>
        private AutoFitStyle mInitialAutoFitStyle;

        #endregion

        #region Constructor

        public ACGridOptionsControl()
        {
            mComponents = new Container();
            mGridOptionsToolbarsManager = new UltraToolbarsManager(mComponents);
            mGridOptionsToolbarsManager.DockWithinContainer = this;

            List<ToolBase> tools = new List<ToolBase>
            {
                new ButtonTool(SelectAllKey),
                new ButtonTool(CopyToClipboardKey),
                new StateButtonTool(AutoFitColumnsKey, string.Empty),
                new ButtonTool(ResetGridLayoutKey)
            };

            foreach (string key in UnsupportedOptionKeys)
            {
                ButtonTool tool = new ButtonTool(key);
                tool.SharedProps.Visible = false;
                tools.Add(tool);
            }

            mGridOptionsToolbarsManager.Tools.AddRange(tools.ToArray());

            UltraToolbar toolbar = new UltraToolbar(GridOptionsToolbarKey);
            toolbar.NonInheritedTools.AddRange(new ToolBase[]
            {
                new ButtonTool(SelectAllKey),
                new ButtonTool(CopyToClipboardKey),
                new StateButtonTool(AutoFitColumnsKey, string.Empty)
            });
            mGridOptionsToolbarsManager.Toolbars.AddRange(new[] { toolbar });

            mGridOptionsToolbarsManager.ToolClick += GridOptionsToolbarsManager_ToolClick;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The grid the options work on.
        /// </summary>
        [DefaultValue(null)]
        public ACUltraGrid BoundGrid
        {
            get { return mBoundGrid; }
            set
            {
                mBoundGrid = value;
                if (mBoundGrid != null)
                {
                    mInitialAutoFitStyle = mBoundGrid.DisplayLayout.AutoFitStyle;
                    ((StateButtonTool)mGridOptionsToolbarsManager.Tools[AutoFitColumnsKey]).Checked = mInitialAutoFitStyle == AutoFitStyle.ResizeAllColumns;
                }
            }
        }

        /// <summary>
        /// Whether the grid-options menu offers to reset the grid's layout.
        /// </summary>
        [DefaultValue(true)]
        public bool ResetGridLayoutsVisible
        {
            get { return mGridOptionsToolbarsManager.Tools[ResetGridLayoutKey].SharedProps.Visible; }
            set { mGridOptionsToolbarsManager.Tools[ResetGridLayoutKey].SharedProps.Visible = value; }
        }

        #endregion

        #region Protected overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && mComponents != null)
            {
                mComponents.Dispose();
                mComponents = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        private void GridOptionsToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (mBoundGrid == null) return;

            switch (e.Tool.Key)
            {
                case SelectAllKey:
                    mBoundGrid.Selected.Rows.AddRange(mBoundGrid.Rows.ToArray());
                    break;

                case CopyToClipboardKey:
                    CopyRowsToClipboard();
                    break;

                case AutoFitColumnsKey:
                    mBoundGrid.DisplayLayout.AutoFitStyle = ((StateButtonTool)e.Tool).Checked ? AutoFitStyle.ResizeAllColumns : AutoFitStyle.None;
                    break;

                case ResetGridLayoutKey:
                    ResetGridLayout();
                    break;
            }
        }

        /// <summary>
        /// Copies the selected rows, or all rows when none is selected, to the clipboard as text:
        /// a line of column captions, then a line per row, the cells as the grid shows them,
        /// separated by tabs. Hidden columns are left out.
        /// </summary>
        private void CopyRowsToClipboard()
        {
            List<UltraGridRow> rows = mBoundGrid.Selected.Rows.ToList();
            if (rows.Count == 0)
            {
                rows = mBoundGrid.Rows.ToList();
            }

            List<UltraGridColumn> columns = mBoundGrid.DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden).ToList();
            if (rows.Count == 0 || columns.Count == 0) return;

            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join("\t", columns.Select(c => c.Header.Caption)));
            foreach (UltraGridRow row in rows)
            {
                text.AppendLine(string.Join("\t", columns.Select(c => row.Cells[c].Text)));
            }

            Clipboard.SetText(text.ToString());
        }

        /// <summary>
        /// Puts the columns back in their first order and their first fitting.
        /// </summary>
        private void ResetGridLayout()
        {
            foreach (DataGridViewColumn column in mBoundGrid.View.Columns)
            {
                column.DisplayIndex = column.Index;
            }

            ((StateButtonTool)mGridOptionsToolbarsManager.Tools[AutoFitColumnsKey]).Checked = mInitialAutoFitStyle == AutoFitStyle.ResizeAllColumns;
            mBoundGrid.DisplayLayout.AutoFitStyle = mInitialAutoFitStyle;
        }

        #endregion
    }
}
