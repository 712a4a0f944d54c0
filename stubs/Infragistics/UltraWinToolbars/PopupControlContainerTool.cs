// Stand-in for the Infragistics tool PopupControlContainerTool (namespace
// Infragistics.Win.UltraWinToolbars): a tool that drops down a control of the form, named by
// ControlName. Written from the callers in this project; only the members they use.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A button that drops down the control named <see cref="ControlName"/>. The control is
    /// found among the controls of the form holding the toolbars, taken out of the form and
    /// shown only in the drop-down. With a segmented arrow the button part raises the
    /// manager's ToolClick and the arrow opens the drop-down.
    /// </summary>
    public class PopupControlContainerTool : ToolBase
    {
        private string mControlName;
        private Control mControl;
        private Panel mFrame;

        public PopupControlContainerTool(string key)
            : base(key)
        {
        }

        #region Public properties

        /// <summary>
        /// The Name of the control to drop down (that of the root tool of this key).
        /// </summary>
        public string ControlName
        {
            get { return RootContainer.mControlName; }
            set { RootContainer.mControlName = value; }
        }

        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        #endregion

        #region Internal members

        private PopupControlContainerTool RootContainer
        {
            get { return Root as PopupControlContainerTool ?? this; }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            PopupControlContainerTool root = RootContainer;
            ToolStripDropDownItem item;
            if (binding.Place == ToolPlace.Menu)
            {
                item = new ToolStripMenuItem();
            }
            else if (root.DropDownArrowStyle == DropDownArrowStyle.Segmented)
            {
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.ButtonClick += (sender, e) => binding.OnUserClick();
                item = split;
            }
            else
            {
                item = new ToolStripDropDownButton();
            }

            ToolStripDropDown dropDown = new ToolStripDropDown();
            dropDown.Opening += (sender, e) => e.Cancel = !root.HostControl(binding.Manager, dropDown);
            item.DropDown = dropDown;
            return item;
        }

        internal override void OnUserClick(UltraToolbarsManager manager)
        {
            if (DropDownArrowStyle == DropDownArrowStyle.Segmented)
            {
                base.OnUserClick(manager);
            }
        }

        /// <summary>
        /// Moves the control into the drop-down (out of the form, or out of another placement's
        /// drop-down), finding it by name the first time.
        /// </summary>
        /// <returns>Whether there is a control to show.</returns>
        internal bool HostControl(UltraToolbarsManager manager, ToolStripDropDown dropDown)
        {
            if (mControl == null || mControl.IsDisposed)
            {
                mControl = manager.FindControl(mControlName);
                if (mControl == null)
                {
                    return false;
                }
            }

            if (mFrame == null || mFrame.IsDisposed)
            {
                mFrame = new Panel();
            }

            if (mControl.Parent != mFrame)
            {
                mFrame.Controls.Add(mControl);
                mControl.Location = System.Drawing.Point.Empty;
                mControl.Visible = true;
                mFrame.Size = mControl.Size;
            }

            if (mFrame.Parent != dropDown)
            {
                ReleaseFrame();
                ToolStripControlHost host = new ToolStripControlHost(mFrame);
                host.AutoSize = false;
                host.Size = mFrame.Size;
                dropDown.Items.Add(host);
            }

            return true;
        }

        /// <summary>
        /// Takes the frame holding the control out of its drop-down, so that disposing the
        /// drop-down does not dispose the control.
        /// </summary>
        internal void ReleaseFrame()
        {
            if (mFrame != null && mFrame.Parent != null)
            {
                ToolStripDropDown oldDropDown = mFrame.Parent as ToolStripDropDown;
                if (oldDropDown != null)
                {
                    for (int i = oldDropDown.Items.Count - 1; i >= 0; i--)
                    {
                        ToolStripControlHost oldHost = oldDropDown.Items[i] as ToolStripControlHost;
                        if (oldHost != null && oldHost.Control == mFrame)
                        {
                            oldDropDown.Items.RemoveAt(i);
                        }
                    }
                }

                mFrame.Parent = null;
            }
        }

        #endregion
    }
}
