// Stand-in for the Infragistics class ToolBase (namespace Infragistics.Win.UltraWinToolbars): the
// base of every tool of an UltraToolbarsManager. Written from the callers in this project; only
// the members they use, and what the stand-in needs to show the tools as WinForms tool strip items.
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A tool, identified by its key. The tool of a key in the manager's Tools is the root tool;
    /// the tools of the same key that the designer places in ribbon groups, menus, toolbars or
    /// the quick access toolbar are placements of it. Once the manager's EndInit has linked them,
    /// every placement shares the root's <see cref="SharedProps"/> and state (Checked, Text,
    /// Value...), while keeping its own <see cref="InstanceProps"/>.
    /// </summary>
    public abstract class ToolBase
    {
        #region Private member variables

        private readonly string mKey;
        private readonly SharedProps mSharedProps;
        private readonly InstanceProps mInstanceProps;
        private ToolsCollection mCollection;
        private ToolBase mRoot;

        #endregion

        #region Constructors

        protected ToolBase(string key)
        {
            mKey = key;
            mSharedProps = new SharedProps(this);
            mInstanceProps = new InstanceProps(this);
        }

        #endregion

        #region Public properties and events

        /// <summary>
        /// Raised on the tool before its drop-down opens (popup menu tools); the sender is the
        /// tool. Setting Cancel keeps the drop-down closed.
        /// </summary>
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public string Key
        {
            get { return mKey; }
        }

        /// <summary>
        /// The settings shared by every tool of this key.
        /// </summary>
        public SharedProps SharedProps
        {
            get { return Root.mSharedProps; }
        }

        /// <summary>
        /// The same object as <see cref="SharedProps"/>; the designer code uses this name.
        /// </summary>
        public SharedProps SharedPropsInternal
        {
            get { return SharedProps; }
        }

        /// <summary>
        /// The settings of this placement of the tool.
        /// </summary>
        public InstanceProps InstanceProps
        {
            get { return mInstanceProps; }
        }

        /// <summary>
        /// Names the sub-objects whose localised resources the designer applies; kept for the
        /// designer code, it has no effect here.
        /// </summary>
        public string ForceApplyResources { get; set; }

        /// <summary>
        /// The caption shown: SharedProps.Caption, or the key in words ("SaveFileAs" gives
        /// "Save File As").
        /// </summary>
        public string CaptionResolved
        {
            get
            {
                string caption = SharedProps.Caption;
                return string.IsNullOrEmpty(caption) ? KeyInWords(mKey) : caption;
            }
        }

        /// <summary>
        /// Whether this placement shows: SharedProps.Visible unless InstanceProps.Visible is
        /// False.
        /// </summary>
        public bool VisibleResolved
        {
            get { return SharedProps.Visible && mInstanceProps.Visible != DefaultableBoolean.False; }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// The tool of this key in the manager's Tools once linked, otherwise this tool.
        /// </summary>
        internal ToolBase Root
        {
            get { return mRoot ?? this; }
        }

        /// <summary>
        /// The manager the tool belongs to: the manager itself for a root tool, the manager of
        /// the ribbon group, menu or toolbar holding a placement; null while the holder is not
        /// yet added to a manager.
        /// </summary>
        internal UltraToolbarsManager Manager
        {
            get { return mCollection != null ? mCollection.Manager : null; }
        }

        internal void SetCollection(ToolsCollection collection)
        {
            mCollection = collection;
        }

        /// <summary>
        /// Makes this placement share the root tool's settings and state; the settings the
        /// designer gave the placement fill in those the root leaves unset.
        /// </summary>
        internal void LinkTo(ToolBase root)
        {
            if (root == this || mRoot == root)
            {
                return;
            }

            root.mSharedProps.MergeFrom(mSharedProps);
            MergeStateInto(root);
            mRoot = root;
        }

        /// <summary>
        /// Hands state the designer set on this placement (Checked, Text...) to the root tool
        /// where the root has none.
        /// </summary>
        internal virtual void MergeStateInto(ToolBase root)
        {
        }

        /// <summary>
        /// Shows a change of this tool's settings on every item made for its key.
        /// </summary>
        internal void OnPropsChanged()
        {
            UltraToolbarsManager manager = Manager ?? Root.Manager;
            if (manager != null)
            {
                manager.RefreshTool(mKey);
            }
        }

        /// <summary>
        /// Raises <see cref="BeforeToolDropdown"/> on this tool.
        /// </summary>
        /// <returns>false when a handler cancelled the drop-down.</returns>
        internal bool RaiseBeforeToolDropdown()
        {
            BeforeToolDropdownEventHandler handler = BeforeToolDropdown;
            if (handler != null)
            {
                BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs();
                handler(this, e);
                return !e.Cancel;
            }

            return true;
        }

        /// <summary>
        /// Makes the tool strip item that shows this placement. Buttons by default: a menu item
        /// in menus, a button elsewhere.
        /// </summary>
        internal virtual ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripItem item;
            if (binding.Place == ToolPlace.Menu)
            {
                item = new ToolStripMenuItem();
            }
            else
            {
                item = new ToolStripButton();
            }

            item.Click += (sender, e) => binding.OnUserClick();
            return item;
        }

        /// <summary>
        /// Shows the tool's current caption, tooltip, image, enabled and visible state on its
        /// item.
        /// </summary>
        internal virtual void UpdateItem(ToolItemBinding binding)
        {
            ApplyState(binding);
            ApplyCaptionAndImage(binding);
        }

        /// <summary>
        /// Shows the tooltip, enabled and visible state on the item and its label.
        /// </summary>
        internal void ApplyState(ToolItemBinding binding)
        {
            ToolStripItem item = binding.Item;
            SharedProps props = SharedProps;
            string caption = CaptionResolved;

            item.ToolTipText = string.IsNullOrEmpty(props.ToolTipText) ? caption : props.ToolTipText;
            item.Enabled = props.Enabled;
            item.Available = VisibleResolved;

            if (binding.Label != null)
            {
                binding.Label.Text = caption;
                binding.Label.Enabled = props.Enabled;
                binding.Label.Available = item.Available;
            }
        }

        /// <summary>
        /// Shows the caption and the image that suit the item's place.
        /// </summary>
        internal void ApplyCaptionAndImage(ToolItemBinding binding)
        {
            ToolStripItem item = binding.Item;
            SharedProps props = SharedProps;

            Image image = binding.Place == ToolPlace.RibbonLarge ? props.LargeImage : props.SmallImage;
            item.Image = image;
            item.Text = binding.Place == ToolPlace.RibbonLarge ? OnTwoLines(CaptionResolved) : CaptionResolved;

            switch (binding.Place)
            {
                case ToolPlace.RibbonLarge:
                    item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    item.TextImageRelation = TextImageRelation.ImageAboveText;
                    break;
                case ToolPlace.RibbonImageOnly:
                case ToolPlace.QuickAccess:
                    item.DisplayStyle = IsBlank(image) ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
                    break;
                default:
                    item.DisplayStyle = image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
                    item.TextImageRelation = TextImageRelation.ImageBeforeText;
                    break;
            }
        }

        /// <summary>
        /// Reacts to a click on an item of this tool; called on the root tool. Raises the
        /// manager's ToolClick by default.
        /// </summary>
        internal virtual void OnUserClick(UltraToolbarsManager manager)
        {
            if (manager != null)
            {
                manager.RaiseToolClick(this);
            }
        }

        /// <summary>
        /// Whether the image shows nothing: none, or a bitmap with no pixel that is not fully
        /// transparent (a blank placeholder). An image-only tool shows its caption instead.
        /// </summary>
        internal static bool IsBlank(Image image)
        {
            Bitmap bitmap = image as Bitmap;
            if (bitmap == null)
            {
                return image == null;
            }

            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    if (bitmap.GetPixel(x, y).A != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Breaks a caption of several words at the space nearest its middle, as large ribbon
        /// tools show their captions.
        /// </summary>
        private static string OnTwoLines(string caption)
        {
            int middle = caption.Length / 2;
            int best = -1;
            for (int i = 0; i < caption.Length; i++)
            {
                if (caption[i] == ' ' && (best < 0 || System.Math.Abs(i - middle) < System.Math.Abs(best - middle)))
                {
                    best = i;
                }
            }

            return best < 0 ? caption : caption.Substring(0, best) + "\n" + caption.Substring(best + 1);
        }

        /// <summary>
        /// "SaveFileAs" gives "Save File As"; "Batch Update" stays as it is.
        /// </summary>
        internal static string KeyInWords(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            StringBuilder words = new StringBuilder(key.Length + 8);
            for (int i = 0; i < key.Length; i++)
            {
                char c = key[i];
                if (i > 0 && char.IsUpper(c) && key[i - 1] != ' ' &&
                    (char.IsLower(key[i - 1]) || (i + 1 < key.Length && char.IsLower(key[i + 1]))))
                {
                    words.Append(' ');
                }

                words.Append(c);
            }

            return words.ToString();
        }

        #endregion
    }
}
