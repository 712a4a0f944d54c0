using TALLENEX.Shared.Controls;

namespace TALLENEX.Applications.Cam.Controls
{
    partial class CamControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.OptionSet toolbarOptionSet = new Infragistics.Win.UltraWinToolbars.OptionSet("Tools");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pan", "Tools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "Tools");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FitView");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowZoom", "Tools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "Tools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool15 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Measure", "Tools");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCope");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("HolesGrid", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CutsGrid", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DimensionAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UndimensionAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("QuickPrint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteScribe");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteScribePart");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CreateHole");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyRelativeTo");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ArrayCopyHole");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteHole");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AddCut");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteCuts");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddCutPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteCutPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteMeasurement");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ConvertSlottoCentralHole");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ConvertSlottoTwoEndHoles");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MoveRelative");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorHorizontally");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorVertically");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rotate180");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool50 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HoleProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool55 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeselectRelatedGroupHoles");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScribeTextProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScribeGroupProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CutProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteAllCuts");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("StartNewScribe");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("EnterRelativeCoordinates");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureAligned", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool16 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureHorizontal", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool17 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureVertical", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteHole");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CreateHole");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddCutPoint");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteCutPoint");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteMeasurement");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ConvertSlottoTwoEndHoles");
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ConvertSlottoCentralHole");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ConvertSlottoFourCornerHoles");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorVertically");
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorHorizontally");
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Rotate180");
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyRelativeTo");
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ArrayCopyHole");
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MoveRelative");
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteScribe");
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("QuickPrint");
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FitView");
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Measure", "Tools");
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "Tools");
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pan", "Tools");
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowZoom", "Tools");
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "Tools");
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("HolesGrid", "");
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CutsGrid", "");
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool52 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteScribePart");
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AddCut");
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool53 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mitre");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool54 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Notch");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Mitre");
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Notch");
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool64 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Custom");
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool65 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CutProperties");
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteCuts");
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool66 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeleteAllCuts");
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool67 = new Infragistics.Win.UltraWinToolbars.ButtonTool("StartNewScribe");
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool68 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HoleProperties");
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("EnterRelativeCoordinates");
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool56 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromLastPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool57 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromSnapPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool58 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromLineIntersectionPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool59 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromLastPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool60 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromSnapPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool61 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FromLineIntersectionPoint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DimensionAll");
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UndimensionAll");
            Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool18 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureAligned", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool19 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureHorizontal", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureVertical", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Rotate", "Tools");
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool69 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCope");
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool70 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScribeTextProperties");
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool71 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ScribeGroupProperties");
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool72 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DeselectRelatedGroupHoles");
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamControl));
            this.mToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._View2DControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._View2DControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._View2DControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._View2DControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // mToolbarsManager
            // 
            this.mToolbarsManager.DesignerFlags = 1;
            this.mToolbarsManager.DockWithinContainer = this;
            toolbarOptionSet.AllowAllUp = false;
            this.mToolbarsManager.OptionSets.Add(toolbarOptionSet);
            this.mToolbarsManager.ShowFullMenusDelay = 500;
            this.mToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            resources.ApplyResources(popupMenuTool1.SharedPropsInternal, "popupMenuTool1.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool10.SharedProps, "stateButtonTool10.SharedProps");
            stateButtonTool10.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool11.SharedProps, "stateButtonTool11.SharedProps");
            stateButtonTool11.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool39.SharedProps, "buttonTool39.SharedProps");
            buttonTool39.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool12.SharedProps, "stateButtonTool12.SharedProps");
            stateButtonTool12.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool9.SharedProps, "stateButtonTool9.SharedProps");
            stateButtonTool9.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool15.SharedProps, "stateButtonTool15.SharedProps");
            stateButtonTool15.ForceApplyResources = "SharedProps";
            buttonTool43.InstanceProps.IsFirstInGroup = true;
            stateButtonTool14.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(stateButtonTool14.SharedProps, "stateButtonTool14.SharedProps");
            stateButtonTool14.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool13.SharedProps, "stateButtonTool13.SharedProps");
            stateButtonTool13.ForceApplyResources = "SharedProps";
            buttonTool34.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool34.SharedProps, "buttonTool34.SharedProps");
            buttonTool34.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool35.SharedProps, "buttonTool35.SharedProps");
            buttonTool35.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool36.SharedProps, "buttonTool36.SharedProps");
            buttonTool36.ForceApplyResources = "SharedProps";
            buttonTool30.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool30.SharedProps, "buttonTool30.SharedProps");
            buttonTool30.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool38.SharedProps, "buttonTool38.SharedProps");
            buttonTool38.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool25.SharedProps, "buttonTool25.SharedProps");
            buttonTool25.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool26.SharedProps, "buttonTool26.SharedProps");
            buttonTool26.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
            buttonTool10.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool14.SharedProps, "buttonTool14.SharedProps");
            buttonTool14.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool16.SharedProps, "buttonTool16.SharedProps");
            buttonTool16.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool29.SharedProps, "buttonTool29.SharedProps");
            buttonTool29.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
            buttonTool19.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
            buttonTool20.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool22.SharedProps, "buttonTool22.SharedProps");
            buttonTool22.ForceApplyResources = "SharedProps";
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool10,
            stateButtonTool11,
            buttonTool39,
            stateButtonTool12,
            stateButtonTool9,
            stateButtonTool15,
            buttonTool43,
            stateButtonTool14,
            stateButtonTool13,
            buttonTool46,
            buttonTool47,
            buttonTool34,
            buttonTool35,
            buttonTool36,
            buttonTool30,
            buttonTool38,
            buttonTool5,
            buttonTool25,
            buttonTool26,
            buttonTool2,
            popupMenuTool3,
            buttonTool45,
            buttonTool6,
            buttonTool8,
            buttonTool10,
            buttonTool14,
            buttonTool16,
            buttonTool29,
            buttonTool19,
            buttonTool20,
            buttonTool22,
            buttonTool50,
            buttonTool55,
            buttonTool40,
            buttonTool42,
            buttonTool49,
            buttonTool44,
            buttonTool51,
            popupMenuTool4,
            stateButtonTool8,
            stateButtonTool16,
            stateButtonTool17});
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance16.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteHole24;
            buttonTool1.SharedPropsInternal.AppearancesLarge.Appearance = appearance16;
            appearance17.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteHole16;
            buttonTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance17;
            resources.ApplyResources(buttonTool1.SharedPropsInternal, "buttonTool1.SharedPropsInternal");
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance18.Image = global::TALLENEX.Applications.Cam.Properties.Resources.HOLE_ORIGIN24;
            buttonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance18;
            appearance19.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Hole_origin16;
            buttonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance19;
            resources.ApplyResources(buttonTool3.SharedPropsInternal, "buttonTool3.SharedPropsInternal");
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance20.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ADD24;
            buttonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance20;
            appearance21.Image = global::TALLENEX.Applications.Cam.Properties.Resources.add16;
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance21;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance22.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint24;
            buttonTool7.SharedPropsInternal.AppearancesLarge.Appearance = appearance22;
            appearance23.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint16;
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance23;
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance24.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteMeasurement24;
            buttonTool9.SharedPropsInternal.AppearancesLarge.Appearance = appearance24;
            appearance25.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteMeasurement16;
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance25;
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
            buttonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance26.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ConvertTwoEndHole24;
            buttonTool11.SharedPropsInternal.AppearancesLarge.Appearance = appearance26;
            appearance27.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ConvertTwoEndHole16;
            buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance27;
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
            buttonTool11.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance28.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ConvertCentralHole24;
            buttonTool12.SharedPropsInternal.AppearancesLarge.Appearance = appearance28;
            appearance29.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ConvertCentralHole16;
            buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance29;
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            resources.ApplyResources(buttonTool12.SharedProps, "buttonTool12.SharedProps");
            buttonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            resources.ApplyResources(buttonTool13.SharedProps, "buttonTool13.SharedProps");
            buttonTool13.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance30.Image = global::TALLENEX.Applications.Cam.Properties.Resources.UpDown24;
            buttonTool17.SharedPropsInternal.AppearancesLarge.Appearance = appearance30;
            appearance31.Image = global::TALLENEX.Applications.Cam.Properties.Resources.UpDown16;
            buttonTool17.SharedPropsInternal.AppearancesSmall.Appearance = appearance31;
            resources.ApplyResources(buttonTool17.SharedPropsInternal, "buttonTool17.SharedPropsInternal");
            resources.ApplyResources(buttonTool17.SharedProps, "buttonTool17.SharedProps");
            buttonTool17.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance32.Image = global::TALLENEX.Applications.Cam.Properties.Resources.LeftRight24;
            buttonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance32;
            appearance33.Image = global::TALLENEX.Applications.Cam.Properties.Resources.LeftRight16;
            buttonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance33;
            resources.ApplyResources(buttonTool18.SharedPropsInternal, "buttonTool18.SharedPropsInternal");
            resources.ApplyResources(buttonTool18.SharedProps, "buttonTool18.SharedProps");
            buttonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance34.Image = global::TALLENEX.Applications.Cam.Properties.Resources.REFRESH24;
            buttonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance34;
            appearance35.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Refresh16;
            buttonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance35;
            resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
            resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
            buttonTool21.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance36.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DataCopy24;
            buttonTool23.SharedPropsInternal.AppearancesLarge.Appearance = appearance36;
            appearance37.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DataCopy16;
            buttonTool23.SharedPropsInternal.AppearancesSmall.Appearance = appearance37;
            resources.ApplyResources(buttonTool23.SharedPropsInternal, "buttonTool23.SharedPropsInternal");
            resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
            buttonTool23.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance38.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DataCopy24;
            buttonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance38;
            appearance39.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DataCopy16;
            buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance39;
            resources.ApplyResources(buttonTool24.SharedPropsInternal, "buttonTool24.SharedPropsInternal");
            resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
            buttonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance40.Image = global::TALLENEX.Applications.Cam.Properties.Resources.RELATIVE24;
            buttonTool27.SharedPropsInternal.AppearancesLarge.Appearance = appearance40;
            appearance41.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Relative16;
            buttonTool27.SharedPropsInternal.AppearancesSmall.Appearance = appearance41;
            resources.ApplyResources(buttonTool27.SharedPropsInternal, "buttonTool27.SharedPropsInternal");
            resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
            buttonTool27.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance42.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteScribe24;
            buttonTool28.SharedPropsInternal.AppearancesLarge.Appearance = appearance42;
            appearance43.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteScribe16;
            buttonTool28.SharedPropsInternal.AppearancesSmall.Appearance = appearance43;
            resources.ApplyResources(buttonTool28.SharedPropsInternal, "buttonTool28.SharedPropsInternal");
            resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
            buttonTool28.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance44.Image = global::TALLENEX.Applications.Cam.Properties.Resources.print24;
            buttonTool31.SharedPropsInternal.AppearancesLarge.Appearance = appearance44;
            appearance45.Image = global::TALLENEX.Applications.Cam.Properties.Resources.print16;
            buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance45;
            resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
            resources.ApplyResources(buttonTool31.SharedProps, "buttonTool31.SharedProps");
            buttonTool31.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance46.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerOk24;
            buttonTool32.SharedPropsInternal.AppearancesLarge.Appearance = appearance46;
            appearance47.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerOk16;
            buttonTool32.SharedPropsInternal.AppearancesSmall.Appearance = appearance47;
            resources.ApplyResources(buttonTool32.SharedPropsInternal, "buttonTool32.SharedPropsInternal");
            resources.ApplyResources(buttonTool32.SharedProps, "buttonTool32.SharedProps");
            buttonTool32.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance48.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerView24;
            buttonTool33.SharedPropsInternal.AppearancesLarge.Appearance = appearance48;
            appearance49.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerView16;
            buttonTool33.SharedPropsInternal.AppearancesSmall.Appearance = appearance49;
            resources.ApplyResources(buttonTool33.SharedPropsInternal, "buttonTool33.SharedPropsInternal");
            resources.ApplyResources(buttonTool33.SharedProps, "buttonTool33.SharedProps");
            buttonTool33.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance50.Image = global::TALLENEX.Applications.Cam.Properties.Resources.fit24;
            buttonTool37.SharedPropsInternal.AppearancesLarge.Appearance = appearance50;
            appearance51.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Fit16;
            buttonTool37.SharedPropsInternal.AppearancesSmall.Appearance = appearance51;
            resources.ApplyResources(buttonTool37.SharedPropsInternal, "buttonTool37.SharedPropsInternal");
            resources.ApplyResources(buttonTool37.SharedProps, "buttonTool37.SharedProps");
            buttonTool37.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool1.OptionSetKey = "Tools";
            appearance52.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance24;
            stateButtonTool1.SharedPropsInternal.AppearancesLarge.Appearance = appearance52;
            appearance53.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance16;
            stateButtonTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance53;
            resources.ApplyResources(stateButtonTool1.SharedPropsInternal, "stateButtonTool1.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
            stateButtonTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool2.OptionSetKey = "Tools";
            appearance54.Image = global::TALLENEX.Applications.Cam.Properties.Resources.zi24;
            stateButtonTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance54;
            appearance55.Image = global::TALLENEX.Applications.Cam.Properties.Resources.zi16;
            stateButtonTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance55;
            resources.ApplyResources(stateButtonTool2.SharedPropsInternal, "stateButtonTool2.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
            stateButtonTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool3.OptionSetKey = "Tools";
            appearance56.Image = global::TALLENEX.Applications.Cam.Properties.Resources.pan24;
            stateButtonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance56;
            appearance57.Image = global::TALLENEX.Applications.Cam.Properties.Resources.pan16;
            stateButtonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance57;
            resources.ApplyResources(stateButtonTool3.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool3.SharedProps, "stateButtonTool3.SharedProps");
            stateButtonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool4.OptionSetKey = "Tools";
            appearance58.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowIn24;
            stateButtonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance58;
            appearance59.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowInSmall;
            stateButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance59;
            resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool4.SharedProps, "stateButtonTool4.SharedProps");
            stateButtonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool5.OptionSetKey = "Tools";
            appearance60.Image = global::TALLENEX.Applications.Cam.Properties.Resources.singleselection24;
            stateButtonTool5.SharedPropsInternal.AppearancesLarge.Appearance = appearance60;
            appearance61.Image = global::TALLENEX.Applications.Cam.Properties.Resources.singleselection;
            stateButtonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance61;
            resources.ApplyResources(stateButtonTool5.SharedPropsInternal, "stateButtonTool5.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool5.SharedProps, "stateButtonTool5.SharedProps");
            stateButtonTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance62.Image = global::TALLENEX.Applications.Cam.Properties.Resources.HOLE_ORIGIN24;
            stateButtonTool6.SharedPropsInternal.AppearancesLarge.Appearance = appearance62;
            appearance63.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Hole_origin16;
            stateButtonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance63;
            resources.ApplyResources(stateButtonTool6.SharedPropsInternal, "stateButtonTool6.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool6.SharedProps, "stateButtonTool6.SharedProps");
            stateButtonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance64.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            stateButtonTool7.SharedPropsInternal.AppearancesLarge.Appearance = appearance64;
            appearance65.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut16;
            stateButtonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance65;
            resources.ApplyResources(stateButtonTool7.SharedPropsInternal, "stateButtonTool7.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool7.SharedProps, "stateButtonTool7.SharedProps");
            stateButtonTool7.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance66.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteScribePart24;
            buttonTool52.SharedPropsInternal.AppearancesLarge.Appearance = appearance66;
            appearance67.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteScribePart16;
            buttonTool52.SharedPropsInternal.AppearancesSmall.Appearance = appearance67;
            resources.ApplyResources(buttonTool52.SharedPropsInternal, "buttonTool40.SharedPropsInternal");
            resources.ApplyResources(buttonTool52.SharedProps, "buttonTool40.SharedProps");
            buttonTool52.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance68.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            popupMenuTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance68;
            appearance69.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut16;
            popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance69;
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool53,
            buttonTool54});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            appearance70.Image = resources.GetObject("appearance55.Image");
            buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance70;
            resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
            buttonTool15.ForceApplyResources = "SharedPropsInternal";
            appearance71.Image = resources.GetObject("appearance56.Image");
            buttonTool41.SharedPropsInternal.AppearancesSmall.Appearance = appearance71;
            resources.ApplyResources(buttonTool41.SharedPropsInternal, "buttonTool41.SharedPropsInternal");
            buttonTool41.ForceApplyResources = "SharedPropsInternal";
            appearance72.Image = resources.GetObject("appearance57.Image");
            buttonTool64.SharedPropsInternal.AppearancesSmall.Appearance = appearance72;
            resources.ApplyResources(buttonTool64.SharedPropsInternal, "buttonTool42.SharedPropsInternal");
            buttonTool64.ForceApplyResources = "SharedPropsInternal";
            appearance73.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            buttonTool65.SharedPropsInternal.AppearancesLarge.Appearance = appearance73;
            appearance74.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut16;
            buttonTool65.SharedPropsInternal.AppearancesSmall.Appearance = appearance74;
            resources.ApplyResources(buttonTool65.SharedPropsInternal, "buttonTool45.SharedPropsInternal");
            buttonTool65.ForceApplyResources = "SharedPropsInternal";
            appearance75.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint24;
            buttonTool48.SharedPropsInternal.AppearancesLarge.Appearance = appearance75;
            appearance76.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint16;
            buttonTool48.SharedPropsInternal.AppearancesSmall.Appearance = appearance76;
            resources.ApplyResources(buttonTool48.SharedPropsInternal, "buttonTool46.SharedPropsInternal");
            buttonTool48.ForceApplyResources = "SharedPropsInternal";
            appearance77.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint24;
            buttonTool66.SharedPropsInternal.AppearancesLarge.Appearance = appearance77;
            appearance78.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DeleteCutPoint16;
            buttonTool66.SharedPropsInternal.AppearancesSmall.Appearance = appearance78;
            resources.ApplyResources(buttonTool66.SharedPropsInternal, "buttonTool49.SharedPropsInternal");
            buttonTool66.ForceApplyResources = "SharedPropsInternal";
            appearance79.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Line24;
            buttonTool67.SharedPropsInternal.AppearancesLarge.Appearance = appearance79;
            appearance80.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Line16;
            buttonTool67.SharedPropsInternal.AppearancesSmall.Appearance = appearance80;
            resources.ApplyResources(buttonTool67.SharedPropsInternal, "buttonTool51.SharedPropsInternal");
            buttonTool67.ForceApplyResources = "SharedPropsInternal";
            appearance81.Image = global::TALLENEX.Applications.Cam.Properties.Resources.HOLE_ORIGIN24;
            buttonTool68.SharedPropsInternal.AppearancesLarge.Appearance = appearance81;
            appearance82.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Hole_origin16;
            buttonTool68.SharedPropsInternal.AppearancesSmall.Appearance = appearance82;
            resources.ApplyResources(buttonTool68.SharedPropsInternal, "buttonTool57.SharedPropsInternal");
            buttonTool68.ForceApplyResources = "SharedPropsInternal";
            appearance83.Image = global::TALLENEX.Applications.Cam.Properties.Resources.RELATIVE24;
            popupMenuTool5.SharedPropsInternal.AppearancesLarge.Appearance = appearance83;
            appearance84.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Relative16;
            popupMenuTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance84;
            resources.ApplyResources(popupMenuTool5.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool56,
            buttonTool57,
            buttonTool58});
            popupMenuTool5.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool59.SharedPropsInternal, "buttonTool59.SharedPropsInternal");
            buttonTool59.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool60.SharedPropsInternal, "buttonTool60.SharedPropsInternal");
            buttonTool60.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool61.SharedPropsInternal, "buttonTool61.SharedPropsInternal");
            buttonTool61.ForceApplyResources = "SharedPropsInternal";
            appearance85.Image = resources.GetObject("appearance70.Image");
            buttonTool62.SharedPropsInternal.AppearancesSmall.Appearance = appearance85;
            resources.ApplyResources(buttonTool62.SharedPropsInternal, "buttonTool53.SharedPropsInternal");
            buttonTool62.ForceApplyResources = "SharedPropsInternal";
            appearance86.Image = resources.GetObject("appearance71.Image");
            buttonTool63.SharedPropsInternal.AppearancesSmall.Appearance = appearance86;
            resources.ApplyResources(buttonTool63.SharedPropsInternal, "buttonTool54.SharedPropsInternal");
            buttonTool63.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(stateButtonTool18.SharedPropsInternal, "stateButtonTool8.SharedPropsInternal");
            stateButtonTool18.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(stateButtonTool19.SharedPropsInternal, "stateButtonTool16.SharedPropsInternal");
            stateButtonTool19.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(stateButtonTool20.SharedPropsInternal, "stateButtonTool17.SharedPropsInternal");
            stateButtonTool20.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool21.OptionSetKey = "Tools";
            appearance87.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Rotateview24;
            stateButtonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance87;
            appearance88.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Rotateview16;
            stateButtonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance88;
            resources.ApplyResources(stateButtonTool21.SharedPropsInternal, "stateButtonTool21.SharedPropsInternal");
            stateButtonTool21.ForceApplyResources = "SharedPropsInternal";
            appearance89.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            buttonTool69.SharedPropsInternal.AppearancesSmall.Appearance = appearance89;
            resources.ApplyResources(buttonTool69.SharedPropsInternal, "buttonTool66.SharedPropsInternal");
            buttonTool69.ForceApplyResources = "SharedPropsInternal";
            appearance90.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance24;
            buttonTool70.SharedPropsInternal.AppearancesLarge.Appearance = appearance90;
            appearance91.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance16;
            buttonTool70.SharedPropsInternal.AppearancesSmall.Appearance = appearance91;
            resources.ApplyResources(buttonTool70.SharedPropsInternal, "buttonTool67.SharedPropsInternal");
            buttonTool70.ForceApplyResources = "SharedPropsInternal";
            appearance92.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowInSmall;
            buttonTool71.SharedPropsInternal.AppearancesLarge.Appearance = appearance92;
            appearance93.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowInSmall;
            buttonTool71.SharedPropsInternal.AppearancesSmall.Appearance = appearance93;
            resources.ApplyResources(buttonTool71.SharedPropsInternal, "buttonTool69.SharedPropsInternal");
            buttonTool71.ForceApplyResources = "SharedPropsInternal";
            appearance94.Image = global::TALLENEX.Applications.Cam.Properties.Resources.REMOVE24;
            buttonTool72.SharedPropsInternal.AppearancesLarge.Appearance = appearance94;
            appearance95.Image = global::TALLENEX.Applications.Cam.Properties.Resources.remove16;
            buttonTool72.SharedPropsInternal.AppearancesSmall.Appearance = appearance95;
            resources.ApplyResources(buttonTool72.SharedPropsInternal, "buttonTool71.SharedPropsInternal");
            buttonTool72.ForceApplyResources = "SharedPropsInternal";
            this.mToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool1,
            buttonTool3,
            buttonTool4,
            buttonTool7,
            buttonTool9,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool17,
            buttonTool18,
            buttonTool21,
            buttonTool23,
            buttonTool24,
            buttonTool27,
            buttonTool28,
            buttonTool31,
            buttonTool32,
            buttonTool33,
            buttonTool37,
            stateButtonTool1,
            stateButtonTool2,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool5,
            stateButtonTool6,
            stateButtonTool7,
            buttonTool52,
            popupMenuTool2,
            buttonTool15,
            buttonTool41,
            buttonTool64,
            buttonTool65,
            buttonTool48,
            buttonTool66,
            buttonTool67,
            buttonTool68,
            popupMenuTool5,
            buttonTool59,
            buttonTool60,
            buttonTool61,
            buttonTool62,
            buttonTool63,
            stateButtonTool18,
            stateButtonTool19,
            stateButtonTool20,
            stateButtonTool21,
            buttonTool69,
            buttonTool70,
            buttonTool71,
            buttonTool72});
            this.mToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _View2DControl_Toolbars_Dock_Area_Left
            // 
            this._View2DControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._View2DControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._View2DControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._View2DControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._View2DControl_Toolbars_Dock_Area_Left, "_View2DControl_Toolbars_Dock_Area_Left");
            this._View2DControl_Toolbars_Dock_Area_Left.Name = "_View2DControl_Toolbars_Dock_Area_Left";
            this._View2DControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.mToolbarsManager;
            // 
            // _View2DControl_Toolbars_Dock_Area_Right
            // 
            this._View2DControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._View2DControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._View2DControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._View2DControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._View2DControl_Toolbars_Dock_Area_Right, "_View2DControl_Toolbars_Dock_Area_Right");
            this._View2DControl_Toolbars_Dock_Area_Right.Name = "_View2DControl_Toolbars_Dock_Area_Right";
            this._View2DControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.mToolbarsManager;
            // 
            // _View2DControl_Toolbars_Dock_Area_Top
            // 
            this._View2DControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._View2DControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._View2DControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._View2DControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._View2DControl_Toolbars_Dock_Area_Top, "_View2DControl_Toolbars_Dock_Area_Top");
            this._View2DControl_Toolbars_Dock_Area_Top.Name = "_View2DControl_Toolbars_Dock_Area_Top";
            this._View2DControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.mToolbarsManager;
            // 
            // _View2DControl_Toolbars_Dock_Area_Bottom
            // 
            this._View2DControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._View2DControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._View2DControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._View2DControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._View2DControl_Toolbars_Dock_Area_Bottom, "_View2DControl_Toolbars_Dock_Area_Bottom");
            this._View2DControl_Toolbars_Dock_Area_Bottom.Name = "_View2DControl_Toolbars_Dock_Area_Bottom";
            this._View2DControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.mToolbarsManager;
            // 
            // CamControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.mToolbarsManager.SetContextMenuUltra(this, "ContextMenu");
            this.Controls.Add(this._View2DControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._View2DControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._View2DControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._View2DControl_Toolbars_Dock_Area_Top);
            this.Name = "CamControl";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.CamControl_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.CamControl_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.CamControl_DragOver);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CamControl_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager mToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Bottom;
    }
}
