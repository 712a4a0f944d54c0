// Stand-in for the Infragistics tool PopupGalleryTool and its items (GalleryToolItem, its settings
// and collection; namespace Infragistics.Win.UltraWinToolbars): a tool that drops down a set of
// pictures to pick from. Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// An entry of a gallery, identified by its key.
    /// </summary>
    public class GalleryToolItem
    {
        private readonly GalleryToolItemSettings mSettings = new GalleryToolItemSettings();

        public GalleryToolItem(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        /// <summary>
        /// The entry's title; without one, the key in words.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The entry's look (its picture).
        /// </summary>
        public GalleryToolItemSettings Settings
        {
            get { return mSettings; }
        }

        internal string TitleResolved
        {
            get { return string.IsNullOrEmpty(Title) ? ToolBase.KeyInWords(Key) : Title; }
        }
    }

    /// <summary>
    /// The look of a gallery entry.
    /// </summary>
    public class GalleryToolItemSettings
    {
        public Appearance Appearance { get; set; }
    }

    /// <summary>
    /// The entries of a gallery, in order.
    /// </summary>
    public class GalleryToolItemCollection : IEnumerable<GalleryToolItem>
    {
        private readonly List<GalleryToolItem> mItems = new List<GalleryToolItem>();

        internal GalleryToolItemCollection()
        {
        }

        public void AddRange(GalleryToolItem[] items)
        {
            if (items == null) throw new ArgumentNullException("items");

            mItems.AddRange(items);
        }

        public IEnumerator<GalleryToolItem> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }

    /// <summary>
    /// A button that drops down the gallery's entries. Clicking an entry makes it the
    /// <see cref="SelectedItem"/> and raises <see cref="GalleryToolItemClick"/> on the root tool
    /// of the key.
    /// </summary>
    public class PopupGalleryTool : ToolBase
    {
        private readonly GalleryToolItemCollection mItems = new GalleryToolItemCollection();
        private GalleryToolItem mSelectedItem;

        public PopupGalleryTool(string key)
            : base(key)
        {
        }

        #region Public properties and events

        /// <summary>
        /// Raised on the root tool when the user clicks an entry; the sender is the tool.
        /// </summary>
        public event GalleryToolItemEventHandler GalleryToolItemClick;

        /// <summary>
        /// The entries (those of the root tool of this key).
        /// </summary>
        public GalleryToolItemCollection ItemsInternal
        {
            get { return RootGallery.mItems; }
        }

        /// <summary>
        /// The entry last picked, shown checked; null for none.
        /// </summary>
        public GalleryToolItem SelectedItem
        {
            get { return RootGallery.mSelectedItem; }
            set
            {
                PopupGalleryTool root = RootGallery;
                root.mSelectedItem = value;
                root.OnPropsChanged();
            }
        }

        /// <summary>
        /// Whether the entries show their pictures only (titles become tooltips).
        /// </summary>
        public ItemStyle ItemStyle { get; set; }

        /// <summary>
        /// How many entries the drop-down puts side by side; here it lists them one under the
        /// other.
        /// </summary>
        public int PreferredDropDownColumns { get; set; }

        /// <summary>
        /// Whether the user may resize the drop-down; it keeps its size here.
        /// </summary>
        public bool AllowResizeDropDown { get; set; }

        /// <summary>
        /// Whether the ribbon previews the entries in place; it shows the button only here.
        /// </summary>
        public bool ShowPreviewInRibbon { get; set; }

        #endregion

        #region Internal members

        private PopupGalleryTool RootGallery
        {
            get { return Root as PopupGalleryTool ?? this; }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripDropDownItem item;
            if (binding.Place == ToolPlace.Menu)
            {
                item = new ToolStripMenuItem();
            }
            else
            {
                item = new ToolStripDropDownButton();
            }

            PopupGalleryTool gallery = RootGallery;
            foreach (GalleryToolItem entry in gallery.mItems)
            {
                GalleryToolItem picked = entry;
                ToolStripMenuItem entryItem = new ToolStripMenuItem(entry.TitleResolved);
                entryItem.Tag = entry;
                entryItem.ToolTipText = entry.TitleResolved;
                Image image = entry.Settings.Appearance != null ? entry.Settings.Appearance.ImageResolved : null;
                if (image != null)
                {
                    entryItem.Image = image;
                    if (gallery.ItemStyle == ItemStyle.ImageOnly && !IsBlank(image))
                    {
                        entryItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    }
                }

                entryItem.Click += (sender, e) => gallery.OnEntryClick(picked);
                item.DropDownItems.Add(entryItem);
            }

            return item;
        }

        internal override void UpdateItem(ToolItemBinding binding)
        {
            base.UpdateItem(binding);

            GalleryToolItem selected = SelectedItem;
            foreach (ToolStripItem entryItem in ((ToolStripDropDownItem)binding.Item).DropDownItems)
            {
                ToolStripMenuItem menuItem = entryItem as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Checked = menuItem.Tag == selected;
                }
            }
        }

        internal override void OnUserClick(UltraToolbarsManager manager)
        {
            // Clicking the button opens its drop-down; the entries are what the user clicks.
        }

        private void OnEntryClick(GalleryToolItem entry)
        {
            SelectedItem = entry;

            GalleryToolItemEventHandler handler = GalleryToolItemClick;
            if (handler != null)
            {
                handler(this, new GalleryToolItemEventArgs(entry));
            }
        }

        #endregion
    }
}
