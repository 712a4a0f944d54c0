// Part of the stand-in for the Infragistics toolbars (namespace Infragistics.Win.UltraWinToolbars):
// the WinForms controls that show a manager's Ribbon. Not an Infragistics type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Shows a ribbon: a strip with the application menu button and the quick access toolbar,
    /// over a tab control whose pages hold the ribbon groups side by side.
    /// </summary>
    internal sealed class RibbonView : Panel
    {
        #region Private member variables

        private const int TabsHeight = RibbonGroupPanel.GroupHeight + 34;

        private readonly ToolStrip mHeader;
        private readonly TabControl mTabs;

        #endregion

        internal RibbonView(UltraToolbarsManager manager, int selectedTab)
        {
            Ribbon ribbon = manager.Ribbon;

            mHeader = new ToolStrip();
            mHeader.Dock = DockStyle.None;
            mHeader.GripStyle = ToolStripGripStyle.Hidden;
            mHeader.CanOverflow = false;
            mHeader.Items.Add(CreateApplicationMenuButton(manager, ribbon));
            if (ribbon.QuickAccessToolbar.NonInheritedTools.Count > 0)
            {
                mHeader.Items.Add(new ToolStripSeparator());
                foreach (ToolBase tool in ribbon.QuickAccessToolbar.NonInheritedTools)
                {
                    mHeader.Items.AddRange(manager.CreateBinding(tool, ToolPlace.QuickAccess, null).Items.ToArray());
                }
            }

            mTabs = new TabControl();
            foreach (RibbonTab tab in ribbon.NonInheritedRibbonTabs)
            {
                TabPage page = new TabPage(tab.CaptionResolved);
                page.Name = tab.Key;
                page.UseVisualStyleBackColor = false;
                page.BackColor = SystemColors.Control;
                foreach (RibbonGroup group in tab.Groups)
                {
                    RibbonGroupPanel panel = new RibbonGroupPanel(manager, group, () => LayoutGroups(page));
                    page.Controls.Add(panel);
                }

                LayoutGroups(page);
                mTabs.TabPages.Add(page);
            }

            if (selectedTab >= 0 && selectedTab < mTabs.TabCount)
            {
                mTabs.SelectedIndex = selectedTab;
            }

            Controls.Add(mTabs);
            Controls.Add(mHeader);
            Height = mHeader.PreferredSize.Height + TabsHeight;
        }

        /// <summary>
        /// The index of the tab shown.
        /// </summary>
        internal int SelectedTabIndex
        {
            get { return mTabs.SelectedIndex; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            int headerHeight = mHeader.PreferredSize.Height;
            mHeader.SetBounds(0, 0, Width, headerHeight);
            mTabs.SetBounds(0, headerHeight, Width, Math.Max(0, Height - headerHeight));
        }

        /// <summary>
        /// Places the groups of a page side by side.
        /// </summary>
        private static void LayoutGroups(TabPage page)
        {
            // In this stub the groups always keep their full width and are only placed left to
            // right, so a page narrower than its groups cuts them off. The Infragistics ribbon
            // instead shrinks its groups' tools, and then collapses groups into drop-down buttons,
            // when space runs short.
            int x = 2;
            foreach (Control group in page.Controls)
            {
                group.Location = new Point(x, 1);
                x += group.Width + 2;
            }
        }

        /// <summary>
        /// The button that opens the application menu: its main tools, a separator, its footer
        /// tools.
        /// </summary>
        private static ToolStripItem CreateApplicationMenuButton(UltraToolbarsManager manager, Ribbon ribbon)
        {
            ApplicationMenuButton button = new ApplicationMenuButton(manager);
            button.ToolTipText = "Application Menu";
            if (ribbon.ApplicationMenuButtonImage != null)
            {
                button.Image = ribbon.ApplicationMenuButtonImage;
                button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            else
            {
                button.Text = "Menu";
                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }

            ToolStripItemCollection items = button.DropDownItems;
            Action changed = () => MenuBuilder.UpdateSeparators(items);
            // In this stub the footer tools become ordinary entries of the same drop-down, after a
            // separator below the main tools. In the Infragistics application menu, the footer is
            // a separate row of buttons along the bottom edge of the menu.
            AddMenuTools(manager, items, ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools, changed);
            if (ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools.Count > 0)
            {
                items.Add(new ToolStripSeparator());
                AddMenuTools(manager, items, ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools, changed);
            }

            MenuBuilder.UpdateSeparators(items);
            return button;
        }

        private static void AddMenuTools(UltraToolbarsManager manager, ToolStripItemCollection items, IEnumerable<ToolBase> tools, Action changed)
        {
            foreach (ToolBase tool in tools)
            {
                if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }

                foreach (ToolStripItem item in manager.CreateBinding(tool, ToolPlace.Menu, changed).Items)
                {
                    items.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// The application menu button; the manager's draw filter may paint it.
    /// </summary>
    internal sealed class ApplicationMenuButton : ToolStripDropDownButton
    {
        private readonly UltraToolbarsManager mManager;

        internal ApplicationMenuButton(UltraToolbarsManager manager)
        {
            mManager = manager;
            ShowDropDownArrow = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            IUIElementDrawFilter filter = mManager.DrawFilter;
            if (filter != null)
            {
                DrawFilterParams drawParams = new DrawFilterParams(
                    DrawFilterElement.ApplicationMenuButton,
                    e.Graphics,
                    new Rectangle(Point.Empty, Size),
                    Selected,
                    Pressed);
                if (filter.DrawElement(drawParams))
                {
                    return;
                }
            }

            base.OnPaint(e);
        }
    }

    /// <summary>
    /// One ribbon group: its tools in columns over its caption. A large tool takes a column of
    /// its own; other tools stack three rows to a column, the tools of one button group side by
    /// side in a row; a tool first in its group starts a new column.
    /// </summary>
    internal sealed class RibbonGroupPanel : Panel
    {
        #region Private member variables

        internal const int GroupHeight = BodyHeight + CaptionHeight;

        private const int BodyHeight = 3 * RowHeight + 4;
        private const int RowHeight = 25;
        private const int CaptionHeight = 17;
        private const int RowsPerColumn = 3;
        private const int ToolsPerButtonGroupRow = 4;

        private readonly RibbonGroup mGroup;
        private readonly Action mGroupResized;
        private readonly List<List<ToolStrip>> mColumns = new List<List<ToolStrip>>();

        #endregion

        internal RibbonGroupPanel(UltraToolbarsManager manager, RibbonGroup group, Action groupResized)
        {
            mGroup = group;
            mGroupResized = groupResized;
            Height = GroupHeight;
            DoubleBuffered = true;

            Action changed = () =>
            {
                LayoutColumns();
                mGroupResized();
            };

            List<ToolStrip> column = null;
            ToolStrip row = null;
            string rowButtonGroup = null;
            foreach (ToolBase tool in group.Tools)
            {
                InstanceProps props = tool.InstanceProps;
                bool large = props.PreferredSizeOnRibbon == RibbonToolSize.Large && !(tool is ComboBoxTool || tool is TextBoxTool);
                string buttonGroup = string.IsNullOrEmpty(props.ButtonGroup) ? null : props.ButtonGroup;
                ToolPlace place = large ? ToolPlace.RibbonLarge
                    : props.PreferredSizeOnRibbon == RibbonToolSize.ImageOnly ? ToolPlace.RibbonImageOnly
                    : ToolPlace.RibbonSmall;

                if (large || props.IsFirstInGroup)
                {
                    column = null;
                }

                bool joinRow = !large && row != null && column != null && buttonGroup != null
                    && buttonGroup == rowButtonGroup && row.Items.Count < ToolsPerButtonGroupRow;
                if (!joinRow)
                {
                    if (column == null || column.Count == RowsPerColumn || large)
                    {
                        column = new List<ToolStrip>();
                        mColumns.Add(column);
                    }

                    row = CreateStrip(large);
                    column.Add(row);
                    Controls.Add(row);
                    rowButtonGroup = buttonGroup;
                }

                foreach (ToolStripItem item in manager.CreateBinding(tool, place, changed).Items)
                {
                    row.Items.Add(item);
                }

                if (large)
                {
                    column = null;
                    row = null;
                }
            }

            LayoutColumns();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle captionBounds = new Rectangle(0, Height - CaptionHeight, Width, CaptionHeight);
            TextRenderer.DrawText(e.Graphics, mGroup.CaptionResolved, Font, captionBounds, SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                e.Graphics.DrawLine(pen, Width - 1, 3, Width - 1, Height - 3);
            }
        }

        /// <summary>
        /// Places the columns that have a shown tool side by side and sizes the group to them
        /// (at least as wide as its caption).
        /// </summary>
        private void LayoutColumns()
        {
            List<List<ToolStrip>> shownColumns = new List<List<ToolStrip>>();
            List<int> columnWidths = new List<int>();
            int contentWidth = 0;
            foreach (List<ToolStrip> column in mColumns)
            {
                List<ToolStrip> shownRows = new List<ToolStrip>();
                int width = 0;
                foreach (ToolStrip strip in column)
                {
                    // The strip measures its items' images only once it has laid them out.
                    strip.PerformLayout();
                    bool shown = strip.Items.Cast<ToolStripItem>().Any(i => i.Available);
                    strip.Visible = shown;
                    if (shown)
                    {
                        shownRows.Add(strip);
                        width = Math.Max(width, strip.PreferredSize.Width);
                    }
                }

                if (shownRows.Count > 0)
                {
                    shownColumns.Add(shownRows);
                    columnWidths.Add(width);
                    contentWidth += width + 2;
                }
            }

            int captionWidth = TextRenderer.MeasureText(mGroup.CaptionResolved, Font).Width + 12;
            int groupWidth = Math.Max(contentWidth + 4, captionWidth);
            int x = 2;
            if (mGroup.LayoutAlignment == RibbonGroupLayoutAlignment.Center)
            {
                x += (groupWidth - contentWidth - 4) / 2;
            }

            for (int i = 0; i < shownColumns.Count; i++)
            {
                int y = 2;
                foreach (ToolStrip strip in shownColumns[i])
                {
                    int height = strip.Tag != null ? BodyHeight - 2 : RowHeight;
                    strip.SetBounds(x, y, strip.PreferredSize.Width, height);
                    y += height;
                }

                x += columnWidths[i] + 2;
            }

            Width = groupWidth;
            Invalidate();
        }

        /// <summary>
        /// A borderless strip for one row of tools (or one large tool, marked by its Tag).
        /// </summary>
        private static ToolStrip CreateStrip(bool large)
        {
            ToolStrip strip = new ToolStrip();
            strip.Dock = DockStyle.None;
            strip.AutoSize = false;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.CanOverflow = false;
            strip.Padding = Padding.Empty;
            strip.BackColor = SystemColors.Control;
            strip.Renderer = new RibbonStripRenderer();
            strip.ImageScalingSize = large ? new Size(24, 24) : new Size(16, 16);
            strip.Tag = large ? (object)true : null;
            return strip;
        }
    }

    /// <summary>
    /// Draws ribbon strips flat: no border, the strip's own background colour.
    /// </summary>
    internal sealed class RibbonStripRenderer : ToolStripProfessionalRenderer
    {
        internal RibbonStripRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.ToolStrip.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
