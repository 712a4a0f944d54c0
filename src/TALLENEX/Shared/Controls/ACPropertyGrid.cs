namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// A command key pressed in an <see cref="ACPropertyGrid"/>, offered to its owner before the
    /// grid handles it.
    /// </summary>
    /// <param name="msg">The window message of the key.</param>
    /// <param name="keyData">The key with its modifiers.</param>
    /// <returns>true when the key was used, so the grid does not handle it.</returns>
    public delegate bool ProcessCommandKeyHook(ref Message msg, Keys keyData);

    /// <summary>
    /// The property grid of the applications. Its owner can take command keys before the grid
    /// (<see cref="ProcessCommandKeyEventHook"/>), Tab can move from property to property
    /// (<see cref="EnableTabStops"/>), and all its items can be listed
    /// (<see cref="EnumerateAllItems"/>).
    /// </summary>
    public class ACPropertyGrid : PropertyGrid
    {
        public ACPropertyGrid()
        {
        }

        public ACPropertyGrid(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #region Public properties

        /// <summary>
        /// The methods offered each command key pressed in the grid before the grid handles it;
        /// the first that returns true takes the key. Null for none.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ProcessCommandKeyHook ProcessCommandKeyEventHook { get; set; }

        /// <summary>
        /// Whether Tab and Shift+Tab move to the next and previous property shown (Tab leaves the
        /// grid after the last one, Shift+Tab before the first), rather than out of the grid.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableTabStops { get; set; }

        /// <summary>
        /// The attributes a property must carry to be listed. Setting them lists the properties
        /// anew at once, as the Windows grid does; Mono's grid would keep the old list until the
        /// next refresh.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AttributeCollection BrowsableAttributes
        {
            get { return base.BrowsableAttributes; }
            set
            {
                base.BrowsableAttributes = value;
                Refresh();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Every item of the grid (categories, properties and their sub-properties, expanded or
        /// not), in the order shown, below the root of the selected object. None when no object
        /// is selected.
        /// </summary>
        public IEnumerable<GridItem> EnumerateAllItems()
        {
            GridItem root = SelectedGridItem;
            if (root == null)
            {
                yield break;
            }

            while (root.Parent != null)
            {
                root = root.Parent;
            }

            foreach (GridItem item in Descendants(root, false))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Lists the properties anew, keeping the items that were expanded expanded and the
        /// selected item selected, as the Windows grid does (Mono's grid collapses them all and
        /// selects the first). Items are matched by the labels on their path from the root.
        /// </summary>
        public override void Refresh()
        {
            List<string> expanded = EnumerateAllItems().Where(i => i.Expandable && i.Expanded).Select(LabelPath).ToList();
            string selected = SelectedGridItem != null && SelectedGridItem.Parent != null ? LabelPath(SelectedGridItem) : null;

            base.Refresh();

            foreach (GridItem item in EnumerateAllItems().ToList())
            {
                string path = LabelPath(item);
                if (item.Expandable && !item.Expanded && expanded.Contains(path))
                {
                    item.Expanded = true;
                }
                if (path == selected && item != SelectedGridItem)
                {
                    item.Select();
                }
            }
        }

        #endregion

        #region Protected overrides

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            ProcessCommandKeyHook hook = ProcessCommandKeyEventHook;
            if (hook != null)
            {
                foreach (ProcessCommandKeyHook handler in hook.GetInvocationList())
                {
                    if (handler(ref msg, keyData))
                    {
                        return true;
                    }
                }
            }

            if (EnableTabStops && (keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == Keys.None)
            {
                if (SelectNextProperty((keyData & Keys.Shift) == Keys.Shift))
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The labels from the root down to the item, e.g. "Hole arrays/Hole array[001]".
        /// </summary>
        private static string LabelPath(GridItem item)
        {
            string path = item.Label;
            for (GridItem parent = item.Parent; parent != null && parent.Parent != null; parent = parent.Parent)
            {
                path = parent.Label + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// The items below the item, depth first in the order shown; with onlyShown, only those
        /// whose parents are all expanded.
        /// </summary>
        private static IEnumerable<GridItem> Descendants(GridItem item, bool onlyShown)
        {
            foreach (GridItem child in item.GridItems)
            {
                yield return child;

                if (!onlyShown || child.Expanded)
                {
                    foreach (GridItem grandChild in Descendants(child, onlyShown))
                    {
                        yield return grandChild;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the property shown after (or before) the selected item; false when there is
        /// none.
        /// </summary>
        private bool SelectNextProperty(bool backward)
        {
            GridItem selected = SelectedGridItem;
            if (selected == null) return false;

            GridItem root = selected;
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            List<GridItem> shown = Descendants(root, true).ToList();
            int index = shown.IndexOf(selected);
            int step = backward ? -1 : 1;
            for (int i = index + step; i >= 0 && i < shown.Count; i += step)
            {
                if (shown[i].GridItemType == GridItemType.Property)
                {
                    shown[i].Select();
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
