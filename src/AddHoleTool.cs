/*
 * Lets the user place holes on a piece by clicking or by typing coordinates. Each mouse move snaps
 * the cursor, and a click or Enter opens a properties dialog prefilled from the last confirmed
 * hole; confirming it adds a grid of holes built from the dialog's X and Y pitch lists. The snap
 * result from the latest move is kept for drawing. The last confirmed hole supplies the next
 * dialog's defaults and the reference point for relative-to-last coordinate entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.StruCad;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Applications.Cam.Drawing;
using TALLENEX.Applications.Cam.Controls;


namespace TALLENEX.Applications.Cam
{
    public class AddHoleTool : UserTool
    {
        /// <summary>
        /// Cursor position in drawing coordinates, snapped when a snap target was found; used for
        /// clicks, typed offsets and the reference line.
        /// </summary>
        Vector2 mSnapPoint = new Vector2();
        /// <summary>
        /// Latest snap query, kept so Draw can show its result; null until the first mouse move.
        /// </summary>
        SnapQuery mSnapQuery = null;
        /// <summary>
        /// Drawing position of the last confirmed hole, or null before any; it decides
        /// HaveLastPoint and the RelativeLast reference.
        /// </summary>
        Vector2? mLastHolePos = null;
        /// <summary>
        /// Source of the defaults offered in the next create dialog; null means fixed defaults are
        /// used.
        /// </summary>
        HoleView mLastHole = null;

        public AddHoleTool()
            : base()
        {
            
        }

        /// <summary>
        /// Casts the base parent control, so the tool must be hosted by a CamControl or this throws
        /// InvalidCastException.
        /// </summary>
        public CamControl CamParent
        {
            get
            {
                return (CamControl)mParentControl;
            }
        }

        /// <summary>
        /// Returns false when the point lies in no face. Otherwise it shows the dialog and returns
        /// true even when the dialog is cancelled, adding holes only on OK.
        /// </summary>
        public bool CreateNewHole(Vector2 point)
        {
            ProfileView containingProfile;
            Face2D containingFace;
            if (CamParent.PieceView.GetContainingFace(point, out containingProfile, out containingFace))
            {
                // Plate depth comes from the profile view for the containing face type and bounds
                // the default hole depth below.
                double plateDepth = CamParent.PieceView.GetProfileView(containingProfile.FaceType).PlateDepth;

                Vector2 pointRelateProfile = new Vector2(point);
                // The dialog works in profile-relative coordinates, so the profile offset is
                // removed from the drawing point.
                pointRelateProfile -= containingProfile.ProfileOffset;

                // Take settings form last hole if there is one
                HoleType lastHoleType = (mLastHole == null) ? HoleType.Regular : mLastHole.HoleType;
                // Falls back to 22 when there is no last hole or its diameter is not positive.
                double lastHoleDiameter = (mLastHole == null || mLastHole.Diameter <= 0) ? 22 : mLastHole.Diameter;
                // Depth must lie strictly between 0 and the plate depth, otherwise half the plate
                // depth is used; for example, a 20 plate with a last depth of 25 gives 10.
                double lastHoleDepth = (mLastHole == null || mLastHole.Depth.Millimeters <= 0 || mLastHole.Depth.Millimeters >= plateDepth) ? plateDepth / 2 : mLastHole.Depth.Millimeters;
                // With no last hole, the head diameter is computed from the default depth and
                // diameter with an angle argument of 90.
                double lastHoleHeadDiameter = (mLastHole == null) ? HoleView.CalculateCountersunkHeadDiameterFromDepthAndAngle(lastHoleDepth, lastHoleDiameter, 90) : mLastHole.HeadDiameter.Millimeters;
                bool lastHoleCountersunkBored = (mLastHole != null && mLastHole.CountersunkBored);
                // Keeps the last hole's slot end offset from its position, moved to the new point;
                // with no last hole the slot end is one diameter along X.
                Vector2 lastHoleSlotEndPosition = (mLastHole == null) ? pointRelateProfile + new Vector2(lastHoleDiameter,0) : pointRelateProfile + (mLastHole.SlotEndPosition - mLastHole.Position);
                double lastHoleSlotHeight = (mLastHole == null) ? 20.0 : mLastHole.SlotHeight;
                double lastHoleSlotLength = (mLastHole == null) ? 20.0 : mLastHole.SlotLength;
                double lastHoleSlotAngleRadians = (mLastHole == null) ? 0.0 : mLastHole.SlotAngleRadians;


                CreateHoleView createView = new CreateHoleView(CamParent,
                                                              new HoleView(CamParent.PieceView,
                                                                           containingProfile.FaceType,
                                                                           lastHoleType,
                                                                           lastHoleDiameter,
                                                                           pointRelateProfile,
                                                                           lastHoleSlotLength,
                                                                           lastHoleSlotHeight,
                                                                           lastHoleSlotAngleRadians,
                                                                           lastHoleDepth,
                                                                           lastHoleHeadDiameter,
                                                                           lastHoleCountersunkBored
                                                                           ));

                using (PropertiesForm editor = new PropertiesForm(CamParent, createView))
                {
                    if (editor.ShowDialog(CamParent) == DialogResult.OK)
                    {
                        Vector2 slotEndOffset = new Vector2(editor.CreateHole.SlotEndPosition.X - (double)editor.CreateHole.PositionX,
                                                            editor.CreateHole.SlotEndPosition.Y - (double)editor.CreateHole.PositionY);

                        // Each pitch gives a hole count and a centre spacing; the X and Y lists
                        // are walked independently, and every X position is paired with every Y
                        // offset.
                        PitchList pitchX = editor.CreateHole.HoleCentresInX;
                        PitchList pitchY = editor.CreateHole.HoleCentresInY;

                        Vector2 position = editor.CreateHole.Position;

                        // make sure there is one pitch
                        if(pitchX.Count == 0)
                        {
                            Pitch p = new Pitch(1, 0);
                            pitchX.Add(p);
                        }
                        if(pitchY.Count == 0)
                        {
                            Pitch p = new Pitch(1, 0);
                            pitchY.Add(p);
                        }

                        // create list of the Y position of the holes from the Y pattern
                        List<double> ycoords = new List<double>();
                        // The very first hole uses up one count at offset 0 without adding
                        // spacing. For example, Y pitches (3 holes at 10) and (2 holes at 5) give
                        // offsets 0, 10, 20, 25, 30.
                        bool doFirst = true;
                        double loc = 0;
                        for(int j=0; j<pitchY.Count; j++)
                        {
                            for (int i = 0; i < pitchY[j].Number; i++)
                            {
                                if (doFirst)
                                {
                                    doFirst = false;
                                    ycoords.Add(0);
                                }
                                else
                                {
                                    loc += pitchY[j].HoleCentresSpacing;
                                    ycoords.Add(loc);
                                }
                            }
                        }

                        // if centred in Y make the hole positions from the middle
                        if (editor.CreateHole.CentreY)
                        {
                            // Half the last offset is subtracted from all offsets; the example
                            // above becomes -15, -5, 5, 10, 15, centred on the entered Y.
                            double middle = 0.5 * ycoords[ycoords.Count - 1];
                            for (int i = 0; i < ycoords.Count; i++)
                            {
                                ycoords[i] -= middle;
                            }
                        }


                        // loop for each pattern in X
                        bool doFirstX = true;
                        // X locations start at the dialog's position and follow the same
                        // first-hole rule as Y, but they are accumulated directly instead of being
                        // stored.
                        double locX = position.X;
                        for (int j = 0; j < pitchX.Count; j++)
                        {
                            for (int i = 0; i < pitchX[j].Number; i++)
                            {
                                if (doFirstX)
                                {
                                    doFirstX = false;
                                }
                                else
                                {
                                    locX += pitchX[j].HoleCentresSpacing;
                                }

                                // for each hole position that we create
                                for(int k=0; k<ycoords.Count;k++)
                                {
                                    Vector2 v = new Vector2(locX, position.Y + ycoords[k]);
                                    HoleView hole = new HoleView(CamParent.PieceView,
                                                                 containingProfile.FaceType,
                                                                 editor.CreateHole.HoleType,
                                                                 editor.CreateHole.Diameter.Millimeters,
                                                                 v,
                                                                 editor.CreateHole.SlotLength,
                                                                 editor.CreateHole.SlotHeight,
                                                                 editor.CreateHole.SlotAngleRadians,
                                                                 editor.CreateHole.Depth.Millimeters,
                                                                 editor.CreateHole.HeadDiameter.Millimeters,
                                                                 editor.CreateHole.CountersunkBored
                                                                 );


                                    // A pattern of nx X holes and ny Y offsets adds nx times ny
                                    // holes to the piece.
                                    CamParent.PieceView.Holes.Add(hole);
                                }

                            }
                        }

                        // Listeners are told only once, after the whole pattern has been added.
                        CamParent.OnHoleCreated(true);
                        // Converts the dialog position back to drawing coordinates by adding the
                        // profile offset, so relative-to-last entry works in the same space as the
                        // mouse.
                        mLastHolePos = createView.Position + containingProfile.ProfileOffset;
                        // The confirmed dialog view becomes the template for the next hole's
                        // defaults.
                        mLastHole = createView;
                    }
                    return true;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// A typed offset is added to the current reference point, so a reference point must
        /// already be set when a value is accepted; afterwards coordinate entry is closed and the
        /// hole prompt restored.
        /// </summary>
        void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                Vector2 enteredVector;
                if(AcceptTextEdit(out enteredVector))
                {
                    mSnapPoint = mReferencePoint.Value + enteredVector;
                    CreateNewHole(mSnapPoint);
                    SetCoordInputMode(CoordInputMode.None);
                    CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
                }
            }
            else if ( e.KeyCode == Keys.Escape)
            {
                // Escape leaves coordinate entry without creating a hole.
                SetCoordInputMode(CoordInputMode.None);
                CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Without a piece loaded there are no faces to hit, so input is ignored.
            if (CamParent.PieceView == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // When this click only fixes the reference point, the hole is created on a later
                // click or typed entry.
                if (SetReferencePoint(mSnapPoint))
                {
                    // need to enter end point
                    return;
                }

                CreateNewHole(mSnapPoint);
                CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (CamParent.PieceView == null)
            {
                return;
            }

            Vector2 mousePosDrawing = CamParent.PointToDrawing(e.Location);


            // A fresh query is built on each move; Draw reads it to show the snap marker.
            mSnapQuery = new SnapQuery();
            mSnapQuery.MousePosition = mousePosDrawing;

            if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
            {
                mSnapPoint = mSnapQuery.SnapPosition.Value;
            }
            else
            {
                mSnapPoint = mousePosDrawing;
            }
            
            // Requests a repaint so Draw shows the new snap marker and reference line.
            CamParent.Invalidate();

            UpdateEditorControl(mSnapPoint);

        }

        /// <summary>
        /// Shows the snap marker only when the last query found a snap position, and always draws
        /// the reference line to the current point.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
            {
                CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
            }

            DrawReferenceLine(graphics, mSnapPoint);
        }
        
        public override void OnToolActivate()
        {
            base.OnToolActivate();
            // Typed coordinates reach CoordsEditor_KeyDown through this subscription, which is
            // added on every activation.
            mCoordsEditor.KeyDown += new KeyEventHandler(CoordsEditor_KeyDown);
            CamParent.SetStatusText(CamViewerStrings.HolesPrompt);

        }

        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);

            // Relative-to-last entry takes the last confirmed hole as its reference and only does
            // so once a hole exists.
            if (mode == CoordInputMode.RelativeLast && mLastHolePos.HasValue)
            {
                SetReferencePoint(mLastHolePos.Value);
            }
        }

        public override bool HaveLastPoint()
        {
            return mLastHolePos.HasValue;
        }
    }
}
