namespace TALLENEX.Applications.Cam.Forms
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using TALLENEX.Applications.Cam.Controls;

    partial class CamForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CamContainerControl mCamContainerControl;
        private Infragistics.Win.UltraWinEditors.UltraTrackBar mDesiredLengthTrackBar;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            OptionSet optionSet1 = new OptionSet("UserTools");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamForm));
            ButtonTool optionsFooterTool = new ButtonTool("Options");
            ButtonTool buttonTool28 = new ButtonTool("NewFile");
            ButtonTool buttonTool1 = new ButtonTool("LoadFile");
            ButtonTool buttonTool5 = new ButtonTool("SaveFile");
            ButtonTool saveFileAsMenuTool = new ButtonTool("SaveFileAs");
            ButtonTool buttonTool9 = new ButtonTool("Print");
            ButtonTool buttonTool11 = new ButtonTool("QuickPrint");
            ButtonTool buttonTool10 = new ButtonTool("PrintPreview");
            RibbonTab ribbonTab4 = new RibbonTab("ViewTools");
            RibbonGroup ribbonGroup11 = new RibbonGroup("ViewTools");
            StateButtonTool stateButtonTool1 = new StateButtonTool("Pan", "UserTools");
            StateButtonTool stateButtonTool2 = new StateButtonTool("Zoom", "UserTools");
            StateButtonTool rotateGroupTool = new StateButtonTool("Rotate", "UserTools");
            ButtonTool buttonTool7 = new ButtonTool("FitView");
            StateButtonTool stateButtonTool11 = new StateButtonTool("WindowZoom", "UserTools");
            RibbonGroup ribbonGroup12 = new RibbonGroup("Selection");
            StateButtonTool stateButtonTool15 = new StateButtonTool("Select", "UserTools");
            StateButtonTool stateButtonTool16 = new StateButtonTool("CrossSelect", "UserTools");
            StateButtonTool stateButtonTool17 = new StateButtonTool("WindowSelect", "UserTools");
            RibbonGroup ribbonGroup13 = new RibbonGroup("Tools");
            StateButtonTool stateButtonTool5 = new StateButtonTool("MoveTool", "UserTools");
            StateButtonTool stateButtonTool21 = new StateButtonTool("MoveRelative", "UserTools");
            StateButtonTool stateButtonTool7 = new StateButtonTool("MeasureTool", "UserTools");
            StateButtonTool stateButtonTool25 = new StateButtonTool("ChopExtend", "UserTools");
            StateButtonTool stateButtonTool31 = new StateButtonTool("ScribeLine", "UserTools");
            PopupGalleryTool popupGalleryTool1 = new PopupGalleryTool("ScribeShape");
            StateButtonTool addHoleGroupTool = new StateButtonTool("AddHole", "UserTools");
            StateButtonTool copeEditGroupTool = new StateButtonTool("CopeEdit", "UserTools");
            RibbonGroup ribbonGroup14 = new RibbonGroup("Snaps");
            StateButtonTool stateButtonTool53 = new StateButtonTool("SnapVertex", "");
            StateButtonTool stateButtonTool48 = new StateButtonTool("SnapEdge", "");
            StateButtonTool stateButtonTool51 = new StateButtonTool("SnapMidPoint", "");
            StateButtonTool stateButtonTool49 = new StateButtonTool("SnapEdgeIntersection", "");
            StateButtonTool stateButtonTool50 = new StateButtonTool("SnapEdgePerpendicular", "");
            StateButtonTool stateButtonTool52 = new StateButtonTool("SnapReference", "");
            StateButtonTool snapEndGroupTool = new StateButtonTool("SnapEnd", "");
            StateButtonTool snapHoleGroupTool = new StateButtonTool("SnapHole", "");
            RibbonTab ribbonTab5 = new RibbonTab("Display");
            RibbonGroup ribbonGroup15 = new RibbonGroup("DrawingOptions");
            PopupControlContainerTool popupControlContainerTool3 = new PopupControlContainerTool("DesiredLengthContainer");
            StateButtonTool stateButtonTool27 = new StateButtonTool("DisplayLimits", "");
            StateButtonTool stateButtonTool28 = new StateButtonTool("DisplaySectionLines", "");
            StateButtonTool stateButtonTool13 = new StateButtonTool("DisplayAllFaces", "");
            StateButtonTool stateButtonTool23 = new StateButtonTool("FirstAngleProjection", "");
            TextBoxTool textBoxTool1 = new TextBoxTool("EdgeLimit");
            RibbonGroup ribbonGroup16 = new RibbonGroup("Units");
            StateButtonTool stateButtonTool29 = new StateButtonTool("Imperial", "");
            ComboBoxTool comboBoxTool5 = new ComboBoxTool("Denominator");
            RibbonGroup ribbonGroup17 = new RibbonGroup("Dimensions");
            StateButtonTool baselineGroupTool = new StateButtonTool("Baseline", "");
            RibbonTab ribbonTab6 = new RibbonTab("Advanced");
            RibbonGroup ribbonGroup18 = new RibbonGroup("BatchProcessing");
            ButtonTool buttonTool20 = new ButtonTool("BatchProcess");
            RibbonGroup ribbonGroup19 = new RibbonGroup("Transforms");
            ButtonTool buttonTool22 = new ButtonTool("RotateAboutMemberAxis");
            ButtonTool buttonTool23 = new ButtonTool("RotateInFlangePlane");
            ButtonTool buttonTool27 = new ButtonTool("RotateInWebPlane");
            ButtonTool mirrorHorizontalGroupTool = new ButtonTool("MirrorHorizontal");
            RibbonGroup ribbonGroup20 = new RibbonGroup("About");
            ButtonTool versionGroupTool = new ButtonTool("Version");
            ButtonTool printQuickAccessTool = new ButtonTool("Print");
            ButtonTool quickPrintQuickAccessTool = new ButtonTool("QuickPrint");
            ButtonTool printPreviewQuickAccessTool = new ButtonTool("PrintPreview");
            ButtonTool buttonTool16 = new ButtonTool("Undo");
            ButtonTool buttonTool17 = new ButtonTool("Redo");
            ButtonTool buttonTool3 = new ButtonTool("Print");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool4 = new ButtonTool("QuickPrint");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool6 = new ButtonTool("PrintPreview");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            PopupControlContainerTool popupControlContainerTool2 = new PopupControlContainerTool("DesiredLengthContainer");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool8 = new ButtonTool("FitView");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool3 = new StateButtonTool("Pan", "UserTools");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool4 = new StateButtonTool("Zoom", "UserTools");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool8 = new StateButtonTool("CrossSelect", "UserTools");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool9 = new StateButtonTool("WindowSelect", "UserTools");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool10 = new StateButtonTool("Select", "UserTools");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool12 = new StateButtonTool("WindowZoom", "UserTools");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool14 = new StateButtonTool("Imperial", "");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            ComboBoxTool comboBoxTool2 = new ComboBoxTool("Denominator");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            ValueList valueList1 = new ValueList(0);
            StateButtonTool stateButtonTool6 = new StateButtonTool("MoveTool", "UserTools");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool18 = new StateButtonTool("MeasureTool", "UserTools");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool20 = new StateButtonTool("DisplayLimits", "");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            TextBoxTool textBoxTool2 = new TextBoxTool("Length");
            TextBoxTool textBoxTool5 = new TextBoxTool("EdgeLimit");
            StateButtonTool stateButtonTool22 = new StateButtonTool("MoveRelative", "UserTools");
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool24 = new StateButtonTool("DisplaySectionLines", "");
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool2 = new ButtonTool("BatchProcess");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool15 = new ButtonTool("SaveFile");
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool26 = new StateButtonTool("ChopExtend", "UserTools");
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool18 = new ButtonTool("Undo");
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool19 = new ButtonTool("Redo");
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool21 = new ButtonTool("LoadFile");
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool19 = new StateButtonTool("DisplayAllFaces", "");
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool30 = new StateButtonTool("FirstAngleProjection", "");
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool24 = new ButtonTool("RotateAboutMemberAxis");
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool25 = new ButtonTool("RotateInFlangePlane");
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool26 = new ButtonTool("RotateInWebPlane");
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool29 = new ButtonTool("NewFile");
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool32 = new StateButtonTool("ScribeLine", "UserTools");
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool40 = new StateButtonTool("SnapVertex", "");
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool41 = new StateButtonTool("SnapEdgeIntersection", "");
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool42 = new StateButtonTool("SnapEdgePerpendicular", "");
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool43 = new StateButtonTool("SnapEdge", "");
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool44 = new StateButtonTool("SnapMidPoint", "");
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool45 = new StateButtonTool("SnapAlongAxes", "");
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool46 = new StateButtonTool("SnapReference", "");
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            PopupGalleryTool popupGalleryTool2 = new PopupGalleryTool("ScribeShape");
            GalleryToolItem galleryToolItem7 = new GalleryToolItem("Rectangle");
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            GalleryToolItem galleryToolItem8 = new GalleryToolItem("SingleCorner");
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            GalleryToolItem galleryToolItem9 = new GalleryToolItem("DiagonalCorners");
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            GalleryToolItem galleryToolItem10 = new GalleryToolItem("FourCorners");
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            PopupGalleryTool popupGalleryTool4 = new PopupGalleryTool("AddCut");
            GalleryToolItem galleryToolItem11 = new GalleryToolItem("Mitre");
            GalleryToolItem galleryToolItem12 = new GalleryToolItem("Notch");
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool34 = new StateButtonTool("SnapEnd", "");
            Infragistics.Win.Appearance appearance184 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool36 = new StateButtonTool("AddHole", "UserTools");
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool38 = new StateButtonTool("SnapHole", "");
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool31 = new ButtonTool("SaveFileAs");
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool32 = new ButtonTool("Version");
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool47 = new StateButtonTool("Rotate", "UserTools");
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool54 = new StateButtonTool("CopeEdit", "UserTools");
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool35 = new ButtonTool("Options");
            StateButtonTool stateButtonTool57 = new StateButtonTool("Baseline", "");
            Infragistics.Win.Appearance appearance197 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool37 = new ButtonTool("MirrorHorizontal");
            Infragistics.Win.Appearance appearance198 = new Infragistics.Win.Appearance();
            this.mCamContainerControl = new CamContainerControl();
            this.mDesiredLengthTrackBar = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDesiredLengthTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // mToolbarsManager
            // 
            this.mToolbarsManager.AlwaysShowMenusExpanded = DefaultableBoolean.False;
            this.mToolbarsManager.MenuSettings.ForceSerialization = true;
            this.mToolbarsManager.OptionSets.Add(optionSet1);
            this.mToolbarsManager.Ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools.AddRange(new ToolBase[] {
            optionsFooterTool});
            resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
            buttonTool28.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
            buttonTool9.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
            buttonTool11.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
            buttonTool10.ForceApplyResources = "SharedProps";
            this.mToolbarsManager.Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.AddRange(new ToolBase[] {
            buttonTool28,
            buttonTool1,
            buttonTool5,
            saveFileAsMenuTool,
            buttonTool9,
            buttonTool11,
            buttonTool10});
            this.mToolbarsManager.Ribbon.ApplicationMenuButtonImage = Properties.Resources.CAM24;
            resources.ApplyResources(ribbonTab4, "ribbonTab4");
            resources.ApplyResources(ribbonGroup11, "ribbonGroup11");
            ribbonGroup11.LayoutAlignment = RibbonGroupLayoutAlignment.Center;
            resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
            stateButtonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
            stateButtonTool2.ForceApplyResources = "SharedProps";
            buttonTool7.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool11.SharedProps, "stateButtonTool11.SharedProps");
            stateButtonTool11.ForceApplyResources = "SharedProps";
            ribbonGroup11.Tools.AddRange(new ToolBase[] {
            stateButtonTool1,
            stateButtonTool2,
            rotateGroupTool,
            buttonTool7,
            stateButtonTool11});
            resources.ApplyResources(ribbonGroup12, "ribbonGroup12");
            ribbonGroup12.LayoutAlignment = RibbonGroupLayoutAlignment.Center;
            resources.ApplyResources(stateButtonTool15.SharedProps, "stateButtonTool15.SharedProps");
            stateButtonTool15.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool16.SharedProps, "stateButtonTool16.SharedProps");
            stateButtonTool16.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool17.SharedProps, "stateButtonTool17.SharedProps");
            stateButtonTool17.ForceApplyResources = "SharedProps";
            ribbonGroup12.Tools.AddRange(new ToolBase[] {
            stateButtonTool15,
            stateButtonTool16,
            stateButtonTool17});
            resources.ApplyResources(ribbonGroup13, "ribbonGroup13");
            ribbonGroup13.LayoutAlignment = RibbonGroupLayoutAlignment.Near;
            resources.ApplyResources(stateButtonTool5.SharedProps, "stateButtonTool5.SharedProps");
            stateButtonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool21.SharedProps, "stateButtonTool21.SharedProps");
            stateButtonTool21.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool7.SharedProps, "stateButtonTool7.SharedProps");
            stateButtonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool25.SharedProps, "stateButtonTool25.SharedProps");
            stateButtonTool25.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool31.SharedProps, "stateButtonTool31.SharedProps");
            stateButtonTool31.ForceApplyResources = "SharedProps";
            resources.ApplyResources(popupGalleryTool1.SharedProps, "popupGalleryTool1.SharedProps");
            popupGalleryTool1.ForceApplyResources = "SharedProps";
            ribbonGroup13.Tools.AddRange(new ToolBase[] {
            stateButtonTool5,
            stateButtonTool21,
            stateButtonTool7,
            stateButtonTool25,
            stateButtonTool31,
            popupGalleryTool1,
            addHoleGroupTool,
            copeEditGroupTool});
            resources.ApplyResources(ribbonGroup14, "ribbonGroup14");
            stateButtonTool53.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool53.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool53.SharedProps, "stateButtonTool53.SharedProps");
            stateButtonTool53.ForceApplyResources = "SharedProps";
            stateButtonTool48.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool48.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool48.SharedProps, "stateButtonTool48.SharedProps");
            stateButtonTool48.ForceApplyResources = "SharedProps";
            stateButtonTool51.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool51.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool51.SharedProps, "stateButtonTool51.SharedProps");
            stateButtonTool51.ForceApplyResources = "SharedProps";
            stateButtonTool49.InstanceProps.ButtonGroup = "Snap1";
            resources.ApplyResources(stateButtonTool49.SharedProps, "stateButtonTool49.SharedProps");
            stateButtonTool49.ForceApplyResources = "SharedProps";
            stateButtonTool50.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool50.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool50.SharedProps, "stateButtonTool50.SharedProps");
            stateButtonTool50.ForceApplyResources = "SharedProps";
            stateButtonTool52.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool52.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool52.SharedProps, "stateButtonTool52.SharedProps");
            stateButtonTool52.ForceApplyResources = "SharedProps";
            snapEndGroupTool.InstanceProps.ButtonGroup = "Snap1";
            snapEndGroupTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            snapHoleGroupTool.InstanceProps.ButtonGroup = "Snap1";
            snapHoleGroupTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            ribbonGroup14.Tools.AddRange(new ToolBase[] {
            stateButtonTool53,
            stateButtonTool48,
            stateButtonTool51,
            stateButtonTool49,
            stateButtonTool50,
            stateButtonTool52,
            snapEndGroupTool,
            snapHoleGroupTool});
            ribbonTab4.Groups.AddRange(new RibbonGroup[] {
            ribbonGroup11,
            ribbonGroup12,
            ribbonGroup13,
            ribbonGroup14});
            resources.ApplyResources(ribbonTab5, "ribbonTab5");
            resources.ApplyResources(ribbonGroup15, "ribbonGroup15");
            popupControlContainerTool3.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(popupControlContainerTool3.SharedProps, "popupControlContainerTool3.SharedProps");
            popupControlContainerTool3.ForceApplyResources = "SharedProps";
            stateButtonTool27.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool27.SharedProps, "stateButtonTool27.SharedProps");
            stateButtonTool27.ForceApplyResources = "SharedProps";
            stateButtonTool28.Checked = true;
            stateButtonTool28.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool28.SharedProps, "stateButtonTool28.SharedProps");
            stateButtonTool28.ForceApplyResources = "SharedProps";
            stateButtonTool13.Checked = true;
            stateButtonTool13.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool13.SharedProps, "stateButtonTool13.SharedProps");
            stateButtonTool13.ForceApplyResources = "SharedProps";
            stateButtonTool23.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool23.SharedProps, "stateButtonTool23.SharedProps");
            stateButtonTool23.ForceApplyResources = "SharedProps";
            resources.ApplyResources(textBoxTool1.SharedProps, "textBoxTool1.SharedProps");
            textBoxTool1.ForceApplyResources = "SharedProps";
            ribbonGroup15.Tools.AddRange(new ToolBase[] {
            popupControlContainerTool3,
            stateButtonTool27,
            stateButtonTool28,
            stateButtonTool13,
            stateButtonTool23,
            textBoxTool1});
            resources.ApplyResources(ribbonGroup16, "ribbonGroup16");
            stateButtonTool29.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool29.SharedProps, "stateButtonTool29.SharedProps");
            stateButtonTool29.ForceApplyResources = "SharedProps";
            resources.ApplyResources(comboBoxTool5.SharedProps, "comboBoxTool5.SharedProps");
            comboBoxTool5.ForceApplyResources = "SharedProps";
            ribbonGroup16.Tools.AddRange(new ToolBase[] {
            stateButtonTool29,
            comboBoxTool5});
            resources.ApplyResources(ribbonGroup17, "ribbonGroup17");
            baselineGroupTool.Checked = true;
            baselineGroupTool.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Large;
            baselineGroupTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            ribbonGroup17.Tools.AddRange(new ToolBase[] {
            baselineGroupTool});
            ribbonTab5.Groups.AddRange(new RibbonGroup[] {
            ribbonGroup15,
            ribbonGroup16,
            ribbonGroup17});
            resources.ApplyResources(ribbonTab6, "ribbonTab6");
            resources.ApplyResources(ribbonGroup18, "ribbonGroup18");
            buttonTool20.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
            buttonTool20.ForceApplyResources = "SharedProps";
            ribbonGroup18.Tools.AddRange(new ToolBase[] {
            buttonTool20});
            resources.ApplyResources(ribbonGroup19, "ribbonGroup19");
            buttonTool22.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(buttonTool22.SharedProps, "buttonTool22.SharedProps");
            buttonTool22.ForceApplyResources = "SharedProps";
            buttonTool23.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
            buttonTool23.ForceApplyResources = "SharedProps";
            buttonTool27.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
            buttonTool27.ForceApplyResources = "SharedProps";
            mirrorHorizontalGroupTool.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Large;
            mirrorHorizontalGroupTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            ribbonGroup19.Tools.AddRange(new ToolBase[] {
            buttonTool22,
            buttonTool23,
            buttonTool27,
            mirrorHorizontalGroupTool});
            resources.ApplyResources(ribbonGroup20, "ribbonGroup20");
            versionGroupTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            ribbonGroup20.Tools.AddRange(new ToolBase[] {
            versionGroupTool});
            ribbonTab6.Groups.AddRange(new RibbonGroup[] {
            ribbonGroup18,
            ribbonGroup19,
            ribbonGroup20});
            this.mToolbarsManager.Ribbon.NonInheritedRibbonTabs.AddRange(new RibbonTab[] {
            ribbonTab4,
            ribbonTab5,
            ribbonTab6});
            printQuickAccessTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            quickPrintQuickAccessTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            printPreviewQuickAccessTool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            resources.ApplyResources(buttonTool16.SharedProps, "buttonTool16.SharedProps");
            buttonTool16.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool17.SharedProps, "buttonTool17.SharedProps");
            buttonTool17.ForceApplyResources = "SharedProps";
            this.mToolbarsManager.Ribbon.QuickAccessToolbar.NonInheritedTools.AddRange(new ToolBase[] {
            printQuickAccessTool,
            quickPrintQuickAccessTool,
            printPreviewQuickAccessTool,
            buttonTool16,
            buttonTool17});
            this.mToolbarsManager.Ribbon.Visible = true;
            this.mToolbarsManager.ToolbarSettings.ForceSerialization = true;
            appearance1.Image = Properties.Resources.print24;
            buttonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance1;
            appearance2.Image = Properties.Resources.print16;
            buttonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            resources.ApplyResources(buttonTool3.SharedPropsInternal, "buttonTool3.SharedPropsInternal");
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance3.Image = Properties.Resources.printerOk24;
            buttonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance3;
            appearance4.Image = Properties.Resources.printerOk16;
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance5.Image = Properties.Resources.printerView24;
            buttonTool6.SharedPropsInternal.AppearancesLarge.Appearance = appearance5;
            appearance6.Image = Properties.Resources.printerView16;
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupControlContainerTool2.ControlName = "mDesiredLengthTrackBar";
            popupControlContainerTool2.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            appearance7.Image = Properties.Resources.Dextend24;
            popupControlContainerTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance7;
            appearance8.Image = Properties.Resources.Dextend16;
            popupControlContainerTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            resources.ApplyResources(popupControlContainerTool2.SharedPropsInternal, "popupControlContainerTool2.SharedPropsInternal");
            resources.ApplyResources(popupControlContainerTool2.SharedProps, "popupControlContainerTool2.SharedProps");
            popupControlContainerTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance9.Image = Properties.Resources.fit24;
            buttonTool8.SharedPropsInternal.AppearancesLarge.Appearance = appearance9;
            appearance10.Image = Properties.Resources.Fit16;
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool3.OptionSetKey = "UserTools";
            appearance11.Image = Properties.Resources.pan24;
            stateButtonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance11;
            appearance12.Image = Properties.Resources.pan16;
            stateButtonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(stateButtonTool3.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool3.SharedProps, "stateButtonTool3.SharedProps");
            stateButtonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool4.OptionSetKey = "UserTools";
            appearance13.Image = Properties.Resources.zi24;
            stateButtonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance13;
            appearance14.Image = Properties.Resources.zi16;
            stateButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool4.SharedProps, "stateButtonTool4.SharedProps");
            stateButtonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool8.OptionSetKey = "UserTools";
            appearance15.Image = Properties.Resources.cross24;
            stateButtonTool8.SharedPropsInternal.AppearancesLarge.Appearance = appearance15;
            appearance16.Image = Properties.Resources.cross16;
            stateButtonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            resources.ApplyResources(stateButtonTool8.SharedPropsInternal, "stateButtonTool8.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool8.SharedProps, "stateButtonTool8.SharedProps");
            stateButtonTool8.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool9.OptionSetKey = "UserTools";
            appearance17.Image = Properties.Resources.windowselection24;
            stateButtonTool9.SharedPropsInternal.AppearancesLarge.Appearance = appearance17;
            appearance18.Image = Properties.Resources.window16;
            stateButtonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
            resources.ApplyResources(stateButtonTool9.SharedPropsInternal, "stateButtonTool9.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool9.SharedProps, "stateButtonTool9.SharedProps");
            stateButtonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool10.OptionSetKey = "UserTools";
            appearance19.Image = Properties.Resources.singleselection24;
            stateButtonTool10.SharedPropsInternal.AppearancesLarge.Appearance = appearance19;
            appearance20.Image = Properties.Resources.singleselection;
            stateButtonTool10.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
            resources.ApplyResources(stateButtonTool10.SharedPropsInternal, "stateButtonTool10.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool10.SharedProps, "stateButtonTool10.SharedProps");
            stateButtonTool10.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool12.OptionSetKey = "UserTools";
            appearance21.Image = Properties.Resources.windowIn24;
            stateButtonTool12.SharedPropsInternal.AppearancesLarge.Appearance = appearance21;
            appearance22.Image = Properties.Resources.windowInSmall;
            stateButtonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
            resources.ApplyResources(stateButtonTool12.SharedPropsInternal, "stateButtonTool12.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool12.SharedProps, "stateButtonTool12.SharedProps");
            stateButtonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance23.Image = Properties.Resources.TAPEMEASURE124;
            stateButtonTool14.SharedPropsInternal.AppearancesLarge.Appearance = appearance23;
            appearance24.Image = Properties.Resources.TAPEMEASURE116;
            stateButtonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance24;
            resources.ApplyResources(stateButtonTool14.SharedPropsInternal, "stateButtonTool14.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool14.SharedProps, "stateButtonTool14.SharedProps");
            stateButtonTool14.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance25.Image = Properties.Resources.DENOMINATOR24;
            comboBoxTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance25;
            appearance26.Image = Properties.Resources.DENOMINATOR16;
            comboBoxTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance26;
            resources.ApplyResources(comboBoxTool2.SharedPropsInternal, "comboBoxTool2.SharedPropsInternal");
            comboBoxTool2.ValueList = valueList1;
            resources.ApplyResources(comboBoxTool2.SharedProps, "comboBoxTool2.SharedProps");
            comboBoxTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool6.OptionSetKey = "UserTools";
            appearance27.Image = Properties.Resources.Move24;
            stateButtonTool6.SharedPropsInternal.AppearancesLarge.Appearance = appearance27;
            appearance28.Image = Properties.Resources.move16;
            stateButtonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance28;
            resources.ApplyResources(stateButtonTool6.SharedPropsInternal, "stateButtonTool6.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool6.SharedProps, "stateButtonTool6.SharedProps");
            stateButtonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool18.OptionSetKey = "UserTools";
            appearance29.Image = Properties.Resources.Distance24;
            stateButtonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance29;
            appearance30.Image = Properties.Resources.Distance16;
            stateButtonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
            resources.ApplyResources(stateButtonTool18.SharedPropsInternal, "stateButtonTool18.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool18.SharedProps, "stateButtonTool18.SharedProps");
            stateButtonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance31.Image = Properties.Resources.Clash24;
            stateButtonTool20.SharedPropsInternal.AppearancesLarge.Appearance = appearance31;
            appearance32.Image = Properties.Resources.CLASH16;
            stateButtonTool20.SharedPropsInternal.AppearancesSmall.Appearance = appearance32;
            resources.ApplyResources(stateButtonTool20.SharedPropsInternal, "stateButtonTool20.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool20.SharedProps, "stateButtonTool20.SharedProps");
            stateButtonTool20.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(textBoxTool2.SharedPropsInternal, "textBoxTool2.SharedPropsInternal");
            resources.ApplyResources(textBoxTool2.SharedProps, "textBoxTool2.SharedProps");
            textBoxTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(textBoxTool5.SharedPropsInternal, "textBoxTool5.SharedPropsInternal");
            resources.ApplyResources(textBoxTool5.SharedProps, "textBoxTool5.SharedProps");
            textBoxTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool22.OptionSetKey = "UserTools";
            appearance33.Image = Properties.Resources.RELATIVE24;
            stateButtonTool22.SharedPropsInternal.AppearancesLarge.Appearance = appearance33;
            appearance34.Image = Properties.Resources.Relative16;
            stateButtonTool22.SharedPropsInternal.AppearancesSmall.Appearance = appearance34;
            resources.ApplyResources(stateButtonTool22.SharedPropsInternal, "stateButtonTool22.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool22.SharedProps, "stateButtonTool22.SharedProps");
            stateButtonTool22.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool24.Checked = true;
            appearance35.Image = Properties.Resources.SectionLines24;
            stateButtonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance35;
            appearance36.Image = Properties.Resources.SectionLines16;
            stateButtonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance36;
            resources.ApplyResources(stateButtonTool24.SharedPropsInternal, "stateButtonTool24.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool24.SharedProps, "stateButtonTool24.SharedProps");
            stateButtonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance37.Image = Properties.Resources.index24;
            buttonTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance37;
            appearance38.Image = Properties.Resources.index16;
            buttonTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance38;
            resources.ApplyResources(buttonTool2.SharedPropsInternal, "buttonTool2.SharedPropsInternal");
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance39.Image = Properties.Resources.disk24;
            buttonTool15.SharedPropsInternal.AppearancesLarge.Appearance = appearance39;
            appearance40.Image = Properties.Resources.DISK16;
            buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance40;
            resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
            resources.ApplyResources(buttonTool15.SharedProps, "buttonTool15.SharedProps");
            buttonTool15.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool26.OptionSetKey = "UserTools";
            appearance41.Image = Properties.Resources.Extend24;
            stateButtonTool26.SharedPropsInternal.AppearancesLarge.Appearance = appearance41;
            appearance42.Image = Properties.Resources.Extend16;
            stateButtonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance42;
            resources.ApplyResources(stateButtonTool26.SharedPropsInternal, "stateButtonTool26.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool26.SharedProps, "stateButtonTool26.SharedProps");
            stateButtonTool26.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance43.Image = Properties.Resources.undo24;
            buttonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance43;
            appearance44.Image = Properties.Resources.undoSmall;
            buttonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance44;
            resources.ApplyResources(buttonTool18.SharedPropsInternal, "buttonTool18.SharedPropsInternal");
            resources.ApplyResources(buttonTool18.SharedProps, "buttonTool18.SharedProps");
            buttonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance45.Image = Properties.Resources.redo24;
            buttonTool19.SharedPropsInternal.AppearancesLarge.Appearance = appearance45;
            appearance46.Image = Properties.Resources.redoSmall;
            buttonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance46;
            resources.ApplyResources(buttonTool19.SharedPropsInternal, "buttonTool19.SharedPropsInternal");
            resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
            buttonTool19.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance47.Image = Properties.Resources.folder24;
            buttonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance47;
            appearance48.Image = Properties.Resources.folder16;
            buttonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance48;
            resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
            resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
            buttonTool21.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool19.Checked = true;
            appearance49.Image = Properties.Resources.masks24;
            stateButtonTool19.SharedPropsInternal.AppearancesLarge.Appearance = appearance49;
            appearance50.Image = Properties.Resources.masks16;
            stateButtonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance50;
            resources.ApplyResources(stateButtonTool19.SharedPropsInternal, "stateButtonTool19.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool19.SharedProps, "stateButtonTool19.SharedProps");
            stateButtonTool19.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance51.Image = Properties.Resources.sort_descending161;
            stateButtonTool30.SharedPropsInternal.AppearancesLarge.Appearance = appearance51;
            appearance52.Image = Properties.Resources.sort_descending16;
            stateButtonTool30.SharedPropsInternal.AppearancesSmall.Appearance = appearance52;
            resources.ApplyResources(stateButtonTool30.SharedPropsInternal, "stateButtonTool30.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool30.SharedProps, "stateButtonTool30.SharedProps");
            stateButtonTool30.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance53.Image = Properties.Resources.REFRESH24;
            buttonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance53;
            appearance54.Image = Properties.Resources.Refresh16;
            buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance54;
            resources.ApplyResources(buttonTool24.SharedPropsInternal, "buttonTool24.SharedPropsInternal");
            resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
            buttonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance55.Image = Properties.Resources.REFRESH24;
            buttonTool25.SharedPropsInternal.AppearancesLarge.Appearance = appearance55;
            appearance56.Image = Properties.Resources.Refresh16;
            buttonTool25.SharedPropsInternal.AppearancesSmall.Appearance = appearance56;
            resources.ApplyResources(buttonTool25.SharedPropsInternal, "buttonTool25.SharedPropsInternal");
            resources.ApplyResources(buttonTool25.SharedProps, "buttonTool25.SharedProps");
            buttonTool25.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance57.Image = Properties.Resources.REFRESH24;
            buttonTool26.SharedPropsInternal.AppearancesLarge.Appearance = appearance57;
            appearance58.Image = Properties.Resources.Refresh16;
            buttonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance58;
            resources.ApplyResources(buttonTool26.SharedPropsInternal, "buttonTool26.SharedPropsInternal");
            resources.ApplyResources(buttonTool26.SharedProps, "buttonTool26.SharedProps");
            buttonTool26.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance59.Image = Properties.Resources.NewButton24;
            buttonTool29.SharedPropsInternal.AppearancesLarge.Appearance = appearance59;
            appearance60.Image = Properties.Resources.NewButton16;
            buttonTool29.SharedPropsInternal.AppearancesSmall.Appearance = appearance60;
            resources.ApplyResources(buttonTool29.SharedPropsInternal, "buttonTool29.SharedPropsInternal");
            buttonTool29.SharedPropsInternal.Visible = false;
            resources.ApplyResources(buttonTool29.SharedProps, "buttonTool29.SharedProps");
            buttonTool29.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool32.OptionSetKey = "UserTools";
            appearance61.Image = Properties.Resources.Line24;
            stateButtonTool32.SharedPropsInternal.AppearancesLarge.Appearance = appearance61;
            appearance62.Image = Properties.Resources.Line16;
            stateButtonTool32.SharedPropsInternal.AppearancesSmall.Appearance = appearance62;
            resources.ApplyResources(stateButtonTool32.SharedPropsInternal, "stateButtonTool32.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool32.SharedProps, "stateButtonTool32.SharedProps");
            stateButtonTool32.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance63.Image = Properties.Resources.VERTEX24;
            stateButtonTool40.SharedPropsInternal.AppearancesLarge.Appearance = appearance63;
            appearance64.Image = Properties.Resources.Vertex16;
            stateButtonTool40.SharedPropsInternal.AppearancesSmall.Appearance = appearance64;
            resources.ApplyResources(stateButtonTool40.SharedPropsInternal, "stateButtonTool40.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool40.SharedProps, "stateButtonTool40.SharedProps");
            stateButtonTool40.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance65.Image = Properties.Resources.INTERSECTION24;
            stateButtonTool41.SharedPropsInternal.AppearancesLarge.Appearance = appearance65;
            appearance66.Image = Properties.Resources.Intersection16;
            stateButtonTool41.SharedPropsInternal.AppearancesSmall.Appearance = appearance66;
            resources.ApplyResources(stateButtonTool41.SharedPropsInternal, "stateButtonTool41.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool41.SharedProps, "stateButtonTool41.SharedProps");
            stateButtonTool41.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance67.Image = Properties.Resources.PERPENDICULAR24;
            stateButtonTool42.SharedPropsInternal.AppearancesLarge.Appearance = appearance67;
            appearance68.Image = Properties.Resources.Perpendicular16;
            stateButtonTool42.SharedPropsInternal.AppearancesSmall.Appearance = appearance68;
            resources.ApplyResources(stateButtonTool42.SharedPropsInternal, "stateButtonTool42.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool42.SharedProps, "stateButtonTool42.SharedProps");
            stateButtonTool42.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance69.Image = Properties.Resources.Edge24;
            stateButtonTool43.SharedPropsInternal.AppearancesLarge.Appearance = appearance69;
            appearance70.Image = Properties.Resources.Edge16;
            stateButtonTool43.SharedPropsInternal.AppearancesSmall.Appearance = appearance70;
            resources.ApplyResources(stateButtonTool43.SharedPropsInternal, "stateButtonTool43.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool43.SharedProps, "stateButtonTool43.SharedProps");
            stateButtonTool43.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance71.Image = Properties.Resources.MIDPOINT24;
            stateButtonTool44.SharedPropsInternal.AppearancesLarge.Appearance = appearance71;
            appearance72.Image = Properties.Resources.Midpoint16;
            stateButtonTool44.SharedPropsInternal.AppearancesSmall.Appearance = appearance72;
            resources.ApplyResources(stateButtonTool44.SharedPropsInternal, "stateButtonTool44.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool44.SharedProps, "stateButtonTool44.SharedProps");
            stateButtonTool44.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance73.Image = Properties.Resources.ALONG24;
            stateButtonTool45.SharedPropsInternal.AppearancesLarge.Appearance = appearance73;
            appearance74.Image = Properties.Resources.Along16;
            stateButtonTool45.SharedPropsInternal.AppearancesSmall.Appearance = appearance74;
            resources.ApplyResources(stateButtonTool45.SharedPropsInternal, "stateButtonTool45.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool45.SharedProps, "stateButtonTool45.SharedProps");
            stateButtonTool45.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance75.Image = Properties.Resources.LINT24;
            stateButtonTool46.SharedPropsInternal.AppearancesLarge.Appearance = appearance75;
            appearance76.Image = Properties.Resources.Lint16;
            stateButtonTool46.SharedPropsInternal.AppearancesSmall.Appearance = appearance76;
            resources.ApplyResources(stateButtonTool46.SharedPropsInternal, "stateButtonTool46.SharedPropsInternal");
            stateButtonTool46.SharedPropsInternal.Visible = false;
            resources.ApplyResources(stateButtonTool46.SharedProps, "stateButtonTool46.SharedProps");
            stateButtonTool46.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupGalleryTool2.AllowResizeDropDown = false;
            appearance77.Image = Properties.Resources.Rectangle16;
            galleryToolItem7.Settings.Appearance = appearance77;
            resources.ApplyResources(galleryToolItem7, "galleryToolItem7");
            appearance78.Image = Properties.Resources.TopLeftCorner16;
            galleryToolItem8.Settings.Appearance = appearance78;
            resources.ApplyResources(galleryToolItem8, "galleryToolItem8");
            appearance79.Image = Properties.Resources.DiagonalCorners16;
            galleryToolItem9.Settings.Appearance = appearance79;
            resources.ApplyResources(galleryToolItem9, "galleryToolItem9");
            appearance80.Image = Properties.Resources.Corners16;
            galleryToolItem10.Settings.Appearance = appearance80;
            resources.ApplyResources(galleryToolItem10, "galleryToolItem10");
            popupGalleryTool2.ItemsInternal.AddRange(new GalleryToolItem[] {
            galleryToolItem7,
            galleryToolItem8,
            galleryToolItem9,
            galleryToolItem10});
            popupGalleryTool2.ItemStyle = ItemStyle.ImageOnly;
            popupGalleryTool2.PreferredDropDownColumns = 4;
            appearance81.Image = Properties.Resources.component24;
            popupGalleryTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance81;
            appearance82.Image = Properties.Resources.component16;
            popupGalleryTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance82;
            resources.ApplyResources(popupGalleryTool2.SharedPropsInternal, "popupGalleryTool2.SharedPropsInternal");
            popupGalleryTool2.ShowPreviewInRibbon = false;
            resources.ApplyResources(popupGalleryTool2.SharedProps, "popupGalleryTool2.SharedProps");
            popupGalleryTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupGalleryTool4.AllowResizeDropDown = false;
            resources.ApplyResources(galleryToolItem11, "galleryToolItem11");
            resources.ApplyResources(galleryToolItem12, "galleryToolItem12");
            popupGalleryTool4.ItemsInternal.AddRange(new GalleryToolItem[] {
            galleryToolItem11,
            galleryToolItem12});
            popupGalleryTool4.ItemStyle = ItemStyle.ImageOnly;
            popupGalleryTool4.PreferredDropDownColumns = 2;
            appearance83.Image = Properties.Resources.Cut24;
            popupGalleryTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance83;
            appearance84.Image = Properties.Resources.Cut16;
            popupGalleryTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance84;
            resources.ApplyResources(popupGalleryTool4.SharedPropsInternal, "popupGalleryTool4.SharedPropsInternal");
            popupGalleryTool4.ShowPreviewInRibbon = false;
            popupGalleryTool4.ForceApplyResources = "SharedPropsInternal";
            appearance184.Image = resources.GetObject("appearance184.Image");
            stateButtonTool34.SharedPropsInternal.AppearancesSmall.Appearance = appearance184;
            resources.ApplyResources(stateButtonTool34.SharedPropsInternal, "stateButtonTool34.SharedPropsInternal");
            stateButtonTool34.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool36.OptionSetKey = "UserTools";
            appearance85.Image = Properties.Resources.HOLE_ORIGIN24;
            stateButtonTool36.SharedPropsInternal.AppearancesLarge.Appearance = appearance85;
            appearance86.Image = Properties.Resources.Hole_origin16;
            stateButtonTool36.SharedPropsInternal.AppearancesSmall.Appearance = appearance86;
            resources.ApplyResources(stateButtonTool36.SharedPropsInternal, "stateButtonTool36.SharedPropsInternal");
            stateButtonTool36.ForceApplyResources = "SharedPropsInternal";
            appearance87.Image = Properties.Resources.HOLE_ORIGIN24;
            stateButtonTool38.SharedPropsInternal.AppearancesLarge.Appearance = appearance87;
            appearance88.Image = Properties.Resources.Hole_origin16;
            stateButtonTool38.SharedPropsInternal.AppearancesSmall.Appearance = appearance88;
            resources.ApplyResources(stateButtonTool38.SharedPropsInternal, "stateButtonTool38.SharedPropsInternal");
            stateButtonTool38.ForceApplyResources = "SharedPropsInternal";
            appearance89.Image = Properties.Resources.disk24;
            buttonTool31.SharedPropsInternal.AppearancesLarge.Appearance = appearance89;
            appearance90.Image = Properties.Resources.DISK16;
            buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance90;
            resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
            buttonTool31.ForceApplyResources = "SharedPropsInternal";
            appearance91.Image = Properties.Resources.BoxSoftware24;
            buttonTool32.SharedPropsInternal.AppearancesLarge.Appearance = appearance91;
            appearance92.Image = Properties.Resources.BoxSoftware16;
            buttonTool32.SharedPropsInternal.AppearancesSmall.Appearance = appearance92;
            resources.ApplyResources(buttonTool32.SharedPropsInternal, "buttonTool32.SharedPropsInternal");
            buttonTool32.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool47.OptionSetKey = "UserTools";
            appearance93.Image = Properties.Resources.Rotateview24;
            stateButtonTool47.SharedPropsInternal.AppearancesLarge.Appearance = appearance93;
            appearance94.Image = Properties.Resources.Rotateview24;
            stateButtonTool47.SharedPropsInternal.AppearancesSmall.Appearance = appearance94;
            resources.ApplyResources(stateButtonTool47.SharedPropsInternal, "stateButtonTool47.SharedPropsInternal");
            stateButtonTool47.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool54.OptionSetKey = "UserTools";
            appearance95.Image = Properties.Resources.component16;
            stateButtonTool54.SharedPropsInternal.AppearancesLarge.Appearance = appearance95;
            appearance96.Image = Properties.Resources.Cut24;
            stateButtonTool54.SharedPropsInternal.AppearancesSmall.Appearance = appearance96;
            resources.ApplyResources(stateButtonTool54.SharedPropsInternal, "stateButtonTool54.SharedPropsInternal");
            stateButtonTool54.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool35.SharedPropsInternal, "buttonTool35.SharedPropsInternal");
            buttonTool35.SharedPropsInternal.DisplayStyle = ToolDisplayStyle.ImageAndText;
            buttonTool35.SharedPropsInternal.MergeOrder = 20;
            buttonTool35.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool57.Checked = true;
            appearance197.Image = resources.GetObject("appearance197.Image");
            stateButtonTool57.SharedPropsInternal.AppearancesLarge.Appearance = appearance197;
            resources.ApplyResources(stateButtonTool57.SharedPropsInternal, "stateButtonTool57.SharedPropsInternal");
            stateButtonTool57.ForceApplyResources = "SharedPropsInternal";
            appearance198.Image = resources.GetObject("appearance198.Image");
            buttonTool37.SharedPropsInternal.AppearancesLarge.Appearance = appearance198;
            resources.ApplyResources(buttonTool37.SharedPropsInternal, "buttonTool37.SharedPropsInternal");
            buttonTool37.ForceApplyResources = "SharedPropsInternal";
            this.mToolbarsManager.Tools.AddRange(new ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool6,
            popupControlContainerTool2,
            buttonTool8,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool8,
            stateButtonTool9,
            stateButtonTool10,
            stateButtonTool12,
            stateButtonTool14,
            comboBoxTool2,
            stateButtonTool6,
            stateButtonTool18,
            stateButtonTool20,
            textBoxTool2,
            textBoxTool5,
            stateButtonTool22,
            stateButtonTool24,
            buttonTool2,
            buttonTool15,
            stateButtonTool26,
            buttonTool18,
            buttonTool19,
            buttonTool21,
            stateButtonTool19,
            stateButtonTool30,
            buttonTool24,
            buttonTool25,
            buttonTool26,
            buttonTool29,
            stateButtonTool32,
            stateButtonTool40,
            stateButtonTool41,
            stateButtonTool42,
            stateButtonTool43,
            stateButtonTool44,
            stateButtonTool45,
            stateButtonTool46,
            popupGalleryTool2,
            popupGalleryTool4,
            stateButtonTool34,
            stateButtonTool36,
            stateButtonTool38,
            buttonTool31,
            buttonTool32,
            stateButtonTool47,
            stateButtonTool54,
            buttonTool35,
            stateButtonTool57,
            buttonTool37});
            this.mToolbarsManager.ToolClick += new ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.InitialResizeAreaExtent = 4;
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Left, "_BaseForm_Toolbars_Dock_Area_Left");
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Right, "_BaseForm_Toolbars_Dock_Area_Right");
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Top, "_BaseForm_Toolbars_Dock_Area_Top");
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.InitialResizeAreaExtent = 0;
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Bottom, "_BaseForm_Toolbars_Dock_Area_Bottom");
            // 
            // mStatusBar
            // 
            resources.ApplyResources(this.mStatusBar, "mStatusBar");
            // 
            // mCamContainerControl
            // 
            resources.ApplyResources(this.mCamContainerControl, "mCamContainerControl");
            this.mCamContainerControl.MeasureToolEnabled = false;
            this.mCamContainerControl.Name = "mCamContainerControl";
            this.mCamContainerControl.ViewOnlyMode = false;
            // 
            // mDesiredLengthTrackBar
            // 
            this.mDesiredLengthTrackBar.LargeChange = 25;
            resources.ApplyResources(this.mDesiredLengthTrackBar, "mDesiredLengthTrackBar");
            this.mDesiredLengthTrackBar.MaxValue = 100;
            this.mDesiredLengthTrackBar.Name = "mDesiredLengthTrackBar";
            this.mDesiredLengthTrackBar.SmallChange = 10;
            this.mDesiredLengthTrackBar.ValueChanged += new System.EventHandler(this.DesiredLengthTrackBar_ValueChanged);
            // 
            // CamForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mDesiredLengthTrackBar);
            this.Controls.Add(this.mCamContainerControl);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "CamForm";
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.Shown += new System.EventHandler(this.CamForm_Shown);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Top, 0);
            this.Controls.SetChildIndex(this.mStatusBar, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Bottom, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Right, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Left, 0);
            this.Controls.SetChildIndex(this.mCamContainerControl, 0);
            this.Controls.SetChildIndex(this.mDesiredLengthTrackBar, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDesiredLengthTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
