/*
 * Shows the piece loaded in a CamControl in a property grid and writes the user's edits back to
 * that piece. The mode combo chooses whether the grid edits a CamProperties or a DstvProperties
 * object. UpdatePropertyGrid copies section sizes, identifiers, mitre skew-cut angles and DSTV
 * reference points from the piece view into that object. UpdateProfileViews copies them back after
 * each grid edit. A changed skew-cut angle is sent to UpdateSkewCut, which edits the piece's cope,
 * and the grid value is restored when that is refused. CamControl has to be assigned before the
 * control loads, because OnLoad subscribes to its file-changed event and fills the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.Controls.BaseControls;
using TALLENEX.Shared.Geometry;

using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

using System.Drawing;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using TALLENEX.Shared.Controls;

using TALLENEX.Shared.StruCad.Licensing;
using TALLENEX.StruCam;
using TALLENEX.StruCam.Configurations;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// The control holds a mode label, a mode combo and a categorized property grid, laid out from
    /// resources. InitializeComponent wires only two events: the grid's PropertyValueChanged and
    /// the combo's ValueChanged.
    /// </summary>
    public class CamPropertiesControl : BaseControl
    {
        #region Member Variables

        /// <summary>
        /// This is the host whose PieceView supplies the piece being shown. UpdatePropertyGrid and
        /// UpdateProfileViews do nothing while it is null.
        /// </summary>
        private CamControl mCamControl;
        private ACPropertyGrid mPropertyGrid;
        private ACUltraLabel mModeLabel;
        /// <summary>
        /// InitializeComponent gives this combo two items, "CAM" and "DSTV". UpdateSelectedObject
        /// switches on the chosen value to decide which properties object the grid edits.
        /// </summary>
        private ACUltraComboEditor mModeComboEditor;

        /// <summary>
        /// This flag becomes true after a grid edit passes the user-attribute length check. It is
        /// cleared when a new cam file is loaded, so the owner can tell whether the current piece
        /// has been edited.
        /// </summary>
        private Boolean mPropertiesChanged = false;

        /// <summary>
        /// The property grid is constructed with this container, so Dispose releases the grid
        /// through it.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Properties
        
        /// <summary>
        /// The setter only stores the reference and subscribes to nothing. The CamFileChanged
        /// subscription happens in OnLoad, and only if this has been set by then.
        /// </summary>
        public CamControl CamControl
        {
            get { return mCamControl; }
            set
            {
                mCamControl = value;
            }
        }

        /// <summary>
        /// The owner can read or reset the edit flag here. CamControl_CamFileChanged and
        /// PropertyGrid_PropertyValueChanged set it internally.
        /// </summary>
        public bool PropertiesChanged
        {
            get { return mPropertiesChanged; }
            set { mPropertiesChanged = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CamPropertiesControl Constructor
        /// </summary>
        public CamPropertiesControl()
        {
            // The designer code creates the child controls and wires the grid and combo events. No
            // piece data is read until OnLoad.
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// OnLoad Event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without a host there is nothing to show, so the combo and grid stay untouched.
            if (mCamControl != null)
            {
                // The mode is DSTV only when a piece view exists and its Mode is Dstv. Otherwise,
                // including when PieceView is null, it falls back to CAM.
                mModeComboEditor.Value = (mCamControl.PieceView != null && mCamControl.PieceView.Mode == DisplayMode.Dstv) ? "DSTV" : "CAM";
                // The user cannot switch modes. The mode follows the loaded file, and
                // CamControl_CamFileChanged resets it whenever the file changes.
                mModeComboEditor.Enabled = false;
                mCamControl.CamFileChanged += CamControl_CamFileChanged;
                // UpdatePropertyGrid fills only an object already selected in the grid. It does
                // nothing when SelectedObject is not a BaseProperties.
                UpdatePropertyGrid();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A new properties object is created on every call, so previous grid values are discarded
        /// and everything is re-read from the piece. A value other than "CAM" or "DSTV" leaves the
        /// old selection in place, but it is still refreshed.
        /// </summary>
        public void UpdateSelectedObject()
        {
            switch ((string)mModeComboEditor.Value)
            {
                case "CAM":
                    mPropertyGrid.SelectedObject = new CamProperties();
                    break;
                case "DSTV":
                    mPropertyGrid.SelectedObject = new DstvProperties();
                    break;
            }

            UpdatePropertyGrid();

        }

        #endregion 

        #region Private Methods

   

        /// <summary>
        /// This maps the piece's shape to a face. A right-square angle gives the bottom flange, a
        /// flat section gives the web front, and every other shape gives the top flange.
        /// </summary>
        private FaceType GetAutomaticStampFace()
        {
            switch (mCamControl.PieceView.ShapeType )
            {
                  case ShapeType.RightSquareAngle:
                      return FaceType.BotFlange;
                  case ShapeType.FlatSection:
                      return FaceType.WebFront;
            }
            return FaceType.TopFlange ;
        }

        /// <summary>
        /// Copies the piece view's data into the grid's current properties object, then repaints
        /// the grid. Common section fields go to any BaseProperties, and CAM and DSTV fields are
        /// added only for the matching subtype. Nothing happens without a host, a piece view or a
        /// BaseProperties selection.
        /// </summary>
        private void UpdatePropertyGrid()
        {
            if (mCamControl != null)
            {
                PieceView pView = mCamControl.PieceView;

                if (pView != null)
                {
                    var properties = mPropertyGrid.SelectedObject as BaseProperties;

                    if (properties != null)
                    {
                        properties.StockSize = pView.OriginalPiece.Section.StockSize;
                        properties.Shape = pView.OriginalPiece.Section.Shape;

                        // For plates the section's Width and Depth are shown swapped. A plate
                        // section with Width 300 and Depth 10 appears as Depth 300 and Width 10.
                        // UpdateProfileViews swaps them back when writing.
                        if (pView.OriginalPiece.IsAPlate())
                        {
                            properties.Depth = (Length)pView.OriginalPiece.Section.Width;
                        }
                        else
                        {
                            properties.Depth = (Length)pView.OriginalPiece.Section.Depth;
                        }

                        properties.FlangeThickness = (Length)pView.OriginalPiece.Section.FlangeThickness;
                        properties.RootRadius = (Length)pView.OriginalPiece.Section.RootRadius;
                        properties.WebThickness = (Length)pView.OriginalPiece.Section.WebThickness;

                        if (pView.OriginalPiece.IsAPlate())
                        {
                            properties.Width = (Length)pView.OriginalPiece.Section.Depth;
                        }
                        else
                        {
                            properties.Width = (Length)pView.OriginalPiece.Section.Width;
                        }

                        var camProperties = properties as CamProperties;

                        if (camProperties != null)
                        {
                            camProperties.Grade = pView.OriginalPiece.Grade;
                            camProperties.Quantity = pView.OriginalPiece.Quantity;
                            // The grid edits this array copy. UpdateProfileViews turns it back
                            // into a list for the piece.
                            camProperties.UserAttributes = pView.OriginalPiece.UserAttributes.ToArray();
                            camProperties.Contract = pView.OriginalPiece.Contract;
                            camProperties.Mark = pView.OriginalPiece.Mark;
                            camProperties.Revision = pView.OriginalPiece.Revision;

                            // The web angle is reset before the lookup so that it reads 0 when the
                            // left end has no single mitre. This matters when the grid is refilled
                            // after a refused skew-cut edit.
                            camProperties.SkewCutAngleWebStart = 0;

                            Cope copeStart = pView.Cope;

                            // CAM mode reads angles only when the left side has exactly one cope
                            // parameter set and its pattern is a mitre cut. The web angle comes
                            // from the first edge of the WebFront profile and the flange angle
                            // from the first edge of the BotFlange profile. Each is used only if
                            // that edge is a LineEdgeParameters.
                            if (copeStart != null && copeStart.GetSideParameters(CopeSide.Left).NumCopeParameters == 1 &&
                                copeStart.GetSideParameters(CopeSide.Left).CopeParameters[0].Pattern.IsMitreCutPattern())
                            {
                                var mitreEdgeWebParameters = copeStart.GetSideParameters(CopeSide.Left).CopeParameters[0].ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                                var mitreEdgeFlangeParameters = copeStart.GetSideParameters(CopeSide.Left).CopeParameters[0].ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                                if (mitreEdgeWebParameters != null) camProperties.SkewCutAngleWebStart = mitreEdgeWebParameters.AngleDegrees;
                                if (mitreEdgeFlangeParameters != null) camProperties.SkewCutAngleFlangeStart = mitreEdgeFlangeParameters.AngleDegrees;

                            }

                            camProperties.SkewCutAngleWebEnd = 0;

                            // The end angles come from the same cope object as the start angles.
                            // Only the side differs: Left gives start, Right gives end.
                            Cope copeEnd = copeStart;

                            if (copeEnd != null && copeEnd.GetSideParameters(CopeSide.Right).NumCopeParameters == 1 &&
                                copeEnd.GetSideParameters(CopeSide.Right).CopeParameters[0].Pattern.IsMitreCutPattern())
                            {
                                var mitreEdgeWebParameters = copeEnd.GetSideParameters(CopeSide.Right).CopeParameters[0].ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                                var mitreEdgeFlangeParameters = copeEnd.GetSideParameters(CopeSide.Right).CopeParameters[0].ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                                if (mitreEdgeWebParameters != null) camProperties.SkewCutAngleWebEnd = mitreEdgeWebParameters.AngleDegrees;
                                if (mitreEdgeFlangeParameters != null) camProperties.SkewCutAngleFlangeEnd = mitreEdgeFlangeParameters.AngleDegrees;
                            }
                        }

                        var dstvProperties = properties as DstvProperties;

                        if (dstvProperties != null)
                        {

                            dstvProperties.OrderIdentification = pView.OriginalPiece.OrderIdentification;
                            dstvProperties.DrawingIdentification = pView.OriginalPiece.DrawingIdentification;
                            dstvProperties.PhaseIdentification = pView.OriginalPiece.PhaseIdentification;
                            dstvProperties.PieceIdentification = pView.OriginalPiece.PieceIdentification;
                            dstvProperties.SteelQuality = pView.OriginalPiece.Grade;
                            dstvProperties.QuantityOfPieces = pView.OriginalPiece.Quantity;

                            dstvProperties.SkewCutAngleWebStart = 0;

                            // DSTV mode looks up the left-side parameters that implement
                            // IDEndMitre, which supplies both a web and a flange angle. If there
                            // are none, it falls back to IDEndMitreB, from which only the web
                            // angle is read.
                            var leftCopeParameters = pView.Cope.GetParametersImplementingPattern(CopeSide.Left, CopeLibrary.IDEndMitre);

                            if (leftCopeParameters != null)
                            {
                                var mitreEdgeWebParameters = leftCopeParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                                var mitreEdgeFlangeParameters = leftCopeParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                                if (mitreEdgeWebParameters != null) dstvProperties.SkewCutAngleWebStart = mitreEdgeWebParameters.AngleDegrees;
                                if (mitreEdgeFlangeParameters != null) dstvProperties.SkewCutAngleFlangeStart = mitreEdgeFlangeParameters.AngleDegrees;
                            }
                            else
                            {
                                leftCopeParameters = pView.Cope.GetParametersImplementingPattern(CopeSide.Left, CopeLibrary.IDEndMitreB);
                                if (leftCopeParameters != null)
                                {
                                    var mitreEdgeWebParameters = leftCopeParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                                    if (mitreEdgeWebParameters != null) dstvProperties.SkewCutAngleWebStart = mitreEdgeWebParameters.AngleDegrees;
                                }
                            }

                            dstvProperties.SkewCutAngleWebEnd = 0;

                            // The right end uses the same lookup as the left: IDEndMitre first,
                            // then IDEndMitreB for the web angle only.
                            var rightCopeParameters = pView.Cope.GetParametersImplementingPattern(CopeSide.Right, CopeLibrary.IDEndMitre);

                            if (rightCopeParameters != null)
                            {
                                var mitreEdgeWebParameters = rightCopeParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                                var mitreEdgeFlangeParameters = rightCopeParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                                if (mitreEdgeWebParameters != null) dstvProperties.SkewCutAngleWebEnd = mitreEdgeWebParameters.AngleDegrees;
                                if (mitreEdgeFlangeParameters != null) dstvProperties.SkewCutAngleFlangeEnd = mitreEdgeFlangeParameters.AngleDegrees;
                            }
                            else
                            {
                                rightCopeParameters = pView.Cope.GetParametersImplementingPattern(CopeSide.Right, CopeLibrary.IDEndMitreB);
                                if (rightCopeParameters != null)
                                {
                                    var mitreEdgeWebParameters = rightCopeParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;

                                    if (mitreEdgeWebParameters != null) dstvProperties.SkewCutAngleWebEnd = mitreEdgeWebParameters.AngleDegrees;
                                }
                            }

                            // For each profile view, the cuts reference is the first distinct
                            // DstvDimensionalReference among all its profile points. The holes
                            // reference is the first distinct DimReference among the piece's holes
                            // on the same face. An empty sequence yields the type's default before
                            // conversion. Faces other than the four cases below are ignored.
                            foreach (var profileView in pView.ProfileViews)
                            {
                                var cutsReference = PieceView.ConvertDimensionalReference(profileView.Profiles.SelectMany(x => x.ProfilePoints).Select(y => y.DstvDimensionalReference).Distinct().FirstOrDefault());
                                var holesReference = PieceView.ConvertDimensionalReference(pView.OriginalPiece.HoleList.Where(x => PieceView.ConvertFaceType(x.Face) == profileView.FaceType).Select(y => y.DimReference).Distinct().FirstOrDefault());

                                switch (profileView.FaceType)
                                {
                                    case FaceType.BotFlange:
                                        dstvProperties.BottomFlangeCutsReferencePoint = cutsReference;
                                        dstvProperties.BottomFlangeHolesReferencePoint = holesReference;
                                        break;
                                    case FaceType.TopFlange:
                                        dstvProperties.TopFlangeCutsReferencePoint = cutsReference;
                                        dstvProperties.TopFlangeHolesReferencePoint = holesReference;
                                        break;
                                    case FaceType.WebFront:
                                        dstvProperties.WebFrontCutsReferencePoint = cutsReference;
                                        dstvProperties.WebFrontHolesReferencePoint = holesReference;
                                        break;
                                    case FaceType.WebRear:
                                        dstvProperties.WebRearCutsReferencePoint = cutsReference;
                                        dstvProperties.WebRearHolesReferencePoint = holesReference;
                                        break;
                                }
                            }
                        }

                       
                          // Properties were set on the object directly, so the grid is refreshed
                          // to show them.
                          mPropertyGrid.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the grid object back to the piece after any edit. Every field is written, not
        /// only the changed one. When the changed property is a skew-cut angle, it is also applied
        /// to the cope through UpdateSkewCut. A refusal restores the old value from e.OldValue and
        /// re-reads the grid.
        /// </summary>
        private void UpdateProfileViews(PropertyValueChangedEventArgs e)
        {
            if (mCamControl != null)
            {
                PieceView pView = mCamControl.PieceView;

                if (pView != null)
                {
                    var properties = mPropertyGrid.SelectedObject as BaseProperties;
                
                    if (properties != null)
                    {
                        pView.OriginalPiece.Section.StockSize = properties.StockSize;
                        pView.OriginalPiece.Section.Shape = properties.Shape;

                        // This reverses the plate swap made in UpdatePropertyGrid. The grid's
                        // Width goes to the section's Depth and the grid's Depth to its Width.
                        if (pView.OriginalPiece.IsAPlate())
                        {
                            pView.OriginalPiece.Section.Depth = (Double)properties.Width;
                        }
                        else
                        {
                            pView.OriginalPiece.Section.Depth = (Double)properties.Depth;
                        }

                        pView.OriginalPiece.Section.FlangeThickness = (Double)properties.FlangeThickness;
                        pView.OriginalPiece.Section.RootRadius = (Double)properties.RootRadius;
                        pView.OriginalPiece.Section.WebThickness = (Double)properties.WebThickness;

                        if (pView.OriginalPiece.IsAPlate())
                        {
                            pView.OriginalPiece.Section.Width = (Double)properties.Depth;
                        }
                        else
                        {
                            pView.OriginalPiece.Section.Width = (Double)properties.Width;
                        }


                        var camProperties = properties as CamProperties;

                        if (camProperties != null)
                        {
                            pView.OriginalPiece.Grade = camProperties.Grade;
                            pView.OriginalPiece.Quantity = camProperties.Quantity;

                            // Make sure the user attributes are not null.
                            if (camProperties.UserAttributes != null)
                            {
                                // The grid's array is copied into a new list on the piece.
                                pView.OriginalPiece.UserAttributes = camProperties.UserAttributes.ToList();
                            }
                            pView.OriginalPiece.Contract = camProperties.Contract;
                            pView.OriginalPiece.Mark = camProperties.Mark;
                            pView.OriginalPiece.Revision = camProperties.Revision;

                            // The name of the edited grid property decides the face and side.
                            // Start maps to Left, End to Right, Web to WebFront and Flange to
                            // BotFlange. The other angle of the same end is passed as the
                            // co-angle.
                            if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleWebStart")
                            {
                                if (!UpdateSkewCut(FaceType.WebFront, CopeSide.Left, camProperties.SkewCutAngleWebStart, camProperties.SkewCutAngleFlangeStart))
                                {
                                    // The cast assumes the skew-cut properties are doubles.
                                    // Re-reading the grid afterwards shows the angles the cope
                                    // actually holds.
                                    camProperties.SkewCutAngleWebStart = (double) e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleWebEnd")
                            {
                                if (!UpdateSkewCut(FaceType.WebFront, CopeSide.Right, camProperties.SkewCutAngleWebEnd, camProperties.SkewCutAngleFlangeEnd))
                                {
                                    camProperties.SkewCutAngleWebEnd = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleFlangeStart")
                            {
                                if (!UpdateSkewCut(FaceType.BotFlange, CopeSide.Left, camProperties.SkewCutAngleFlangeStart, camProperties.SkewCutAngleWebStart))
                                {
                                    camProperties.SkewCutAngleFlangeStart = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleFlangeEnd")
                            {
                                if (!UpdateSkewCut(FaceType.BotFlange, CopeSide.Right, camProperties.SkewCutAngleFlangeEnd, camProperties.SkewCutAngleWebEnd))
                                {
                                    camProperties.SkewCutAngleFlangeEnd = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                        }

                        var dstvProperties = properties as DstvProperties;

                        if (dstvProperties != null)
                        {
                            pView.OriginalPiece.OrderIdentification = dstvProperties.OrderIdentification;
                            pView.OriginalPiece.DrawingIdentification = dstvProperties.DrawingIdentification;
                            pView.OriginalPiece.PhaseIdentification = dstvProperties.PhaseIdentification;
                            pView.OriginalPiece.PieceIdentification = dstvProperties.PieceIdentification;
                            pView.OriginalPiece.Grade = dstvProperties.SteelQuality;
                            pView.OriginalPiece.Quantity = dstvProperties.QuantityOfPieces;

                            // A face's cut and hole references are written only when
                            // GetProfileView returns a view for that face.
                            var profileViewBotFlange = pView.GetProfileView(FaceType.BotFlange);
                            var profileViewTopFlange = pView.GetProfileView(FaceType.TopFlange);
                            var profileViewWebFront = pView.GetProfileView(FaceType.WebFront);
                            var profileViewWebRear = pView.GetProfileView(FaceType.WebRear);

                            if (profileViewBotFlange != null)
                            {
                                profileViewBotFlange.CutsDimensionalReference = dstvProperties.BottomFlangeCutsReferencePoint;
                                profileViewBotFlange.HolesDimensionalReference = dstvProperties.BottomFlangeHolesReferencePoint;
                            }

                            if (profileViewTopFlange != null)
                            {
                                profileViewTopFlange.CutsDimensionalReference = dstvProperties.TopFlangeCutsReferencePoint;
                                profileViewTopFlange.HolesDimensionalReference = dstvProperties.TopFlangeHolesReferencePoint;
                            }

                            if (profileViewWebFront != null)
                            {
                                profileViewWebFront.CutsDimensionalReference = dstvProperties.WebFrontCutsReferencePoint;
                                profileViewWebFront.HolesDimensionalReference = dstvProperties.WebFrontHolesReferencePoint;
                            }

                            if (profileViewWebRear != null)
                            {
                                profileViewWebRear.CutsDimensionalReference = dstvProperties.WebRearCutsReferencePoint;
                                profileViewWebRear.HolesDimensionalReference = dstvProperties.WebRearHolesReferencePoint;
                            }

                            // These are the same skew-cut routing and revert rules as in CAM mode,
                            // applied to the DSTV object's angles.
                            if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleWebStart")
                            {
                                if (!UpdateSkewCut(FaceType.WebFront, CopeSide.Left, dstvProperties.SkewCutAngleWebStart, dstvProperties.SkewCutAngleFlangeStart))
                                {
                                    dstvProperties.SkewCutAngleWebStart = (double) e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleWebEnd")
                            {
                                if (!UpdateSkewCut(FaceType.WebFront, CopeSide.Right, dstvProperties.SkewCutAngleWebEnd, dstvProperties.SkewCutAngleFlangeEnd))
                                {
                                    dstvProperties.SkewCutAngleWebEnd = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleFlangeStart")
                            {
                                if (!UpdateSkewCut(FaceType.BotFlange, CopeSide.Left, dstvProperties.SkewCutAngleFlangeStart, dstvProperties.SkewCutAngleWebStart))
                                {
                                    dstvProperties.SkewCutAngleFlangeStart = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                            else if (e.ChangedItem.PropertyDescriptor.Name == "SkewCutAngleFlangeEnd")
                            {
                                if (!UpdateSkewCut(FaceType.BotFlange, CopeSide.Right, dstvProperties.SkewCutAngleFlangeEnd, dstvProperties.SkewCutAngleWebEnd))
                                {
                                    dstvProperties.SkewCutAngleFlangeEnd = (double)e.OldValue;
                                    UpdatePropertyGrid();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a skew-cut angle to one face and end of the piece's cope. It returns true when
        /// the cope edit resolves, or when a flange face is asked for on a piece without flanges.
        /// It returns false when the cope is missing or not editable, the angle is outside -89 to
        /// 89 inclusive, the face is cut off by a haunch, the user cancels replacing the end cope,
        /// or resolving fails.
        /// </summary>
        public bool UpdateSkewCut(FaceType faceType, CopeSide copeSide, double angle, double coPlateAngle)
        {
            bool result = false;
            PieceView pView = mCamControl.PieceView;

            if (pView != null)
            {
                // This decides which angle variable is set. Web faces use AngleVariableNames[0]
                // and flange faces use AngleVariableNames[1].
                bool shapeIsWeb = faceType == FaceType.WebFront || faceType == FaceType.WebRear;

                Cope cope = pView.Cope;

                // A flange angle on a piece without flanges has nothing to cut. Returning true
                // keeps the grid value without touching the cope.
                if (!pView.HasFlanges() && !shapeIsWeb)
                    return true;

                // The error message is shown and result stays false, so the caller restores the
                // old grid value.
                if (cope == null || !cope.Editable)
                {
                    MessageBox.Show(CamViewerStrings.CopeErrorUnableToDetermineCopeOrigin, CamViewerStrings.CopeInvalidParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (angle < -89 || angle > 89)
                {
                    MessageBox.Show(CamViewerStrings.CopeInvalidSkewCutAngle, CamViewerStrings.CopeInvalidParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (cope.IsCutOffByHaunch(faceType))
                    {
                        return false;
                    }

                    bool isAPlate = pView.OriginalPiece.IsAPlate();
                    // Plates use the IDEndMitreB pattern, which has one angle. Other pieces use
                    // IDEndMitre.
                    string patternName = isAPlate ? CopeLibrary.IDEndMitreB : CopeLibrary.IDEndMitre;

                    // When both angles of this end are zero, the target is a face-only pattern
                    // name built from IDNone, the face type and CopeSpan.Top. Otherwise it is the
                    // mitre pattern. For example, angle 0 with co-angle 15 keeps the mitre, and 0
                    // with 0 selects the face-only pattern.
                    string existingFaceOnlyPatternName = (angle == 0 && coPlateAngle == 0)
                        ? (CopeLibrary.IDNone + faceType + CopeSpan.Top)
                        : patternName;

                    // The side is replaced only when it does not already implement the target
                    // pattern. Left is reported as the front cope and Right as the rear cope.
                    // Cancelling returns false before any edit.
                    if (!pView.Cope.ImplementsPattern(copeSide, existingFaceOnlyPatternName))
                    {
                        string message = copeSide == CopeSide.Left ? CamViewerStrings.CopeReplaceExistingFrontCopeWithSkewCaption : CamViewerStrings.CopeReplaceExistingRearCopeWithSkewCaption;

                        if (MessageBox.Show(this, message, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            return false;
                        }

                        // delete the old cope first
                        cope.PrepareToEdit();
                        // This replaces the side's cope with the target pattern. A successful
                        // ResolveEdits refreshes the piece view's copes and marks the result true.
                        cope.ApplyPatternWithDefaults(existingFaceOnlyPatternName, copeSide, true, 0);
                        if (cope.ResolveEdits(true))
                        {
                            pView.RefreshCopes(mCamControl);
                            result = true;
                        }

                        // A freshly applied mitre pattern first has its angle variables set to 0:
                        // both for IDEndMitre, only the first for IDEndMitreB. The angle not being
                        // edited therefore starts square before the edited one is set below.
                        if (existingFaceOnlyPatternName == CopeLibrary.IDEndMitre || existingFaceOnlyPatternName == CopeLibrary.IDEndMitreB)
                        {
                            CopeParameters existingEndParameters = cope.GetParametersImplementingPattern(copeSide, existingFaceOnlyPatternName);
                            if (existingEndParameters != null)
                            {
                                cope.PrepareToEdit();
                                cope.SetVariable(existingEndParameters, CopeLibrary.AngleVariableNames[0], 0);
                                if (existingFaceOnlyPatternName == CopeLibrary.IDEndMitre) cope.SetVariable(existingEndParameters, CopeLibrary.AngleVariableNames[1], 0);
                                if (cope.ResolveEdits(true)) pView.RefreshCopes(mCamControl);
                            }
                        }
                    }

                    // A second edit pass sets only the edited face's angle variable. For the
                    // face-only pattern no variable is set, but ResolveEdits still runs.
                    cope.PrepareToEdit();
                    if (existingFaceOnlyPatternName == CopeLibrary.IDEndMitre || existingFaceOnlyPatternName == CopeLibrary.IDEndMitreB)
                    {
                        CopeParameters endParameters = cope.GetParametersImplementingPattern(copeSide, existingFaceOnlyPatternName);
                        if (endParameters != null)
                        {
                            string angleVariableName = shapeIsWeb ? CopeLibrary.AngleVariableNames[0] : CopeLibrary.AngleVariableNames[1];
                            cope.SetVariable(endParameters, angleVariableName, angle);
                        }
                    }
                    // When the resolve fails here, result keeps whatever the replacement step set.
                    if (cope.ResolveEdits(true))
                    {
                        pView.RefreshCopes(mCamControl);
                        result = true;
                    }

                    // The cope editor is updated whether or not the edit resolved, so it reflects
                    // the cope's current state.
                    mCamControl.CopeEditControl.UpdateSelectedObject(false);
                }
            }
            return result;
        }

        /// <summary>
        /// Disabling the grid keeps the values visible but blocks every edit, so UpdateProfileViews
        /// is never reached.
        /// </summary>
        public void ApplyLimitedVersionChanges()
        {
            mPropertyGrid.Enabled = false;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// When a new file loads, the mode is re-derived from the piece view and the grid object is
        /// rebuilt. UpdateSelectedObject is called directly, so the rebuild happens even when the
        /// combo value is unchanged. The edit flag is cleared because the freshly loaded piece has
        /// no edits yet.
        /// </summary>
        private void CamControl_CamFileChanged(object sender, EventArgs e)
        {
            mModeComboEditor.Value = mCamControl.PieceView.Mode == DisplayMode.Dstv ? "DSTV" : "CAM";
            UpdateSelectedObject();
            mPropertiesChanged = false;
        }
        
        /// <summary>
        /// PropertyGrid PropertyValueChanged Event Handler
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // the length of a user attribute must not exceed 40 bytes
            if (e.ChangedItem.Parent.Label == StruCadSystemStrings.UserAttributesCaption)
            {
                var strValue = e.ChangedItem.Value.ToString();

                // Bytes are counted with the process's default encoding, so a non-ASCII character
                // may count as more than one byte.
                int bytesCount = System.Text.Encoding.Default.GetByteCount(strValue);

                if (bytesCount > 40)
                {
                    var attributes = (string[])e.ChangedItem.Parent.Value;

                    // The element label carries its index in brackets; "[3]" becomes 3. The old
                    // string is written back into the grid's array at that index.
                    var index = int.Parse(e.ChangedItem.Label.Replace("[", string.Empty).Replace("]", string.Empty));

                    attributes[index] = e.OldValue.ToString();

                    ErrorHandler.Instance.ReportErrorMessageBoxNoLog(StruCadErrorStrings.UserAttributeBytesLengthError, null, ErrorHandler.ErrorLevel.Medium);
                    // Returning here skips UpdateProfileViews, so the piece keeps its attributes
                    // and the edit flag is not set.
                    return;
                }
            }

            // The edit flag is set even when UpdateSkewCut refused the change and the grid value
            // was restored.
            UpdateProfileViews(e);
            
            mPropertiesChanged = true;

            // The host is repainted so the edited piece is drawn with its new values.
            mCamControl.Invalidate();
        }

        /// <summary>
        /// ModeComboEditor ValueChanged Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModeComboEditor_ValueChanged(object sender, EventArgs e)
        {
            // Selecting a mode replaces the grid object with a new CAM or DSTV object and fills it
            // from the piece.
            UpdateSelectedObject();
        }

        #endregion
        
        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The base class handles the child
            // controls added in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
      
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamPropertiesControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            this.mPropertyGrid = new TALLENEX.Shared.Controls.ACPropertyGrid(this.components);
            this.mModeLabel = new TALLENEX.Shared.Controls.ACUltraLabel();
            this.mModeComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.mModeComboEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // mPropertyGrid
            // 
            resources.ApplyResources(this.mPropertyGrid, "mPropertyGrid");
            this.mPropertyGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.mPropertyGrid.HelpBackColor = System.Drawing.SystemColors.Window;
            this.mPropertyGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.mPropertyGrid.Name = "mPropertyGrid";
            this.mPropertyGrid.ToolbarVisible = false;
            this.mPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            this.mPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            // 
            // mModeLabel
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.mModeLabel.Appearance = appearance1;
            resources.ApplyResources(this.mModeLabel, "mModeLabel");
            this.mModeLabel.Name = "mModeLabel";
            // 
            // mModeComboEditor
            // 
            resources.ApplyResources(this.mModeComboEditor, "mModeComboEditor");
            this.mModeComboEditor.BindingColumnName = null;
            this.mModeComboEditor.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mModeComboEditor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.mModeComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = "CAM";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = "DSTV";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            this.mModeComboEditor.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.mModeComboEditor.Name = "mModeComboEditor";
            this.mModeComboEditor.ValueChanged += new System.EventHandler(this.ModeComboEditor_ValueChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mModeComboEditor);
            this.Controls.Add(this.mModeLabel);
            this.Controls.Add(this.mPropertyGrid);
            this.MinimumSize = new System.Drawing.Size(250, 350);
            this.Name = "CamPropertiesControl";
            ((System.ComponentModel.ISupportInitialize)(this.mModeComboEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
