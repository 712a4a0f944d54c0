using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using StruCam = TALLENEX.StruCam;
using DstvReader = TALLENEX.DstvReader;
using System.Drawing;
using TALLENEX.Shared.Geometry;
using TALLENEX.DSTV;
using TALLENEX.Applications.Cam.Geometry;
using System.IO;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Utility;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Wraps an <see cref="TALLENEX.StruCam.Piece"/> and provides the functionality and properties needed to
    /// display a piece on a 2D display.
    /// </summary>
    ///
    public partial class PieceView : IUnitsProvider
    {
        #region ViewSelect

        internal bool GetContainingFace(Vector2 point, out ProfileView containingProfile, out Face2D containingFace)
        {
            // When false is returned, both outputs are null.
            containingProfile = null;
            containingFace = null;
            ProfileView containingWeb = GetClosestFace(point.Y);
            if (containingWeb != null)
            {
                Vector2 relativePoint = point - containingWeb.ProfileOffset;
                foreach (Face2D face in containingWeb.SolidGeometry.Faces)
                {
                    // A small tolerance lets points lying on a face boundary count as inside that
                    // face.
                    if (face.PointInsideFace(relativePoint) || face.PointOnFaceEdge(relativePoint, 0.001))
                    {
                        containingProfile = containingWeb;
                        containingFace = face;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Given one of the faces, returns the distance to the opposite side.
        /// 
        /// Special case of symmetric shapes returns the thickness of a back facing
        /// web from the front facing web.
        /// </summary>
        /// 
        internal double GetDistanceToOppositeFace(FaceType face)
        {
            double thickness = 0.0;
            double width = 0.0;
            switch (mShapeType)
            {
                case TALLENEX.Applications.Cam.ShapeType.UniversalBeam:
                case TALLENEX.Applications.Cam.ShapeType.UniversalColumn:
                case TALLENEX.Applications.Cam.ShapeType.AsymmetricBeamSection:
                    thickness = mOriginalPiece.Section.WebThickness;
                    width = mOriginalPiece.Section.Depth;
                    break;
            }

            // Flange faces report the section depth and all others the web thickness. Shapes other
            // than the three beam types give 0 in both cases.
            if (face == FaceType.TopFlange || face == FaceType.BotFlange)
            {
                return width;
            }
            return thickness;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draw any 'bends' in the piece - these are just used to indicate to the user the bend angle in applications
        /// where we are unable to view the section geometry
        /// </summary>
        private void DrawBends(Graphics graphics, Vector2 faceSize)
        {
            using (Pen pen = new Pen(Color.Red, 1))
            {
                foreach (BendView bend in mBends)
                {
                    DrawBend(graphics, pen, bend, faceSize);
                }
            }
        }


        private void DrawBend(Graphics graphics, Pen pen, BendView bend, Vector2 faceSize)
        {
            int size = (int)(faceSize.Y / 16);
            int axisLength = (int)(faceSize.Y / 8);
            // The sign follows the axis direction, so the start is pulled back and the end pushed
            // forward along the axis by a sixteenth of the face height.
            int correction = bend.BendAxisStart.Y < bend.BendAxisEnd.Y ? size : -size; // Correct for the green graticule line thickness

            Point p1 = new Point((int)bend.BendAxisStart.X, (int)bend.BendAxisStart.Y - correction);
            Point p2 = new Point((int)bend.BendAxisEnd.X, (int)bend.BendAxisEnd.Y + correction);

            // Draw the main (parallel) axis line
            graphics.DrawLine(pen, p1, p2);

            // Draw the cross line at the start
            p1 = new Point((int)bend.BendAxisStart.X, (int)bend.BendAxisStart.Y - correction);
            // The start cross line points in -X and the end cross line in +X, so the two ticks
            // face opposite ways.
            p2 = new Point((int)bend.BendAxisStart.X - axisLength, (int)bend.BendAxisStart.Y - correction);
            graphics.DrawLine(pen, p1, p2);

            // Draw the line at the end (without the graticule vertical offset, since cross line is faceSize/2 long,
            // and the triangle is of length faceSize)
            p1 = new Point((int)bend.BendAxisEnd.X, (int)bend.BendAxisEnd.Y + correction);
            p2 = new Point((int)bend.BendAxisEnd.X + axisLength, (int)bend.BendAxisEnd.Y + correction);
            graphics.DrawLine(pen, p1, p2);
        }

        private void DrawMeasurements(Graphics graphics)
        {
            foreach (Measurement measurement in mMeasurements)
            {
                DrawMeasurement(graphics, measurement);
            }
            // restore the transformation
            graphics.Transform = ViewTransform;
        }

        /// <summary>
        /// Called from the UI when mouse is being move and we need to update the measurent before it is permanetnly saved
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="measurement"></param>
        internal void DrawMeasurement(Graphics graphics, Measurement measurement)
        {
            Vector2 start = measurement.StartPosition;
            Vector2 end = measurement.EndPosition;

            ProfileView profile = GetProfileView(measurement.Face);
            if (profile == null)
                return;
            PointF profileOffset = (PointF)profile.ProfileOffset;

            graphics.Transform = ViewTransform;
            graphics.TranslateTransform(profileOffset.X, profileOffset.Y);
            // The label length comes from the unshrunk positions, but the line is drawn between
            // the shrunk positions. A shortened piece still shows its real dimension.
            Vector2 diff = end - start;
            // Adjust for shrinking
            start.X = GetShrunkPosition((float)start.X);
            end.X = GetShrunkPosition((float)end.X);
            Vector2 diff2 = end - start;

            double shrunkLength = diff2.Length();

            Length length = (Length)diff.Length();
            if (measurement.Type == MeasurementType.Horizontal)
            {
                length = (Length)Math.Abs(measurement.StartPosition.X - measurement.EndPosition.X);
            }
            else if (measurement.Type == MeasurementType.Vertical)
            {
                length = (Length)Math.Abs(measurement.StartPosition.Y - measurement.EndPosition.Y);
            }

            // This is the left-hand perpendicular of the drawn line. A positive Offset moves the
            // dimension line to that side, and a negative Offset moves it to the other side.
            Vector2 normDiff = new Vector2(-diff2.Y, diff2.X);
            normDiff.Normalize();
            Vector2 sizeOffset = normDiff * measurement.Offset;

            // 'Creep' is the amount that the extension line goes beyond measuring line - should
            // be about 1/100 of the overall distance (important to show actual points and not
            // gaps)
            float creep = mDrawingScale / 200f;
            // The creep follows the sign of the offset, so the extension lines always overshoot
            // away from the measured points.
            if (measurement.Offset < 0)
                creep = -creep;

            float tipSize = mDrawFont.Size / 4;
            // The arrow tip is capped at a sixth of the drawn length so the two heads never
            // overlap on short dimensions. For example, a shrunk length of 30 caps the tip at 5
            // before view scaling.
            if (tipSize > (shrunkLength / 6))
            {
                tipSize = (float)shrunkLength / 6;
            }
            tipSize *= ViewScale;

            using (Pen axisPen = new Pen(Color.Black, 0))
            {
                using (CustomLineCap arrow = new AdjustableArrowCap(tipSize, tipSize))
                {
                    // Below 2 device units the arrow caps would be unreadable, so plain line ends
                    // are used.
                    if (tipSize > 2)
                    {
                        axisPen.CustomEndCap = arrow;
                        axisPen.CustomStartCap = arrow;
                    }
                    if (measurement.Type == MeasurementType.Aligned)
                    {
                        graphics.DrawLine(axisPen, (PointF)(start + sizeOffset), (PointF)(end + sizeOffset));
                    }
                    else if (measurement.Type == MeasurementType.Horizontal)
                    {
                        graphics.DrawLine(axisPen, (PointF)new Vector2(start.X, end.Y + measurement.Offset), (PointF)new Vector2(end.X, end.Y + measurement.Offset));
                    }
                    else if (measurement.Type == MeasurementType.Vertical)
                    {
                        graphics.DrawLine(axisPen, (PointF)new Vector2(end.X + measurement.Offset, start.Y), (PointF)new Vector2(end.X + measurement.Offset, end.Y));
                    }

                    // The same pen is reused for the dashed extension lines. The caps must be
                    // cleared here or they would also get arrows.
                    axisPen.DashPattern = DashPattern;
                    axisPen.EndCap = LineCap.NoAnchor;
                    axisPen.StartCap = LineCap.NoAnchor;

                    if (measurement.Type == MeasurementType.Aligned)
                    {
                        graphics.DrawLine(axisPen, (PointF)start, (PointF)(start + sizeOffset + normDiff * creep));
                        graphics.DrawLine(axisPen, (PointF)end, (PointF)(end + sizeOffset + normDiff * creep));
                    }
                    else if (measurement.Type == MeasurementType.Horizontal)
                    {
                        graphics.DrawLine(axisPen, (PointF)start, (PointF)new Vector2(start.X, end.Y + measurement.Offset + creep));
                        graphics.DrawLine(axisPen, (PointF)end, (PointF)new Vector2(end.X, end.Y + measurement.Offset + creep));
                    }
                    else if (measurement.Type == MeasurementType.Vertical)
                    {
                        graphics.DrawLine(axisPen, (PointF)start, (PointF)new Vector2(end.X + measurement.Offset + creep, start.Y));
                        graphics.DrawLine(axisPen, (PointF)end, (PointF)new Vector2(end.X + measurement.Offset + creep, end.Y));
                    }
                }
            }

            // Draw string showing the length
            PointF stringPos = (PointF)(0.5 * (start + end) + sizeOffset);
            if (measurement.Type == MeasurementType.Horizontal)
            {
                stringPos = (PointF)new Vector2(0.5 * (start.X + end.X), end.Y + measurement.Offset);
            }
            else if (measurement.Type == MeasurementType.Vertical)
            {
                stringPos = (PointF)new Vector2(end.X + measurement.Offset, 0.5 * (start.Y + end.Y));
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Far;

            // The rotation is applied only around the text, then undone so the caller's face
            // offset remains.
            Matrix savedTransform = graphics.Transform;
            graphics.TranslateTransform(stringPos.X, stringPos.Y);
            // Flipping the direction keeps the angle between -90 and 90 degrees, so aligned text
            // is never drawn upside down.
            if (diff2.X < 0)
                diff2 = -diff2;
            float angle = (float)(Math.Atan2(diff2.Y, diff2.X) * 180 / Math.PI);

            if (measurement.Type == MeasurementType.Horizontal)
            {
                angle = 0;
            }
            else if (measurement.Type == MeasurementType.Vertical)
            {
                angle = 90;
            }
            graphics.RotateTransform(angle);
            graphics.DrawString(GetLengthString(length), mDrawFont, Brushes.Black, PointF.Empty, stringFormat);
            graphics.Transform = savedTransform;
        }

        /// <summary>
        /// Draw all the section lines required to indicate differences in the profile being drawn from normal
        /// </summary>
        private void DrawSectionLines(Graphics graphics)
        {
            for (int i = 0; i < mDrawSections.Count; i++)
            {
                DrawSection section = mDrawSections[i];
                // Breaks go only between sections: the first section has no start line and the
                // last has no end line. With a single section, nothing is drawn.
                if (i != 0) DrawSectionLine(graphics, section.Start - section.Offset);
                if (i != mDrawSections.Count - 1) DrawSectionLine(graphics, section.End - section.Offset);
            }
        }

        /// <summary>
        /// Draw a line with the standard on-existing-part
        /// 
        /// Need to create a 'zig zag' for locations around the web
        /// </summary>
        private void DrawSectionLine(Graphics graphics, float xpos)
        {
            float creep = mDrawingScale / 200f;

            // Go through each of the profile parts, getting all the 'boundaries' of the profiles
            foreach (ProfileView profile in mProfileViews.Where(x => x.DisplayProfile))
            {
                List<float> zigZagPositions = new List<float>();

                // The web view offets and sizes don't include the notional profile
                // so we need to adjust for this
                double notionalWebOffset = mShapeType == ShapeType.AsymmetricBeamSection ? 0.5 * (mOriginalPiece.Section.Width - profile.ProfileSize.Y) : 0;

                float y1 = (float)profile.ProfileOffset.Y + (float)notionalWebOffset;
                float y3 = (float)profile.ProfileSize.Y + y1;
                float y2 = (y1 + y3) / 2f;

                float size = y3 - y1;

                // There are four positions: just outside each edge and a quarter of the size
                // either side of the centre. For example, y1 = 0 and y3 = 100 give -creep, 25, 75
                // and 100 + creep, so two zags appear.
                zigZagPositions.Add(y1 - creep);
                zigZagPositions.Add(y2 - size / 4);
                zigZagPositions.Add(y2 + size / 4);
                zigZagPositions.Add(y3 + creep);

                DrawSectionLine(graphics, xpos, zigZagPositions);
            }
        }

        /// <summary>
        /// Draw a line with the standard on-existing-part
        /// </summary>
        private void DrawSectionLine(Graphics graphics, float xpos, List<float> zigZagPositions)
        {
            // Draw the zig zag line
            float start = zigZagPositions[0];
            float end = zigZagPositions[zigZagPositions.Count - 1];
            float totalLength = end - start;
            // The zag height is a thirtieth of the total span, capped at 12. For example, a span
            // of 600 gives 12, and a span of 90 gives 3. The diagonal reaches three times that
            // width either side.
            float zag = Math.Min(totalLength / 30f, 12);
            float diag = zag * 3;

            using (Pen sectionPen = new Pen(Color.Gray, 0))
            {
                // Each segment stops a zag short of every interior point, leaving room for the zag
                // drawn at that point. The outer ends run fully to the first and last positions.
                for (int i = 0; i < zigZagPositions.Count - 1; i++)
                {
                    float p = zigZagPositions[i];
                    float pnext = zigZagPositions[i + 1];

                    // Draw the line for this segment - but do not go all the way to the ends
                    if (i == 0)
                        graphics.DrawLine(sectionPen, xpos, p, xpos, pnext - zag);
                    else if (i == zigZagPositions.Count - 2)
                        graphics.DrawLine(sectionPen, xpos, p + zag, xpos, pnext);
                    else
                        graphics.DrawLine(sectionPen, xpos, p + zag, xpos, pnext - zag);

                    // Draw the zag if this is not the last or first pair of points - 
                    // ie. for all the intermediate points
                    if (i != 0)
                    {
                        // These three strokes form the Z shape centred on point p, spanning from p
                        // - zag to p + zag.
                        graphics.DrawLine(sectionPen, xpos, p - zag, xpos + diag, p - zag / 2);
                        graphics.DrawLine(sectionPen, xpos - diag, p + zag / 2, xpos + diag, p - zag / 2);
                        graphics.DrawLine(sectionPen, xpos - diag, p + zag / 2, xpos, p + zag);
                    }
                }
            }
        }

        #endregion

        #region Cope picking

        internal void PickCopes(RectangleF rectangle, View2DControl.PickType pickType)
        {
            // The previous cope selection is cleared first, so each pick replaces it rather than
            // adding to it.
            mCope.ClearSelection();
            foreach (ProfileView profile in mProfileViews.Where(x => x.DisplayProfile))
            {
                profile.PickCopes(rectangle, pickType);
            }
        }

        #endregion

        #region Holes

        internal IEnumerable<HoleView> GetAllHolesInGroup(HoleViewGroup holeGroup)
        {
            List<HoleView> li = new List<HoleView>();
            foreach (HoleView hole in mHoles)
            {
                if (hole.Group == holeGroup)
                    li.Add(hole);
            }
            return li.AsEnumerable();
        }

        internal IEnumerable<ISelectable> PickFeatures(Controls.CamControl camControl, RectangleF rectangle, View2DControl.PickType pickType)
        {
            List<ISelectable> li = new List<ISelectable>();
            li.AddRange(PickScribes(rectangle, pickType));
            li.AddRange(PickHoles(rectangle, pickType));
            return li.AsEnumerable();
        }

        internal IEnumerable<ScribePart> PickScribes(RectangleF rectangle, View2DControl.PickType pickType)
        {
            List<ScribePart> li = new List<ScribePart>();
            foreach (ProfileView profile in mProfileViews)
            {
                li.AddRange(profile.PickScribes(rectangle, pickType));
            }
            return li.AsEnumerable();
        }

        // Looks at the currently selected holes and returns them, counting how many
        // groups are fully or partially selected and how many selected holes are in no group
        internal List<HoleView> GetSelectedHolesIdentifyingPartialGroupSelection(out int numPartialGroupsSelected, out int numFullGroupsSelected, out int numNonGroupHolesSelected, out List<HoleView> allHolesInSelectedGroups)
        {
            List<HoleView> selectedHoles = mHoles.Where(x => x.Selected).ToList();

            Dictionary<HoleViewGroup, IEnumerable<HoleView>> selectedHolesByGroup = new Dictionary<HoleViewGroup, IEnumerable<HoleView>>();

            numNonGroupHolesSelected = 0;

            allHolesInSelectedGroups = new List<HoleView>();
            foreach (HoleView selectedHole in selectedHoles)
            {
                if (selectedHole.Group == null)
                {
                    numNonGroupHolesSelected++;
                    continue;
                }

                // Each group's full hole list is fetched only once. Those holes are added to
                // allHolesInSelectedGroups a single time, even when several of a group's holes are
                // selected.
                if (!selectedHolesByGroup.ContainsKey(selectedHole.Group))
                {
                    IEnumerable<HoleView> holesInGroup = GetAllHolesInGroup(selectedHole.Group);
                    selectedHolesByGroup.Add(selectedHole.Group, holesInGroup);
                    allHolesInSelectedGroups.AddRange(holesInGroup);
                }
            }

            // Holes outside any group are counted separately and never add to either group count.
            numPartialGroupsSelected = numFullGroupsSelected = 0;

            // for each group, get all the holes in the group and if at lest one doesn't exist
            // in the selectedHoles, then its a partial group
            foreach (KeyValuePair<HoleViewGroup, IEnumerable<HoleView>> holesInSelectedGroups in selectedHolesByGroup)
            {
                IEnumerable<HoleView> holesInCurrentGroup = holesInSelectedGroups.Value;
                bool groupWasPartial = false;
                foreach (HoleView hole in holesInCurrentGroup)
                {
                    // One unselected member is enough to mark the whole group as partial.
                    if (!selectedHoles.Contains(hole))
                    {
                        groupWasPartial = true;
                        break;
                    }
                }

                if (groupWasPartial)
                    numPartialGroupsSelected++;
                else
                    numFullGroupsSelected++;
            }

            return selectedHoles;
        }

        internal IEnumerable<HoleView> PickHoles(RectangleF rectangle,
            View2DControl.PickType pickType)
        {
            List<HoleView> holes = new List<HoleView>();
            foreach (ProfileView profile in mProfileViews)
            {
                holes.AddRange(profile.PickHoles(rectangle, pickType));
            }

            foreach (HoleView hole in holes)
            {
                // The flag is cleared on directly picked holes, so only holes added through a
                // group below are marked as selected by grouping.
                hole.WasSelectedDueToGrouping = false; // will either be set or ignored
                hole.SelectedArray = true;
            }

            // Only point and cross picks expand to whole groups. Rectangle picks return just the
            // holes inside the rectangle.
            if (pickType == View2DControl.PickType.Point || pickType == View2DControl.PickType.Cross)
            {
                // add any holes in groups even if the need to be selected because of grouping
                // since point/cross picking can be used to resolve grouped holes that
                // overlap, we need to check if one or more of the holes are in a group
                // and if they are to add the other ones in the group too

                List<HoleViewGroup> groups = new List<HoleViewGroup>();
                foreach (HoleView hole in holes)
                {
                    // Each group is collected once so its members are not scanned repeatedly.
                    if (hole.Group != null && !groups.Contains(hole.Group))
                    {
                        groups.Add(hole.Group);
                    }
                }

                foreach (HoleViewGroup group in groups)
                {
                    IEnumerable<HoleView> holesInGroup = GetAllHolesInGroup(group);

                    foreach (HoleView hole in holesInGroup)
                    {
                        // Holes already picked directly are skipped, so no hole is added twice and
                        // directly picked holes keep their flag cleared.
                        if (!holes.Contains(hole))
                        {
                            hole.WasSelectedDueToGrouping = true;
                            hole.SelectedArray = true;
                            holes.Add(hole);
                        }
                    }
                }
            }
            return holes.AsEnumerable();
        }


        internal IEnumerable<HoleView> PickRearHoles(RectangleF rectangle, View2DControl.PickType pickType)
        {
            List<HoleView> holes = new List<HoleView>();
            foreach (ProfileView profile in mProfileViews)
            {
                holes.AddRange(profile.PickRearHoles(rectangle, pickType));
            }

            // Unlike PickHoles, this path never sets SelectedArray on the holes it returns.
            foreach (HoleView hole in holes)
                hole.WasSelectedDueToGrouping = false; // will either be set or ignored


            if (pickType == View2DControl.PickType.Point || pickType == View2DControl.PickType.Cross)
            {
                // add any holes in groups even if the need to be selected because of grouping
                // since point/cross picking can be used to resolve grouped holes that
                // overlap, we need to check if one or more of the holes are in a group
                // and if they are to add the other ones in the group too

                List<HoleViewGroup> groups = new List<HoleViewGroup>();
                foreach (HoleView hole in holes)
                {
                    if (hole.Group != null && !groups.Contains(hole.Group))
                    {
                        groups.Add(hole.Group);
                    }
                }

                foreach (HoleViewGroup group in groups)
                {
                    IEnumerable<HoleView> holesInGroup = GetAllHolesInGroup(group);

                    foreach (HoleView hole in holesInGroup)
                    {
                        if (!holes.Contains(hole))
                        {
                            hole.WasSelectedDueToGrouping = true;
                            holes.Add(hole);
                        }
                    }
                }
            }

            return holes.AsEnumerable();
        }

        #endregion

        #region New file

        /// <summary>
        /// Load a CAM file and returns the PieceView for the loaded file
        /// 
        /// If there is a problem, returns null
        /// </summary>
        internal static PieceView LoadCamFile(string filename, bool viewOnlyMode, bool showMessageBoxOnException = true)
        {
            // Check for DSTV extension
            if (filename.EndsWith(".nc", true, CultureInfo.InvariantCulture) ||
                filename.EndsWith(".nc1", true, CultureInfo.InvariantCulture))
            {
                // To display certain settings for DSTV files - load these each time we open a DSTV file
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
                string filePath = Path.Combine(path, "BIMReviewOptions.xml");
                SettingsFile settings = new SettingsFile(filePath);
                // These options are written to static settings, so they also apply to every DSTV
                // piece loaded afterwards.
                if (settings.Read())
                {
                    if (settings.HasKey("SquareHoleOrigin"))
                    {
                        DstvHole.SquareOrigin = (DstvHoleSettings.SquareHoleOrigin)settings["SquareHoleOrigin"];
                    }
                    if (settings.HasKey("DstvLength"))
                    {
                        DstvHeader.LengthOption = (LengthSettings.LengthOutput)settings["DstvLength"];
                    }
                }

                DstvReader.Reader dstvReader = new DstvReader.Reader();
                dstvReader.Read(filename);
                StruCam.Piece processedPiece = null;
                try
                {
                    processedPiece = dstvReader.Process();
                }
                catch (Exception e)
                {
                    // A message box appears only when requested and the exception carries a
                    // non-empty message. Processing then continues with a null piece.
                    if (showMessageBoxOnException && e.Message != null && e.Message.Length > 0)
                    {
                        MessageBox.Show(e.Message, CamViewerStrings.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                if (processedPiece != null)
                {
                    try
                    {
                        // The cope comment block is built from the DSTV header comments. Failures
                        // here or in the view constructor return null.
                        CopeCommentBlock copeCommentBlock = new CopeCommentBlock(dstvReader.DstvPiece.HeaderComments);
                        return new PieceView(processedPiece, copeCommentBlock, DisplayMode.Dstv, viewOnlyMode);
                    }
                    catch (Exception e)
                    {
                        if (showMessageBoxOnException && e.Message != null && e.Message.Length > 0)
                        {
                            MessageBox.Show(e.Message, CamViewerStrings.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return null;
                    }
                }

                // This message is reached whenever processing produced no piece. It does not
                // depend on showMessageBoxOnException.
                MessageBox.Show("TALLENEX.DstvReader: Error processing DSTV data", CamViewerStrings.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                StruCam.IO.CamFileStruCad camLoader = new StruCam.IO.CamFileStruCad();
                StruCam.Piece piece = new StruCam.Piece();
                try
                {
                    camLoader.Load(filename);
                    camLoader.Process(piece);
                }
                catch (Exception)
                {
                    // Any load or process failure on this path returns null without a message.
                    return null;
                }
                return new PieceView(piece, null, DisplayMode.StruCad, viewOnlyMode);
            }
        }

        /// <summary>
        /// Create an artificial PieceView for shows such as BIMFlorPlan.
        /// </summary>
        internal static PieceView CreateCamFile(string stockSize, string shape, List<double> parameters, double length)
        {
            return CreateCamFile(stockSize, shape, parameters, length, null);
        }

        internal static PieceView CreateCamFile(string stockSize, string shape, List<double> parameters, double length, List<Vector2> shapeProfilePoints)
        {
            StruCam.Piece piece = new StruCam.Piece();

            piece.Section.StockSize = stockSize;
            piece.Section.Shape = shape;
            piece.Section.Parameters = new List<double>(parameters);
            // The section is padded with zero parameters up to five, so code reading the first
            // five parameters finds a value. A longer list is kept as given.
            while (piece.Section.Parameters.Count < 5)
            {
                piece.Section.Parameters.Add(0);
            }
            piece.Length = length;

            if (shapeProfilePoints != null)
            {
                StruCam.ShapeProfile shapeProfile = new StruCam.ShapeProfile();
                foreach (var profilePoint in shapeProfilePoints)
                {
                    StruCam.ShapeProfileVertex vertex = new StruCam.ShapeProfileVertex();
                    vertex.X = profilePoint.X;
                    vertex.Y = profilePoint.Y;

                    shapeProfile.Vertices.Add(vertex);
                }
                piece.ShapeProfileData = shapeProfile;
            }

            // Fake the cuts to be square
            piece.WebMitres = (IList<double>)new List<double>()
            {
                0, // LeadingEdgeMitreAngle = 0
                0 // TrailingEdgeMitreAngle = 0
            };
            piece.FlangeMitres = (IList<double>)new List<double>()
            { 
                0,  // StartMitreAngle = 0
                0  // EndMitreAngle = 0
            };

            piece.Quantity = 1;

            // Make sure there are enough user attributes in
            piece.UserAttributes = new List<string>(50);
            // Fifty placeholder attributes are filled with the text "null" rather than null
            // references.
            for (int i = 0; i < 50; i++)
            {
                piece.UserAttributes.Add("null");
            }

            // Convert to view
            PieceView view = new PieceView(piece, null, DisplayMode.StruCad, false);
            // This runs after construction, so it acts on the profile views the constructor built
            // for the shape type.
            view.SetDummyProfiles();

            return view;
        }

        /// <summary>
        /// Sets the dummy profiles - called by code that creates PieceViews that are not actually
        /// derived from a valid piece (we don't call StruCam)
        /// </summary>
        private void SetDummyProfiles()
        {
            foreach (ProfileView profile in mProfileViews)
            {
                switch (mShapeType)
                {
                    // Right square angles mark the bottom flange and front web as dummy profiles.
                    case ShapeType.RightSquareAngle:
                        profile.DummyProfile = (profile.FaceType == FaceType.BotFlange ||
                                                profile.FaceType == FaceType.WebFront);
                        break;
                    // Flat sections mark every face except the two webs as dummy.
                    case ShapeType.FlatSection:
                        profile.DummyProfile = profile.FaceType != FaceType.WebFront &&
                                               profile.FaceType != FaceType.WebRear;
                        break;
                    // Both channel types mark only the front web as dummy.
                    case ShapeType.RolledSteelChannels:
                    case ShapeType.ParallelFlangeChannels:
                        profile.DummyProfile = profile.FaceType == FaceType.WebFront;
                        break;
                    // Tee sections mark only the bottom flange as dummy.
                    case ShapeType.TeeSection:
                        profile.DummyProfile = profile.FaceType == FaceType.BotFlange;
                        break;
                    default:
                        profile.DummyProfile = false;
                        break;
                }
            }
        }

        #endregion

        #region Support methods

        private void UpdateFont()
        {
            // The font size scales with the drawing scale. For example, a drawing scale of 1500
            // gives a 10-point font.
            mDrawFont = new Font(mFontFamily, mDrawingScale / 150);
        }

        #endregion

        #region Hole modification

        /// <summary>
        /// Delete a hole from this piece - assumes that this hole exists in the piece (DstvData)
        /// </summary>
        internal void DeleteHole(HoleView hole)
        {
            mHoles.Remove(hole);
        }

        #endregion

        #region Profile manipulation

        internal ProfileView GetClosestFace(double yCoordinate)
        {
            // Note: this doesn't work if any faces are dummy profiles
            List<ProfileView> profiles = mProfileViews.Where(x => x.DisplayProfile).ToList();
            // This relies on the displayed profiles being ordered by increasing Y offset. The last
            // face takes every point below the final split.
            for (int i = 0; i < profiles.Count - 1; i++)
            {
                // Bisect at the middle of the face and the next one
                ProfileView profile = profiles[i];
                ProfileView nextProfile = profiles[i + 1];
                // Bisect the gap between the bottom of this face and the top of the next one. For
                // example, offset 0 and size 100, with the next face at offset 140, gives a split
                // at (100 + 0 + 140) / 2 = 120.
                float midPoint = (float)(profile.ProfileSize.Y + profile.ProfileOffset.Y + nextProfile.ProfileOffset.Y) / 2;

                if (yCoordinate < midPoint)
                    return profile;
            }

            // Must be the last one (may be quadrant 3)
            if (profiles.Count > 0)
            {
                return profiles[profiles.Count - 1];
            }

            // This is reached only when no profile is displayed. Callers then get null.
            Debug.Assert(false, "GetClosestFace did not find any ProfileView surface!");
            return null; // should never happen?
        }

        internal void ConvertGlobalPointToProfilePoint(Vector2 globalPoint, out Vector2 profilePoint, out ProfileView profile)
        {
            profile = GetClosestFace(globalPoint.Y);
            profilePoint = new Vector2();
            // This assumes a face is found. With no displayed profile, GetClosestFace returns
            // null.
            profilePoint = globalPoint - profile.ProfileOffset;
        }

        internal Vector2 ConvertProfilePointToGlobalPoint(FaceType faceType, Vector2 profilePoint)
        {
            return ConvertProfilePointToGlobalPoint(GetProfileView(faceType), profilePoint);
        }

        internal Vector2 ConvertProfilePointToGlobalPoint(ProfileView profile, Vector2 profilePoint)
        {
            return profilePoint + profile.ProfileOffset;
        }

        internal Measurement CreateMeasurement(Vector2 startPosition, Vector2 endPosition, Vector2? linePosition, MeasurementType type)
        {
            // linePosition is used to indicate that a modification is needed
            // so the measurement will be returned with the offset modified slightly
            // Or type will be set to aligned
            Measurement measurement = new Measurement();

            if (linePosition != null)
            {
                Vector2 shrunkStart = GetShrunkPosition(startPosition);
                Vector2 shrunkEnd = GetShrunkPosition(endPosition);
                Vector2 shrunkPosition = GetShrunkPosition((Vector2)linePosition);

                measurement.Type = type;

                // If the shrunk endpoints differ by less than one unit in the measured axis, the
                // horizontal or vertical measurement becomes aligned. This avoids a zero-length
                // dimension.
                if (measurement.Type == MeasurementType.Horizontal)
                {
                    if (Math.Abs(shrunkStart.X - shrunkEnd.X) < 1)
                    {
                        measurement.Type = MeasurementType.Aligned;
                    }
                }
                else if (measurement.Type == MeasurementType.Vertical)
                {
                    if (Math.Abs(shrunkStart.Y - shrunkEnd.Y) < 1)
                    {
                        measurement.Type = MeasurementType.Aligned;
                    }
                }

                // The offset is computed from shrunk positions, matching the shrunk coordinates
                // used when drawing.
                if (measurement.Type == MeasurementType.Aligned)
                {
                    Vector2 diff = shrunkEnd - shrunkStart;
                    diff.Normalize();
                    Vector2 normDiff = new Vector2(-diff.Y, diff.X);
                    Vector2 diff2 = shrunkPosition - shrunkStart;
                    double sizeOffset = diff2 % normDiff;

                    measurement.Offset = sizeOffset;
                }
                else if (measurement.Type == MeasurementType.Horizontal)
                {
                    double maxY = Math.Max(shrunkStart.Y, shrunkEnd.Y);
                    double minY = Math.Min(shrunkStart.Y, shrunkEnd.Y);

                    // Use measure to start/end height or distance from the line if it is above,
                    // between or below the two endpoints
                    if (shrunkPosition.Y > maxY || shrunkPosition.Y < minY)
                    {
                        measurement.Offset = shrunkPosition.Y - shrunkEnd.Y;
                    }
                    else if (shrunkPosition.Y >= shrunkEnd.Y)
                    {
                        measurement.Offset = maxY - shrunkEnd.Y;
                    }
                    else if (shrunkPosition.Y < shrunkEnd.Y)
                    {
                        measurement.Offset = minY - shrunkEnd.Y;
                    }
                }
                else if (measurement.Type == MeasurementType.Vertical)
                {
                    double maxX = Math.Max(shrunkStart.X, shrunkEnd.X);
                    double minX = Math.Min(shrunkStart.X, shrunkEnd.X);

                    // Use measure to start/end height or distance from the line if it is above,
                    // between or below the two endpoints
                    if (shrunkPosition.X > maxX || shrunkPosition.X < minX)
                    {
                        measurement.Offset = shrunkPosition.X - shrunkEnd.X;
                    }
                    else if (shrunkPosition.X >= shrunkEnd.X)
                    {
                        measurement.Offset = maxX - shrunkEnd.X;
                    }
                    else if (shrunkPosition.X < shrunkEnd.X)
                    {
                        measurement.Offset = minX - shrunkEnd.X;
                    }
                }

            }

            // Check that the start and end are on the same profile - if not - bail out
            ProfileView profile = GetClosestFace((float)startPosition.Y);
            if (profile == null) return null; // should never happen
            if (GetClosestFace((float)endPosition.Y) != profile) return null;

            measurement.Face = profile.FaceType;
            // Positions are stored relative to the face and unshrunk. DrawMeasurement adds the
            // face offset back and reapplies shrinking.
            measurement.StartPosition = startPosition - profile.ProfileOffset;
            measurement.EndPosition = endPosition - profile.ProfileOffset;

            return measurement;
        }

        internal ProfileView GetProfileView(FaceType faceType)
        {
            // This returns the first view with the given face type, or null if there is none.
            return mProfileViews.Find(x => x.FaceType == faceType);
        }

        #endregion
    }
}
