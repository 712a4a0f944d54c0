/*
 * Turns a piece's full-length geometry into a shortened drawing. CalculateShortenedSections
 * collects the X positions of bends, edges, scribes, splits, holes and measurements. It widens and
 * merges them into kept sections and stores each section's shift in mDrawSections. CalculateLayout
 * reads those sections to size mDrawingScale and mDrawingBounds and stacks the displayed profiles
 * vertically. DrawPiece draws every profile once per section, clipped and shifted by that
 * section's offset, then draws dimensions, labels and the border over the whole view.
 * GetShrunkPosition and GetUnshrunkPosition map X between real and drawn coordinates with the same
 * section table, and the dimension helpers use them to place lines while labelling true lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using TALLENEX.StruCam;
using TALLENEX.Shared.Geometry;
using System.Windows.Forms;
using TALLENEX.Applications.Cam;
using TALLENEX.Applications.Cam.Calculator;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Controls;
using Infragistics.Win;
using System.Drawing.Drawing2D;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        /// <summary>
        /// Builds mDrawSections, the parts of the piece kept in a shortened drawing. Each feature X
        /// range is clamped to the piece, widened by DistanceBetweenSections on both sides, sorted
        /// and merged. Gaps are then closed or shared out until the kept length reaches
        /// desiredLength. Each section's Offset is the total length cut away before it, so a real X
        /// in that section draws at X minus Offset.
        /// </summary>
        public void CalculateShortenedSections(float desiredLength)
        {
            // ensure that any re-calcs are done with the full lenth profile
            mDesiredDisplayLength = desiredLength;

            // With shortening off, one section spans the web-front profile width and no Offset is
            // set on it.
            if (mDisableShortenedSections)
            {
                // We've specificly been requested to show a full length piece only
                mDrawSections.Clear();
                DrawSection d = new DrawSection();
                d.Start = 0;
                d.End = (float)GetProfileView(FaceType.WebFront).ProfileSize.X;
                mDrawSections.Add(d);
                return;
            }

            // get a list of section that need to be no shorter than
            List<Pair<float, float>> list = new List<Pair<float, float>>();
            // Bends give their axis extent; Min and Max make the range run low to high whatever
            // the axis direction.
            foreach (BendView bv in mBends)
            {
                // some pieces have bends with the start and end in reverse order
                var bendStart = Math.Min(bv.BendAxisStart.X, bv.BendAxisEnd.X);
                var bendEnd = Math.Max(bv.BendAxisStart.X, bv.BendAxisEnd.X);

                list.Add(new Pair<float, float>((float)bendStart, (float)bendEnd));
            }
            // Each profile's solid outline adds its edge intervals.
            foreach (ProfileView pv in mProfileViews)
            {
                list.AddRange(GetEdgeIntervals(pv.SolidGeometry));
            }
            foreach (Scribe scribe in mScribes)
            {
                // Scribe contours are tessellated into points, and each point the filter keeps
                // adds a zero-width range at its X.
                var points = scribe.Parts.SelectMany(x => x.Contour.GetTessellatedPoints()).Select(y => new PointF((float)y.X, (float)y.Y)).ToArray();
                list.AddRange(GetFeaturesIncHorizontal(points));

                // Text with an empty name or a name starting with '$' adds nothing; other text
                // pins its insertion X.
                if (scribe.Text != null && !(string.IsNullOrEmpty(scribe.Text.Name)) && !scribe.Text.Name.StartsWith("$"))
                {
                    list.Add(new Pair<float, float>((float)scribe.Text.Position.X, (float)scribe.Text.Position.X));
                }
            }
            foreach (Split s in mSplits)
            {
                // Split points are gathered in order and go through the same point filter as
                // scribes.
                List<Vector2> points = new List<Vector2>();
                foreach (SplitPoint point in s.Points)
                {
                    points.Add(point.Position);
                }
                var pointsF = points.Select(x => new PointF((float)x.X, (float)x.Y)).ToArray();

                list.AddRange(GetFeaturesIncHorizontal(pointsF));
            }
            foreach (HoleView hole in mHoles)
            {
                // Holes keep their whole bounding width, so no cut can pass through a hole.
                RectangleF r = hole.GetBoundingRectangle();

                list.Add(new Pair<float, float>(r.Left, r.Right));
            }
            foreach (Measurement m in mMeasurements)
            {
                // Measurements pin only their two end X values, so the span between them can still
                // be cut.
                list.Add(new Pair<float, float>((float)m.StartPosition.X, (float)m.StartPosition.X));
                list.Add(new Pair<float, float>((float)m.EndPosition.X, (float)m.EndPosition.X));
            }
            // clamp the ranges to the piece length
            for (int i = 0; i < list.Count; i++)
            {
                Pair<float, float> p = list[i];
                // Clamping keeps features outside the piece from pushing a range past its ends,
                // and the widening that follows adds margin. Taking DistanceBetweenSections as 10
                // in a 1000-long piece, a hole spanning 100..120 becomes 90..130 and a bend at 500
                // becomes 490..510.
                p.First = (float)(MathHelper.Clamp(p.First, 0, mPieceLength));
                p.Second = (float)(MathHelper.Clamp(p.Second, 0, mPieceLength));

                p.First -= DistanceBetweenSections;
                p.Second += DistanceBetweenSections;

                list[i] = p;
            }
            // sort them
            list.Sort(delegate(Pair<float, float> x, Pair<float, float> y) { return x.First.CompareTo(y.First); });
            // The added leading range from -50 and trailing range up to the piece length plus
            // DistanceBetweenSections keep both piece ends in view. In the example the list
            // becomes (-50,90), (90,130), (490,510), (510,1010).
            if (list.Count > 0)
            {
                list.Insert(0, new Pair<float, float>(-50, list[0].First));
                list.Add(new Pair<float, float>(list[list.Count - 1].Second, (float)mPieceLength + DistanceBetweenSections));
            }

            // merge ranges
            for (int i = 0; i < list.Count - 1; i++)
            {
                var a = list[i];
                var b = list[i + 1];
                // Neighbours closer than DistanceBetweenSections are joined, and i is stepped back
                // so the grown range is tested against the next one. The example gives (-50,130)
                // and (490,1010): 90 >= 80 and 510 >= 500 merge, but 130 < 480 does not.
                if (a.Second >= b.First - DistanceBetweenSections)
                {
                    a.Second = Math.Max(a.Second, b.Second);
                    list[i] = a;
                    list.RemoveAt(i + 1);
                    i--;
                }
            }
            // make a full length display
            float currentLength = list.Sum(x => x.Second - x.First) - 100;
            // Each pass closes the smallest gap if that does not overshoot desiredLength;
            // otherwise the shortfall is shared over all gaps and the loop ends.
            while (currentLength < desiredLength)
            {
                // find the smallest gap between 2 range gap
                float smallestGap = 0;
                int smallestGapIndex = -1;
                for (int i = 0; i < list.Count - 1; i++)
                {
                    var a = list[i];
                    var b = list[i + 1];
                    var gap = new Pair<float, float>(a.Second, b.First);
                    var gapSize = gap.Second - gap.First;
                    // The first pair seeds the minimum; with a single range there is no pair and
                    // the index stays -1.
                    if (gapSize < smallestGap || smallestGapIndex == -1)
                    {
                        smallestGap = gapSize;
                        smallestGapIndex = i;
                    }
                }
                if (smallestGapIndex == -1)
                {
                    // force to exit so we don't hang in a loop
                    break;
                }
                // A gap is closed only while the total stays within desiredLength; closing it adds
                // its full width to the kept length.
                if (currentLength + smallestGap <= desiredLength)
                {
                    // merge 
                    var a = list[smallestGapIndex];
                    a.Second = list[smallestGapIndex + 1].Second;
                    list[smallestGapIndex] = a;
                    list.RemoveAt(smallestGapIndex + 1);
                    currentLength += smallestGap;
                }
                else { 
                    // add extra, distributed
                    int regions = list.Count-1;
                    // Each gap is narrowed from both sides by half its share. With desiredLength
                    // 800 the example lacks 200 over one gap, so spread is 100, giving (-50,230)
                    // and (390,1010).
                    float amountRequired = desiredLength - currentLength;
                    float spread = (amountRequired / (2 * regions));
                    for (int i = 0; i < list.Count; i++)
                    {
                        var p = list[i];
                        // The first range keeps its start and the last keeps its end, so only
                        // interior boundaries move.
                        if(i>0)p.First -= spread;
                        if(i<list.Count-1)p.Second += spread;
                        list[i] = p;
                    }
                    break;
                }
            }
            
            // convert to a display map
            mDrawSections.Clear();
            // Offset accumulates every cut gap. In the example, the second section gets 390 - 230
            // = 160, so X 390 draws at 230. With section lines shown, DistanceBetweenSections is
            // taken off, giving 150 and a drawn gap of that width between the sections.
            float offset = 0;
            float lastEnd = 0;
            foreach (Pair<float, float> p in list)
            {
                DrawSection d = new DrawSection();
                d.Start = p.First;
                d.End = p.Second;
                // lastEnd of 0 marks that no section has been placed yet, so the first section's
                // offset stays 0.
                if (lastEnd != 0)
                {
                    offset += (d.Start - lastEnd);
                    if (mDisplaySectionLines)
                    {
                        offset -= DistanceBetweenSections;
                    }
                }
                d.Offset = offset;
                mDrawSections.Add(d);
                lastEnd = d.End;
            }
        }
        /// <summary>
        /// Yields a zero-width range at each interior point where the path turns, meaning the cross
        /// product magnitude is above 0.1. Every fifth index is also yielded, so long straight runs
        /// still get periodic features. The first and last points are never yielded, and arrays of
        /// fewer than three points yield nothing.
        /// </summary>
        IEnumerable<Pair<float, float>> GetFeatures(PointF[] points)
        {
            for (int i = 1; i < points.Length - 1; i++)
            {
                float cross = MathHelper.GetCrossProduct(points[i - 1], points[i], points[i + 1]);
                if (Math.Abs(cross) > 0.1 || i % 5 == 0)
                {
                    yield return new Pair<float, float>(points[i].X, points[i].X);
                }
            }
        }
        /// <summary>
        /// Like the point overload of GetFeatures, but a point also counts when its Y differs from
        /// either neighbour's. Points whose X equals both neighbours' X are skipped outright.
        /// Points rejected by the test have their cross product written to the console.
        /// </summary>
        IEnumerable<Pair<float, float>> GetFeaturesIncHorizontal(PointF[] points)
        {
            for (int i = 1; i < points.Length - 1; i++)
            {
                if (points[i - 1].X == points[i].X && points[i].X == points[i + 1].X)
                {
                    // centre point of a horizontal line
                    continue;
                }
                float cross = MathHelper.GetCrossProduct(points[i-1], points[i], points[i+1]);
                if (Math.Abs(cross) > 0.1 || points[i].Y != points[i - 1].Y || points[i].Y != points[i + 1].Y || i % 5 == 0)
                { 
                    yield return new Pair<float, float>(points[i].X, points[i].X);
                }
                else
                {
                    Console.WriteLine(cross);
                }
            }
        }
        /// <summary>
        /// Yields the start X of each segment that carries merged-line data, but only the first of
        /// a run of consecutive corner segments. It then yields the end X of the last segment.
        /// Segments without merged lines are skipped without ending a corner run. At least one
        /// segment is needed, because the final yield reads the last element.
        /// </summary>
        IEnumerable<Pair<float, float>> GetFeatures(IList<Segment2DWithLineMerge> solid)
        {
            bool corner = false;
            bool previousWasCorner = false;
            for (int i = 0; i < solid.Count; ++i)
            {
                Segment2DWithLineMerge seg = solid[i];
                if(seg.MergedLines == null)
                    continue;
                MergedLineInfo line = (seg.MergedLines as MergedLineInfo);

                PointF lineStart = line.StartPoint;
                PointF lineEnd = line.EndPoint;

                corner = seg.IsMergedLineCorner;
                if (corner){
                    if (!previousWasCorner)
                    {
                        yield return new Pair<float,float>(lineStart.X, lineStart.X);
                    }
                }
                else
                {
                    yield return new Pair<float, float>(lineStart.X, lineStart.X);
                }
                previousWasCorner = corner;
            }
            yield return new Pair<float, float>(solid[solid.Count-1].EndPoint.X, solid[solid.Count-1].EndPoint.X);
            yield break;
        }
        /// <summary>
        /// Returns the vertex extent measured from a box that always includes the origin, because
        /// min and max start at zero. Vertices with X from 10 to 50 therefore give width 50, not
        /// 40. With no profile data the size is zero.
        /// </summary>
        Vector2 GetShapeProfileSize()
        {
            ShapeProfile profile = mOriginalPiece.ShapeProfileData;

            Vector2 min = Vector2.Zero;
            Vector2 max = Vector2.Zero;
            if (profile != null)
            {
                foreach (ShapeProfileVertex v in profile.Vertices)
                {
                    min.X = Math.Min(v.X, min.X);
                    min.Y = Math.Min(v.Y, min.Y);
                    max.X = Math.Max(v.X, max.X);
                    max.Y = Math.Max(v.Y, max.Y);
                }
            }

            return max - min;
        }
        /// <summary>
        /// Sets mDrawingScale, orders the profile views, stacks the displayed ones top to bottom
        /// and grows mDrawingBounds by a margin. Widths have the cut-away length removed, so the
        /// bounds match the drawn length rather than the real one.
        /// </summary>
        void CalculateLayout()
        {
            mDrawingBounds = new RectangleF();

            float sumOfLongestLengths = 1000;

            float maxProfileLength = 1000;
            float totalDepth = 1000;

            // The last section's offset is the total length removed by shortening; without
            // sections, 1000 is used for all three values.
            if (mDrawSections.Count != 0)
            {
                sumOfLongestLengths = mDrawSections[mDrawSections.Count - 1].Offset;
                maxProfileLength = (float)mProfileViews.Max(x => x.ProfileSize.X) - sumOfLongestLengths;
                totalDepth = (float)mProfileViews.Sum(x => x.ProfileSize.Y);
            }
            // Scale is twice the larger of drawn length and stacked depth. For example, drawn
            // length 3000 and depth 600 give 6000, a 500 gap between profiles and a 300 border on
            // each side.
            mDrawingScale = (float)Math.Max(maxProfileLength, totalDepth) * 2;
            // calculate bounds
            float extendY = mDrawingScale / 12;

            float extendX_start = mDrawingScale / 20;
            float extendX_end = mDrawingScale / 20;
            float extendY_start = mDrawingScale / 20;
            float extendY_end = mDrawingScale / 20;

            // sort profiles in order of display
            mProfileViews = mProfileViews.OrderBy(x => x.FaceType).ToList();

            // Some pieces need the flanges shown differently
            if(this.ShapeType == ShapeType.ParallelFlangeChannels ||
                this.ShapeType == ShapeType.RolledSteelChannels){
                    // Channels keep the FaceType order already applied.
                    ;
            }else if(ShapeType == ShapeType.RightSquareAngle){
                // For whatever reason, both flanges are TP
                // This results in incorrect drawing of the 'R' flange
                ProfileView zw = mProfileViews[1];
                // Swapping indexes 1 and 3 needs at least four profile views.
                mProfileViews[1] = mProfileViews[3];
                mProfileViews[3] = zw;
            }else{
                mProfileViews = mProfileViews.OrderBy(x => x.FaceType).ToList();
            }

            // The swap is by list position after sorting and needs at least three views.
            if (mFirstAngleProjection)
            {
                // swap the first and third profiles
                ProfileView a = mProfileViews[0];
                mProfileViews[0] = mProfileViews[2];
                mProfileViews[2] = a;
            }

            bool first = true;
            // Only displayed views with a known face take space; each one after the first is
            // placed below the bounds so far plus extendY. The union with the initial empty
            // rectangle keeps the origin inside the bounds.
            foreach (ProfileView pv in mProfileViews.Where(x => (x.DisplayProfile) && (x.FaceType != FaceType.Unknown)))
            {
                Vector2 p = Vector2.Zero;
                if (!first)
                {
                    p = new Vector2(0, mDrawingBounds.Bottom + extendY);
                }
                else
                    first = false;

                pv.ProfileOffset = p;

                RectangleF bounds = new RectangleF(0, 0, (float)pv.ProfileSize.X, (float)pv.ProfileSize.Y);

                bounds.Offset((PointF)p);
                // Removing the cut length makes each view occupy its drawn length.
                bounds.Width -= sumOfLongestLengths;

                mDrawingBounds = RectangleF.Union(mDrawingBounds, bounds);
            }
            // add a border
            mDrawingBounds.X -= extendX_start;
            mDrawingBounds.Y -= extendY_start;
            mDrawingBounds.Width += (extendX_start + extendX_end);
            mDrawingBounds.Height += (extendY_start + extendY_end);

            UpdateFont();
        }
        internal Vector2 GetShrunkPosition(Vector2 position)
        {
            // Only X is shrunk; Y is unaffected by shortening.
            return new Vector2(GetShrunkPosition(position.X), position.Y);
        }
        /// <summary>
        /// Maps a real X to its drawn X, using the offset of the last section that starts at or
        /// before it. A position inside a cut gap is pulled to 25 past that section's end. With the
        /// example sections, 500 maps to 500 - 160 = 340 and 300 maps to 230 + 25 = 255. Positions
        /// before every section are returned unchanged.
        /// </summary>
        internal double GetShrunkPosition(double position)
        {
            for (int i = mDrawSections.Count - 1; i >= 0; i--)
            {
                if (position >= mDrawSections[i].Start)
                {
                    if (position > mDrawSections[i].End)
                    {
                        position = mDrawSections[i].End + 25;
                    }
                    return position - mDrawSections[i].Offset;
                }
            }
            return position;
        }
        /// <summary>
        /// Inverts GetShrunkPosition: the first section whose drawn end (End - Offset) is at or
        /// past the drawn X supplies the offset, so 340 gives 340 + 160 = 500. Past every section
        /// the last offset is used, and with no sections the value is returned unchanged.
        /// </summary>
        internal float GetUnshrunkPosition(float position)
        {
            for (int i = 0; i < mDrawSections.Count; i++)
            {
                var s = mDrawSections[i];
                if (position <= s.End - s.Offset)
                {
                    return position + s.Offset;
                }
            }
            if (mDrawSections.Count > 0)
            {
                return position + mDrawSections[mDrawSections.Count - 1].Offset;
            }
            else
                return position;
        }
        /// <summary>
        /// Draws a dimension between two real points: the printed length comes from the unshrunk
        /// delta, while the points are shrunk before drawing. For a vertical dimension linePos is
        /// an X and is shrunk too; for a horizontal one it is a Y. A null text prints the measured
        /// length.
        /// </summary>
        internal void DrawDimension(Graphics graphics, PointF point1, PointF point2, float linePos, DimensionDirection direction, DimensionTextPosition textPosition, string text)
        {
            // Delta is taken before shrinking, so the label shows the true distance across cut
            // sections.
            PointF delta = new PointF(point2.X - point1.X, point2.Y - point1.Y);

            point1.X = (float)GetShrunkPosition(point1.X);
            point2.X = (float)GetShrunkPosition(point2.X);

            if (direction == DimensionDirection.Vertical)
            {
                linePos = (float)GetShrunkPosition(linePos);
            }

            // Extension lines run this far past the dimension line.
            float hExtraDistance = mDrawingScale / 200;

            RectangleF sizeRect;            
            StringFormat drawFormat = new StringFormat();

            drawFormat.Alignment = StringAlignment.Center;

            // These are the measured points projected onto the dimension line.
            PointF pt1Extra = point1;
            PointF pt2Extra = point2;
            if (direction == DimensionDirection.Vertical)
            {
                pt1Extra.X = linePos;
                pt2Extra.X = linePos;
            }
            else
            {
                pt1Extra.Y = linePos;
                pt2Extra.Y = linePos;
            }
            float refLength = (float)new Vector2(pt1Extra.X - pt2Extra.X, pt1Extra.Y - pt2Extra.Y).Length();

            // Arrow size follows the font, is capped at a sixth of the line length and is then
            // multiplied by ViewScale; heads of 2 or less are left off.
            float arrowHeight = mDrawFont.Size / 4;
            if (arrowHeight > refLength / 6)
                arrowHeight = refLength / 6;
            arrowHeight *= ViewScale;
            // A zero-width pen draws one pixel wide whatever the transform.
            using (CustomLineCap arrow = new AdjustableArrowCap(arrowHeight, arrowHeight))
            using (Pen p = new Pen(Color.Black, 0))
            {
                if (arrowHeight > 2)
                {
                    p.CustomStartCap = arrow;
                    p.CustomEndCap = arrow;
                }
                graphics.DrawLine(p, pt1Extra, pt2Extra);

                // The caps are reset so the extension lines drawn with the same pen carry no
                // arrows.
                p.StartCap = LineCap.Flat;
                p.EndCap = LineCap.Flat;

                // sizeRect is taken before the overshoot moves the points, and its centre anchors
                // parallel text.
                sizeRect = new RectangleF(pt1Extra, new SizeF()).Expand(pt2Extra);

                p.DashPattern = DashDotPattern;

                if (direction == DimensionDirection.Vertical)
                {
                    // The overshoot and the text alignment both face away from the measured
                    // points, so the text sits on the outer side of the line.
                    if (linePos > point1.X)
                    {
                        pt1Extra.X += hExtraDistance;
                        pt2Extra.X += hExtraDistance;
                        drawFormat.LineAlignment = StringAlignment.Near;
                        drawFormat.Alignment = StringAlignment.Near;
                    }
                    else
                    {
                        pt1Extra.X -= hExtraDistance;
                        pt2Extra.X -= hExtraDistance;
                        drawFormat.LineAlignment = StringAlignment.Far;
                        drawFormat.Alignment = StringAlignment.Far;
                    }
                }
                else
                {
                    if (linePos > point1.Y)
                    {
                        pt1Extra.Y += hExtraDistance;
                        pt2Extra.Y += hExtraDistance;
                        drawFormat.LineAlignment = StringAlignment.Near;
                        drawFormat.Alignment = StringAlignment.Far;
                    }
                    else
                    {
                        pt1Extra.Y -= hExtraDistance;
                        pt2Extra.Y -= hExtraDistance;
                        drawFormat.LineAlignment = StringAlignment.Far;
                        drawFormat.Alignment = StringAlignment.Near;
                    }
                }

                graphics.DrawLine(p, pt1Extra, point1);
                graphics.DrawLine(p, pt2Extra, point2);
            }
            // The transform is restored after the text, so later drawing is not translated or
            // rotated.
            Matrix saved = graphics.Transform;
            if (textPosition == DimensionTextPosition.Parallel)
            {
                
                PointF midPoint = sizeRect.GetCentre();
                graphics.TranslateTransform(midPoint.X, midPoint.Y);
                drawFormat.Alignment = StringAlignment.Center;
            }
            else
            {
                // Other text is placed at the overshoot end beside the second point and centred
                // across the line.
                graphics.TranslateTransform(pt2Extra.X, pt2Extra.Y);
                drawFormat.LineAlignment = StringAlignment.Center;
            }

            // The text is turned 90 degrees to lie along a vertical line when parallel, or across
            // a horizontal line when perpendicular.
            if (direction == DimensionDirection.Vertical)
            {
                if (text == null)
                {
                    text = this.GetLengthString((float)Math.Abs(delta.Y));
                }
                if (textPosition == DimensionTextPosition.Parallel)
                {
                    graphics.RotateTransform(-90);
                }
            }
            else
            {
                if (text == null)
                {
                    text = this.GetLengthString((float)Math.Abs(delta.X));
                }
                if (textPosition == DimensionTextPosition.Perpendicular)
                {
                    graphics.RotateTransform(-90);
                }
            }

            graphics.DrawString(text, mDrawFont, Brushes.Black, PointF.Empty, drawFormat);

            graphics.Transform = saved;
        }

        /// <summary>
        /// Draws a sloped dimension from point1 to point2. An arc of radius half the length around
        /// point1 marks the angle, written in whole degrees, and the length is written along the
        /// line, offset sideways by textOffset. Length and angle come from real coordinates, while
        /// the points are drawn at shrunk X.
        /// </summary>
        internal void DrawAngledDimension(Graphics graphics, PointF point1, PointF point2, float textOffset)
        {
            Vector2 delta = (Vector2)point2 - (Vector2)point1;

            point1.X = (float)GetShrunkPosition(point1.X);
            point2.X = (float)GetShrunkPosition(point2.X);

            float length = (float)delta.Length();

            double angle = Math.Atan2(delta.Y, delta.X);
            float angleDegrees = (float)(angle * 180 / Math.PI);

            // (sin, -cos) is the unit normal to the line; at angle 0 it is (0, -1), so a
            // textOffset of 5 moves the extension lines and length text to Y - 5.
            Vector2 textOffsetV = new Vector2() { X = Math.Sin(angle), Y = -Math.Cos(angle) } * (double)textOffset;

            using (Pen p = new Pen(Color.Black, 0))
            {
                float radius = length / 2;

                RectangleF r = new RectangleF(0, 0, 2*radius, 2*radius);

                r.X = point1.X-radius;
                r.Y = point1.Y-radius;

                // The sweep runs from 0 degrees to the line's angle, so a negative angle sweeps
                // the other way.
                graphics.DrawArc(p, r, 0, angleDegrees);

                p.DashPattern = DashDotPattern;

                graphics.DrawLine(p, point1, point2);

                Vector2 extra1 = (Vector2)point1 + textOffsetV;
                Vector2 extra2 = (Vector2)point2 + textOffsetV;

                graphics.DrawLine(p, (PointF)extra1, point1);
                graphics.DrawLine(p, (PointF)extra2, point2);

                PointF anglePos = point1;
                // The angle label sits one full length from point1 along the half-angle direction.
                anglePos.X += length*(float)Math.Cos(angle / 2);
                anglePos.Y += length*(float)Math.Sin(angle / 2);

                StringFormat angleFormat = new StringFormat();
                angleFormat.Alignment = StringAlignment.Near;
                angleFormat.LineAlignment = StringAlignment.Center;
                
                graphics.DrawString(string.Format("{0:0}°", Math.Abs(angleDegrees)), this.mDrawFont, Brushes.Black, anglePos, angleFormat);

                PointF midPos = point1;
                // The length label goes at the middle of the line plus the sideways offset,
                // rotated to the line's angle; Far line alignment puts the bottom of the text at
                // that point.
                midPos.X += length / 2 * (float)Math.Cos(angle) + (float)textOffsetV.X;
                midPos.Y += length / 2 * (float)Math.Sin(angle) + (float)textOffsetV.Y;

                StringFormat lengthFormat = new StringFormat();
                lengthFormat.Alignment = StringAlignment.Center;
                lengthFormat.LineAlignment = StringAlignment.Far;

                string midString = string.Format("{0}", GetLengthString(length));
                DrawRotatedText(graphics, midString, Brushes.Black, midPos, lengthFormat, angleDegrees);
            }
        }

        /// <summary>
        /// Draws text at position, turned by rotation degrees, in mDrawFont, and restores the
        /// caller's transform afterwards.
        /// </summary>
        private void DrawRotatedText(Graphics graphics, string text, Brush brush, PointF position, StringFormat format, float rotation)
        {
            Matrix oldMat = graphics.Transform;

            graphics.TranslateTransform(position.X, position.Y);
            graphics.RotateTransform(rotation);
            graphics.DrawString(text, this.mDrawFont, Brushes.Black, PointF.Empty, format);

            graphics.Transform = oldMat;
        }
        
        /// <summary>
        /// Metric prints the raw value with two decimals, so 1234.5 becomes 1234.50. Otherwise the
        /// value is formatted through Length as feet and inches at mImperialPrecision.
        /// </summary>
        internal string GetLengthString(float value)
        {
            Length length = (Length)(double)value;
            if (mUnits == UnitsOfMeasurement.Metric)
            {
                return value.ToString("0.00");
            }
            else
            {
                return length.GetFeetAndInches(mImperialPrecision);
            }
        }

        /// <summary>
        /// Uses the same formatting for a Length, with the metric text taken from its Millimeters
        /// value.
        /// </summary>
        internal string GetLengthString(Length length)
        {
            double value = length.Millimeters;
            if (mUnits == UnitsOfMeasurement.Metric)
            {
                return value.ToString("0.00");
            }
            else
            {
                return length.GetFeetAndInches(mImperialPrecision);
            }
        }
        
        /// <summary>
        /// Renders the piece in view-sized pixels. One clipped pass per draw section draws the
        /// profile content, then a translucent red overlay of limits is blended in. Dimensions,
        /// labels, the border and cope labels are drawn over the whole view, each as drawPartsMask
        /// allows. Any exception ends the call quietly, keeping whatever was already drawn.
        /// </summary>
        internal void DrawPiece(Graphics graphics, DrawComponentParts drawPartsMask, int width, int height)
        {
            try
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                // Determine the dimension culling length
                double? cullDimensions = null;
                // Limits are drawn only when every selected hole has the same diameter, which is
                // passed as the culling length; no selection or mixed diameters leave it null.
                var activeHoles = mHoles.Where(x => x.Selected == true).Select(y => y.Diameter).Distinct().ToList();
                if (activeHoles.Count == 1)
                {
                    cullDimensions = (double)activeHoles[0];
                }

                foreach (var p in mProfileViews)
                    p.BeginPieceDraw();

                // Limits go to a separate bitmap of the view size so they can be tinted and
                // blended over the finished profiles.
                using (Bitmap bmp = new Bitmap(width, height))
                {
                    using (Graphics tempGraphic = Graphics.FromImage(bmp))
                    {
                        foreach (DrawSection section in mDrawSections)
                        {
                            // The section being drawn is recorded before its profiles draw.
                            mActiveDrawSection = section;
                            graphics.Transform = ViewTransform;


                            // The clip covers the section's drawn X range, from Start - Offset for
                            // End - Start, over the full height of the drawing bounds, so content
                            // from cut gaps is hidden.
                            RectangleF clipRect = mDrawingBounds;
                            clipRect.X = section.Start - section.Offset;
                            clipRect.Width = section.End - section.Start;

                            graphics.Clip = new Region(clipRect);

                            foreach (ProfileView p in mProfileViews.Where(x => x.DisplayProfile))
                            {
                                PointF offset = (PointF)p.ProfileOffset;

                                graphics.Transform = this.ViewTransform;

                                // Subtracting the section offset puts real X coordinates at their
                                // shortened places; offset 160 draws X 500 at 340.
                                graphics.TranslateTransform(offset.X - section.Offset, offset.Y);

                                bool displayProfileOrigins = drawPartsMask.HasFlag(DrawComponentParts.ProfileOrigins);
                                if (drawPartsMask.HasFlag(DrawComponentParts.Profiles)) p.DrawProfile(graphics, displayProfileOrigins);
                                if (drawPartsMask.HasFlag(DrawComponentParts.Stamps)) p.DrawStamp(graphics);
                                if (drawPartsMask.HasFlag(DrawComponentParts.Scribes)) p.DrawScribes(graphics);
                                if (drawPartsMask.HasFlag(DrawComponentParts.Splits)) p.DrawSplits(graphics);
                                if (drawPartsMask.HasFlag(DrawComponentParts.Holes)) p.DrawHoles(graphics);
                                if (mDisplayLimits && cullDimensions.HasValue)
                                {
                                    // The bitmap graphics copy the current transform and clip so
                                    // the limits line up with the profile.
                                    tempGraphic.Transform = graphics.Transform;
                                    tempGraphic.Clip = graphics.Clip;
                                    p.DrawLimits(tempGraphic, cullDimensions.Value);
                                }

                                // Bends are drawn only with the web-front profile.
                                if (p.FaceType == FaceType.WebFront) DrawBends(graphics, p.ProfileSize);
                                if (drawPartsMask.HasFlag(DrawComponentParts.CopeLabels)) p.DrawCopeLabels(graphics, Cope.TopBotSides);
                                List<PieceViewDebugRenderPrimitive> debugPrimitives = null;
                                Face faceKey = FaceTypeToStruCamFace[p.FaceType];
                                // Debug primitives are passed only when some exist for this face;
                                // otherwise null is passed.
                                if (mDebugRenderPrimitives != null && mDebugRenderPrimitives.ContainsKey(faceKey)) debugPrimitives = mDebugRenderPrimitives[faceKey];
                                p.DrawDebugRenderPrimitives(graphics, debugPrimitives);
                            }
                        }
                    }
                    graphics.ResetClip();

                    if (mDisplayLimits)
                    {
                        // The colour matrix keeps red, zeroes green and blue and halves alpha, so
                        // the limits appear as translucent red.
                        float[][] colorMatrixElements = { 
                           new float[] {1, 0, 0, 0, 0},
                           new float[] {0, 0, 0, 0, 0},
                           new float[] {0, 0, 0, 0, 0}, 
                           new float[] {0, 0, 0, 0.5f, 0},
                           new float[] {0, 0, 0, 0, 1}
                        };

                        ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
                        ImageAttributes imageAttr = new ImageAttributes();
                        imageAttr.SetColorMatrix(colorMatrix);

                        // The transform is reset so bitmap pixels map one to one onto the view.
                        graphics.ResetTransform();
                        graphics.DrawImage(bmp, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, imageAttr);
                    }

                    graphics.Transform = this.ViewTransform;
                }
                // The border rectangle is computed once, from the first call's view size, and
                // reused afterwards.
                if (mBorderRect == null)
                {
                    mBorderRect = GetBorderRect(mDrawingBounds, width, height);
                }


                // The projection label goes at the border's top-left for every shape except flat
                // sections.
                if (!(mShapeType == ShapeType.FlatSection))
                {
                    string angleString = CamViewerStrings.ThirdAngleProjection;
                    if (FirstAngleProjection)
                    {
                        angleString = CamViewerStrings.FirstAngleProjection;
                    }
                    graphics.DrawString(angleString, mDrawFont, Brushes.Black, mBorderRect.Value);
                }



                if (drawPartsMask.HasFlag(DrawComponentParts.Measurements)) DrawMeasurements(graphics);

                graphics.Transform = this.ViewTransform;

                // Smoothing and pixel offset go back to defaults for the section lines and
                // dimensions drawn after this point.
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;


                if (mDisplaySectionLines) DrawSectionLines(graphics);

                // No section offset is applied here, unlike in the clipped pass; DrawDimension and
                // DrawAngledDimension shrink X themselves.
                foreach (ProfileView p in mProfileViews.Where(x => x.DisplayProfile))
                {
                    PointF offset = (PointF)p.ProfileOffset;


                    graphics.Transform = this.ViewTransform;
                    graphics.TranslateTransform(offset.X, offset.Y);

                    if (drawPartsMask.HasFlag(DrawComponentParts.HoleDimensions)) p.DrawHoleDimensions(graphics);
                    if (drawPartsMask.HasFlag(DrawComponentParts.ProfileDimensions)) p.DrawProfileDimensions(graphics);
                    if (drawPartsMask.HasFlag(DrawComponentParts.FaceNameLabel)) p.DrawFaceNameLabel(graphics);
                }

                graphics.Transform = this.ViewTransform;




                // The quantity and mark label sits at the bottom-left of the border and is skipped
                // when the mark is empty.
                if (!string.IsNullOrEmpty(mOriginalPiece.Mark))
                {
                    StringFormat labelString = new StringFormat();
                    labelString.LineAlignment = StringAlignment.Far;
                    graphics.DrawString(string.Format(CamViewerStrings.QuantityAndMarkLabel, mOriginalPiece.Quantity, mOriginalPiece.Mark), mDrawFont, Brushes.Black, mBorderRect.Value, labelString);
                }

                if (mViewOnlyMode && drawPartsMask.HasFlag(DrawComponentParts.BorderArea))
                {
                    using (Pen p = new Pen(Color.Black, 0))
                    {
                        graphics.DrawRectangle(p, mBorderRect.Value);
                    }
                }

                // Draw left and right copes
                if (drawPartsMask.HasFlag(DrawComponentParts.CopeLabels))
                {
                    // Left and right cope labels are drawn once with the first section's offset
                    // and no clip, because the clip was reset earlier.
                    DrawSection d = mDrawSections.First();

                    mActiveDrawSection = d;

                    graphics.Transform = ViewTransform;
                    foreach (ProfileView p in mProfileViews.Where(x => x.DisplayProfile))
                    {
                        PointF offset = (PointF)p.ProfileOffset;

                        graphics.Transform = ViewTransform;
                        graphics.TranslateTransform(offset.X - d.Offset, offset.Y);

                        p.DrawCopeLabels(graphics, Cope.LeftRightSides);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a rectangle in drawing units, centred on bounds, with a width-to-height ratio of
        /// √2, the ISO A paper ratio. It is the largest such rectangle that fits the view less 4
        /// pixels, found by cutting the height 2 pixels at a time. For a 1004 x 804 view, heights
        /// from 800 down fail until 706, giving about 998.4 x 706 pixels divided by mViewScale. If
        /// no height fits, the full view size less 4 is used.
        /// </summary>
        private RectangleF GetBorderRect(RectangleF bounds, int viewWidth, int viewHeight)
        {
            float w = viewWidth - 4;
            float h = viewHeight - 4;

            PointF centre = bounds.GetCentre();

            centre.X -= w / mViewScale / 2;
            centre.Y -= h / mViewScale / 2;

            RectangleF ret = new RectangleF(centre, new SizeF(w / mViewScale, h / mViewScale));

            while (h > 0)
            {
                w = h * (float)Math.Sqrt(2);
                if (w <= viewWidth - 4)
                {
                    centre = bounds.GetCentre();

                    centre.X -= w / mViewScale / 2;
                    centre.Y -= h / mViewScale / 2;

                    ret = new RectangleF(centre, new SizeF(w / mViewScale, h / mViewScale));

                    break;
                }
                h -= 2;
            }

            return ret;
        }
    }
}
