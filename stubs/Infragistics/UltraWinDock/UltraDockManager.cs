// Stand-in for the Infragistics component UltraDockManager (namespace Infragistics.Win.UltraWinDock)
// with its window controls (WindowDockingArea, DockableWindow, UnpinnedTabArea, AutoHideControl):
// panes docked to the edges of a host control, each behind a splitter, that code shows and
// closes. Panes stay where the designer docked them. Written from the callers in this project;
// only the members they use.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// Handles <see cref="UltraDockManager.BeforeDockChange"/>.
    /// </summary>
    public delegate void BeforeDockChangeEventHandler(object sender, BeforeDockChangeEventArgs e);

    /// <summary>
    /// A pane is about to be docked elsewhere; setting Cancel keeps it where it is.
    /// </summary>
    public class BeforeDockChangeEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// The panel the designer docks to an edge of the host control; it holds a
    /// <see cref="DockableWindow"/>.
    /// </summary>
    public class WindowDockingArea : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>
    /// The panel that holds a pane's control inside a <see cref="WindowDockingArea"/>.
    /// </summary>
    public class DockableWindow : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>
    /// The strip along an edge that lists unpinned panes. Panes are never unpinned here, so
    /// it stays hidden.
    /// </summary>
    public class UnpinnedTabArea : Panel
    {
        public UnpinnedTabArea()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>
    /// The panel that slides an unpinned pane out. Panes are never unpinned here, so it stays
    /// hidden.
    /// </summary>
    public class AutoHideControl : Panel
    {
        public AutoHideControl()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>
    /// Docks the designer's panes to the edges of <see cref="HostControl"/> and shows or closes
    /// them. At EndInit each dock area's <see cref="WindowDockingArea"/> (the parent of the
    /// <see cref="DockableWindow"/> holding the pane's control) is docked to its edge with a
    /// splitter, sized from the dock area, and hidden when closed.
    /// </summary>
    public class UltraDockManager : Component, ISupportInitialize
    {
        #region Private member variables

        private static readonly object BeforeDockChangeEvent = new object();

        private readonly DockAreasCollection mDockAreas = new DockAreasCollection();
        private Appearance mUnpinnedTabAreaAppearance;

        #endregion

        #region Constructors

        public UltraDockManager()
        {
        }

        public UltraDockManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Public properties and events

        /// <summary>
        /// Raised before a pane is docked elsewhere. Panes are not dragged here, so they keep
        /// the place the designer gave them and the event does not occur.
        /// </summary>
        public event BeforeDockChangeEventHandler BeforeDockChange
        {
            add { Events.AddHandler(BeforeDockChangeEvent, value); }
            remove { Events.RemoveHandler(BeforeDockChangeEvent, value); }
        }

        public DockAreasCollection DockAreas
        {
            get { return mDockAreas; }
        }

        /// <summary>
        /// The control whose edges the panes dock to.
        /// </summary>
        public Control HostControl { get; set; }

        /// <summary>
        /// The look of the strips listing unpinned panes.
        /// </summary>
        public Appearance UnpinnedTabAreaAppearance
        {
            get
            {
                if (mUnpinnedTabAreaAppearance == null)
                {
                    mUnpinnedTabAreaAppearance = new Appearance();
                }

                return mUnpinnedTabAreaAppearance;
            }
        }

        public bool AnimationEnabled { get; set; }

        public UIElementBorderStyle BorderStyleUnpinnedTabArea { get; set; }

        public UIElementButtonStyle CaptionButtonStyle { get; set; }

        public CaptionStyle CaptionStyle { get; set; }

        public bool CompressUnpinnedTabs { get; set; }

        public DragIndicatorStyle DragIndicatorStyle { get; set; }

        public DragWindowStyle DragWindowStyle { get; set; }

        public bool ShowCloseButton { get; set; }

        public DefaultableBoolean ShowMenuButton { get; set; }

        public UltraWinTabs.TabStyle UnpinnedTabStyle { get; set; }

        public WindowStyle WindowStyle { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// The pane that shows the control, or null.
        /// </summary>
        public DockableControlPane PaneFromControl(Control control)
        {
            foreach (DockAreaPane area in mDockAreas)
            {
                foreach (DockablePaneBase pane in area.Panes)
                {
                    DockableControlPane controlPane = pane as DockableControlPane;
                    if (controlPane != null && controlPane.Control == control)
                    {
                        return controlPane;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Closes every dock area.
        /// </summary>
        public void HideAll()
        {
            foreach (DockAreaPane area in mDockAreas)
            {
                area.Close();
            }
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Nothing is docked before <see cref="EndInit"/>, so there is nothing to hold here.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Docks the designer's windows now that the panes, their controls and the windows all
        /// exist.
        /// </summary>
        public void EndInit()
        {
            foreach (DockAreaPane area in mDockAreas)
            {
                foreach (DockablePaneBase pane in area.Panes)
                {
                    DockableControlPane controlPane = pane as DockableControlPane;
                    if (controlPane == null || controlPane.Control == null)
                    {
                        continue;
                    }

                    DockableWindow window = controlPane.Control.Parent as DockableWindow;
                    WindowDockingArea dockingArea = window != null ? window.Parent as WindowDockingArea : null;
                    if (dockingArea != null)
                    {
                        controlPane.Attach(window);
                        area.Attach(dockingArea, HostControl ?? dockingArea.Parent);
                    }
                }
            }
        }

        #endregion
    }
}
