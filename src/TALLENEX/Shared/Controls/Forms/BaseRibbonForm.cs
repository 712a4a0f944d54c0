namespace TALLENEX.Shared.Controls.Forms
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// Base of the main windows of the applications: a form with a ribbon and a status bar. It
    /// makes the toolbars manager, its four dock areas and the status bar before the derived
    /// form's designer code runs, which only sets them up (tools, tabs, sizes and order).
    /// </summary>
    public class BaseRibbonForm : BaseForm
    {
        #region Protected member variables

        /// <summary>
        /// The manager of the ribbon and the tools, docked within the form.
        /// </summary>
        protected UltraToolbarsManager mToolbarsManager;

        /// <summary>
        /// The status bar at the bottom of the form; its first panel shows the status text.
        /// </summary>
        protected UltraStatusBar mStatusBar;

        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// The caption under which a shell that merges the form's ribbon into its own shows the
        /// form's tabs.
        /// </summary>
        protected string mContextTabCaption;

        #endregion

        #region Private member variables

        private IContainer mComponents;

        #endregion

        #region Constructor

        public BaseRibbonForm()
        {
            mComponents = new Container();
            mToolbarsManager = new UltraToolbarsManager(mComponents);
            mStatusBar = new UltraStatusBar();
            _BaseForm_Toolbars_Dock_Area_Left = CreateDockArea("_BaseForm_Toolbars_Dock_Area_Left", DockedPosition.Left);
            _BaseForm_Toolbars_Dock_Area_Right = CreateDockArea("_BaseForm_Toolbars_Dock_Area_Right", DockedPosition.Right);
            _BaseForm_Toolbars_Dock_Area_Top = CreateDockArea("_BaseForm_Toolbars_Dock_Area_Top", DockedPosition.Top);
            _BaseForm_Toolbars_Dock_Area_Bottom = CreateDockArea("_BaseForm_Toolbars_Dock_Area_Bottom", DockedPosition.Bottom);

            SuspendLayout();

            mToolbarsManager.DockWithinContainer = this;

            mStatusBar.Name = "mStatusBar";
            mStatusBar.Dock = DockStyle.Bottom;
            mStatusBar.Panels.Add("Status");

            // The designer of the derived form orders them (SetChildIndex).
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Left);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Right);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Bottom);
            Controls.Add(mStatusBar);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Top);

            ResumeLayout(false);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The shell window that hosts the form (its MDI parent), or null when the form stands
        /// alone.
        /// </summary>
        [Browsable(false)]
        public Form ShellForm
        {
            get { return MdiParent; }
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

        private UltraToolbarsDockArea CreateDockArea(string name, DockedPosition position)
        {
            UltraToolbarsDockArea area = new UltraToolbarsDockArea();
            area.Name = name;
            area.DockedPosition = position;
            area.ToolbarsManager = mToolbarsManager;
            return area;
        }

        #endregion
    }
}
