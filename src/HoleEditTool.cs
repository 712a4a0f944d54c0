/*
 * Turns selected holes into editable groups of rectangular hole arrays separated by gaps, and
 * places the holes those groups describe on the current piece. Detection sorts the holes into
 * columns, and separately into rows, on a 0.1 tolerance. It then splits them into HoleArray and
 * HoleArrayGap components, keeping the column result when both passes succeed.
 * CalculateAllArrayPositions turns the hole edit control's group back into one HoleArrayLayout per
 * component, and placement creates holes from those layouts. Drawing outlines each layout and
 * marks the gaps with arrows. Mouse input, typed coordinates and the last placement point decide
 * where the group goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Shared by all members: mArrayLayout, the group in
    /// CamParent.HoleEditControl.HoleGroupProperties, and mCreatedHolesPerArray all use the same
    /// index per component, and the control's SelectedArrayIndex picks from that index.
    /// </summary>
    public class HoleEditTool : UserTool
    {
        /// <summary>
        /// Static, so it is shared by every instance and reflects whichever instance was activated
        /// or deactivated last.
        /// </summary>
        public static bool Active = false; // True when OnToolActivate() called and false when OnToolDeactivate() called.
        /// <summary>
        /// Drawing-space point the next placement uses; OnMouseMove sets it to the snapped position
        /// when a snap is found and to the raw cursor otherwise, and typed coordinates overwrite
        /// it.
        /// </summary>
        private Vector2 mSnapPoint = new Vector2();
        /// <summary>
        /// Stays null until the first mouse move, after which each move replaces it; Draw only
        /// shows it when it holds a snap position.
        /// </summary>
        private SnapQuery mSnapQuery = null;
        /// <summary>
        /// Face the holes are placed on; while it is Unknown,
        /// CreateHolesFromHoleEditControlGroupProperties does nothing, and OnToolActivate resets it
        /// to Unknown.
        /// </summary>
        private FaceType mSelectedFace = FaceType.Unknown;
        /// <summary>
        /// Drawing-space position of the last placed group, stored after each placement; it stays
        /// null until holes are first placed and then backs the RelativeLast coordinate mode.
        /// </summary>
        private Vector2? mLastHolePos = null;
        /// <summary>
        /// One layout per entry of the group's ComponentsCollection, in the same order; gap entries
        /// hold a single marker position instead of holes.
        /// </summary>
        private List<HoleArrayLayout> mArrayLayout = new List<HoleArrayLayout>();
        /// <summary>
        /// Holes created for each layout index, with an empty list for gaps, so index i here
        /// matches mArrayLayout[i] and SelectedArrayIndex.
        /// </summary>
        private List<List<HoleView>> mCreatedHolesPerArray = new List<List<HoleView>>();

        public CamControl CamParent { get { return mParentControl; } }
        public RectangleF CurrentHoleGroupBounds
        {
            get
            {
                // Starts from the first layout's bounds and grows it by the four corners of every
                // later layout, gap markers included; with no layouts the result is
                // RectangleF.Empty.
                RectangleF r = (mArrayLayout.Count == 0) ? RectangleF.Empty : mArrayLayout[0].Bounds;
                for (int i = 1; i < mArrayLayout.Count; i++)
                {
                    r = r.Expand(new PointF(mArrayLayout[i].Bounds.Left, mArrayLayout[i].Bounds.Top));
                    r = r.Expand(new PointF(mArrayLayout[i].Bounds.Right, mArrayLayout[i].Bounds.Top));
                    r = r.Expand(new PointF(mArrayLayout[i].Bounds.Left, mArrayLayout[i].Bounds.Bottom));
                    r = r.Expand(new PointF(mArrayLayout[i].Bounds.Right, mArrayLayout[i].Bounds.Bottom));
                }
                return r;
            }
        }

        /// <summary>
        /// Returns false, with null, Unknown and zero outputs, when the list is empty or when the
        /// holes differ in any property AreAllHolePropertiesTheSame compares; otherwise the result
        /// of DetectHoleArrays decides.
        /// </summary>
        public bool DetectHoleArrayGroupsFromHoleList(List<HoleView> holes, PieceView pieceView, out HoleViewGroup detectedGroups, out FaceType detectedArraysFace, out Vector2 detectedArraysOrigin)
        {
            detectedGroups = null;
            detectedArraysOrigin = Vector2.Zero;
            detectedArraysFace = FaceType.Unknown;

            if (holes.Count > 0)
            {
                if (AreAllHolePropertiesTheSame(holes))
                {
                    if (DetectHoleArrays(holes, pieceView, out detectedGroups, out detectedArraysFace, out detectedArraysOrigin))
                    {
                        HoleView hole = holes[0];
                        Vector2 p = hole.Position;
                    }
                }
            }

            return detectedGroups != null;
        }

        /// <summary>
        /// Runs two passes, columns first and then rows, and each pass builds a group only if its
        /// lines are evenly pitched and share a common start or end. The caller must pass at least
        /// one hole, because both passes index the first sorted hole. Returns the column group when
        /// it exists, else the row group.
        /// </summary>
        private bool DetectHoleArrays(List<HoleView> holes, PieceView pieceView, out HoleViewGroup detectedArrays, out FaceType detectedArraysFace, out Vector2 detectedArraysOrigin)
        {
            detectedArrays = null;
            detectedArraysOrigin = Vector2.Zero;
            detectedArraysFace = FaceType.Unknown;

            // Positions closer than this are treated as equal when grouping lines, comparing
            // pitches and testing shared ends.
            double pointTolerance = 0.1;

            HoleViewGroup grouping_lef_1 = null;
            HoleViewGroup grouping_bot_1 = null;
            Vector2 originLeft1 = Vector2.Zero;
            Vector2 originBottom1 = Vector2.Zero;
            FaceType faceLeft1 = FaceType.Unknown;
            FaceType faceBottom1 = FaceType.Unknown;

            // Reset HoleArrayLayout variable
            mArrayLayout.Clear();

            // Detect Groupings - Left->Right, Bottom to Top
            List<HoleView> holesLR = holes.OrderBy(x => x.Position.X).ToList();
            // Each inner list is one column of holes with near-equal X, sorted bottom to top by Y;
            // the outer list runs left to right.
            List<List<HoleView>> holeColumns = new List<List<HoleView>>();
            List<HoleView> detectedColumn = new List<HoleView>();
            // lastX is the X of the column's first hole, not of the previous hole, so the
            // tolerance is measured from the column start: holes at X 0, 0.08 and 0.16 give
            // columns {0, 0.08} and {0.16}.
            double lastX = holesLR[0].PositionX;
            foreach (HoleView hole in holesLR)
            {
                if (Math.Abs(hole.PositionX - lastX) <= pointTolerance)
                {
                    detectedColumn.Add(hole);
                }
                else
                {
                    // Add to holeColumns
                    if (detectedColumn.Count > 0)
                    {
                        // Sorting by Y inside the column lets later code read its first hole as
                        // the lowest and its last as the highest.
                        detectedColumn = detectedColumn.OrderBy(x => x.Position.Y).ToList();
                        holeColumns.Add(detectedColumn);
                    }
                    detectedColumn = new List<HoleView>();

                    lastX = hole.PositionX;
                    detectedColumn.Add(hole);
                }
            }
            // The loop only stores a column when the next one begins, so the column still being
            // filled is added here after the loop ends.
            if (!holeColumns.Contains(detectedColumn) && detectedColumn.Count > 0)
            {
                detectedColumn = detectedColumn.OrderBy(x => x.Position.Y).ToList();
                holeColumns.Add(detectedColumn);
            }

            // Find Min Y + Max Y for all holes
            double minY = holeColumns[0].First().PositionY;
            // Seeded from the first column and widened in the loop below to the lowest and highest
            // Y of all columns.
            double maxY = holeColumns[0].Last().PositionY;

            // Determine if the holeColumns are spaced evenly in Y direction
            bool spacedEvenlyY = true;
            // Each column is compared against its own first pitch only, so columns may differ from
            // one another; one uneven step in any column, for example pitches 5, 5, 7, clears
            // spacedEvenlyY for the whole pass.
            foreach (List<HoleView> holeCol in holeColumns)
            {
                minY = Math.Min(minY, holeCol.First().PositionY);
                maxY = Math.Max(maxY, holeCol.Last().PositionY);

                if (holeCol.Count > 1)
                {
                    double modalSpaceY = holeCol[1].PositionY - holeCol[0].PositionY;
                    for (int i = 2; i < holeCol.Count; i++)
                    {
                        double deltaY = holeCol[i].PositionY - holeCol[i - 1].PositionY;
                        if (Math.Abs(deltaY - modalSpaceY) > pointTolerance)
                        {
                            spacedEvenlyY = false;
                            break;
                        }
                    }
                }
            }

            bool firstYValuesDiffer = false;
            bool lastYValuesDiffer = false;
            foreach (List<HoleView> holeCol in holeColumns)
            {
                // firstYValuesDiffer becomes true when any column starts above the lowest Y, and
                // lastYValuesDiffer when any column ends below the highest Y.
                firstYValuesDiffer |= Math.Abs(holeCol.First().PositionY - minY) > pointTolerance;
                lastYValuesDiffer |= Math.Abs(holeCol.Last().PositionY - maxY) > pointTolerance;
            }

            // True when every column shares the bottom Y or every column shares the top Y; columns
            // with ranges 0–10 and 0–5 pass, while 0–10 and 2–8 fail.
            bool anyCommonY = !(firstYValuesDiffer && lastYValuesDiffer);
            // Bottom is chosen when all columns start at the same Y; otherwise Top, which at this
            // point means all columns end at the same Y.
            HoleViewGroup.VerticalAlignment alignment = firstYValuesDiffer ? HoleViewGroup.VerticalAlignment.Top : HoleViewGroup.VerticalAlignment.Bottom;

            // Both tests must pass; otherwise no column group is built and only the row pass below
            // can produce a result.
            if (spacedEvenlyY && anyCommonY)
            {
                // The first hole of the leftmost column is passed as the group's hole, and the
                // lowest Y of all columns sets the origin's Y.
                grouping_lef_1 = new HoleViewGroup(pieceView, holeColumns[0][0]);
                grouping_lef_1.ArrayVerticalAlignment = alignment;
                grouping_lef_1.ArrayOrderingAxis = HoleViewGroup.ArrayOrderAxis.XAxis;
                originLeft1 = new Vector2(holeColumns.First().First().Position.X, minY);
                faceLeft1 = holeColumns[0][0].Face;

                // create array
                int arraySizeX = 0;
                // arraySizeX counts the columns in the array being built, and arraySizeY is the
                // hole count every one of its columns must share.
                int arraySizeY = holeColumns[0].Count;
                // -1 marks that no step to this column exists yet, which is true only for the
                // first column; later it holds the X step from the previous column to the current
                // one.
                double lastGapX = -1.0;
                List<double> modalArrayGapX = new List<double>();
                List<double> modalArrayGapY = new List<double>();
                double modalGapX; double modalGapY;
                // The helper fills its fourth argument with X steps and its fifth with Y pitches,
                // so modalArrayGapY here collects X steps and modalArrayGapX collects Y pitches;
                // the out values come back in X, Y order. Example trace: columns at X 0, 10, 20,
                // 50, 60, each with three holes 5 apart, yield a 3×3 array, a gap of 30, then a
                // 2×3 array.
                UpdateModalArrayGapValuesInHoleColumns(holeColumns, 0, arraySizeX, modalArrayGapY, modalArrayGapX, out modalGapX, out modalGapY);
                for (int colIndex = 0; colIndex < holeColumns.Count; colIndex++)
                {
                    List<HoleView> curCol = holeColumns[colIndex];
                    // Step to the next column, or -1 on the last column; it becomes lastGapX once
                    // this column is done.
                    double nextGapX = (colIndex == holeColumns.Count - 1) ? -1.0 : holeColumns[colIndex + 1][0].PositionX - curCol[0].PositionX;

                    bool columnSizeDiffers = (curCol.Count != arraySizeY);
                    // Compares the step into this column with the modal step of the array so far;
                    // in the example, the step of 30 into X 50 against a mode of 10 closes the 3×3
                    // array.
                    bool gapXDiffers = (lastGapX != -1 && Math.Abs(lastGapX - modalGapX) > pointTolerance);
                    bool isLastColumn = (colIndex == holeColumns.Count - 1);
                    // Only the column's first Y pitch is checked, and only once the current array
                    // already holds a column.
                    bool pitchYDiffers = (arraySizeX > 0 && curCol.Count > 1 && Math.Abs((curCol[1].PositionY - curCol[0].PositionY) - modalGapY) > pointTolerance);

                    // A change in column height or Y pitch, or an X step that differs from the
                    // current array's modal step, closes the array built so far. The X step is
                    // then stored as a HoleArrayGap after that array.
                    if (columnSizeDiffers || gapXDiffers || pitchYDiffers)
                    {
                        // Add Array
                        HoleArray array = new HoleArray();
                        // A single-column array has no X pitch, so its X spacing is set to 0.
                        array.HoleSpacingX = (arraySizeX == 1) ? 0.0 : modalGapX;
                        array.HoleSpacingY = modalGapY;
                        array.NumHolesX = arraySizeX;
                        array.NumHolesY = arraySizeY;
                        // Without a parent control, units default to metric with an imperial
                        // precision of 16.
                        array.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                        array.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                        grouping_lef_1.ComponentsCollection.Add(array);

                        // Add Gap if necessary
                        if (lastGapX != -1)
                        {
                            // Break at any column after the first stores the step into that column
                            // as a gap; arrays closed here are therefore always followed by a gap
                            // component.
                            HoleArrayGap gap = new HoleArrayGap();
                            gap.Distance = lastGapX;
                            gap.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                            gap.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                            grouping_lef_1.ComponentsCollection.Add(gap);
                        }

                        // Reset counts
                        arraySizeX = 0;
                        // The new array starts at the current column, so its height is this
                        // column's count and its statistics restart from empty lists.
                        arraySizeY = curCol.Count;
                        modalArrayGapX.Clear();
                        modalArrayGapY.Clear();
                    }

                    if (colIndex != 0)
                    {
                        // Column 0 was already counted before the loop; after a reset, arraySizeX
                        // is 0 here, so the helper records the forward step from this column.
                        UpdateModalArrayGapValuesInHoleColumns(holeColumns, colIndex, arraySizeX, modalArrayGapY, modalArrayGapX, out modalGapX, out modalGapY);
                    }

                    // Increment arraySizeX for next column (or last column bits)
                    arraySizeX++;
                    // The last column always closes the array still open, including one just
                    // restarted at this column, which then holds a single column with X spacing 0.
                    if (isLastColumn)
                    {
                        // Add Array
                        HoleArray lastArray = new HoleArray();
                        lastArray.HoleSpacingX = (arraySizeX == 1) ? 0.0 : modalGapX;
                        lastArray.HoleSpacingY = modalGapY;
                        lastArray.NumHolesX = arraySizeX;
                        lastArray.NumHolesY = arraySizeY;
                        lastArray.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                        lastArray.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                        grouping_lef_1.ComponentsCollection.Add(lastArray);
                    }

                    // nextGapX was measured from this column's first hole to the next column's
                    // first hole; it becomes the step tested against the mode on the next pass.
                    lastGapX = nextGapX;
                }
            }

            // Row pass, mirroring the column pass with axes swapped: rows of near-equal Y sorted
            // by X, ordered bottom to top, each measured from its first hole's Y.
            List<HoleView> holesBT = holes.OrderBy(x => x.Position.Y).ToList();
            List<List<HoleView>> holeRows = new List<List<HoleView>>();
            List<HoleView> detectedRow = new List<HoleView>();
            double lastY = holesBT[0].PositionY;
            foreach (HoleView hole in holesBT)
            {
                if (Math.Abs(hole.PositionY - lastY) <= pointTolerance)
                {
                    detectedRow.Add(hole);
                }
                else
                {
                    // Add to holeRows
                    if (detectedRow.Count > 0)
                    {
                        detectedRow = detectedRow.OrderBy(x => x.Position.X).ToList();
                        holeRows.Add(detectedRow);
                    }
                    detectedRow = new List<HoleView>();

                    lastY = hole.PositionY;
                    detectedRow.Add(hole);
                }
            }
            if (!holeRows.Contains(detectedRow) && detectedRow.Count > 0)
            {
                detectedRow = detectedRow.OrderBy(x => x.Position.X).ToList();
                holeRows.Add(detectedRow);
            }

            // Find Min X + Max X for all holes
            double minX = holeRows[0].First().PositionX;
            double maxX = holeRows[0].Last().PositionX;

            // Determine if the holeRows are spaced evenly in X direction
            bool spacedEvenlyX = true;
            foreach (List<HoleView> holeRow in holeRows)
            {
                minX = Math.Min(minX, holeRow.First().PositionX);
                maxX = Math.Max(maxX, holeRow.Last().PositionX);
                
                if (holeRow.Count > 1)
                {
                    double modalSpaceX = holeRow[1].PositionX - holeRow[0].PositionX;
                    for (int i = 2; i < holeRow.Count; i++)
                    {
                        double deltaX = holeRow[i].PositionX - holeRow[i - 1].PositionX;
                        if (Math.Abs(deltaX - modalSpaceX) > pointTolerance)
                        {
                            spacedEvenlyX = false;
                            break;
                        }
                    }
                }
            }

            bool firstXValuesDiffer = false;
            bool lastXValuesDiffer = false;
            foreach (List<HoleView> holeRow in holeRows)
            {
                firstXValuesDiffer |= Math.Abs(holeRow.First().PositionX - minX) > pointTolerance;
                lastXValuesDiffer |= Math.Abs(holeRow.Last().PositionX - maxX) > pointTolerance;
            }

            bool anyCommonX = !(firstXValuesDiffer && lastXValuesDiffer);
            // Right is chosen when row starts differ, which with anyCommonX true means all rows
            // end at the same X; Left when all rows start at the same X.
            HoleViewGroup.HorizontalAlignment horizAlignment = firstXValuesDiffer ? HoleViewGroup.HorizontalAlignment.Right : HoleViewGroup.HorizontalAlignment.Left;

            if (spacedEvenlyX && anyCommonX)
            {
                grouping_bot_1 = new HoleViewGroup(pieceView, holeRows[0][0]);
                grouping_bot_1.ArrayHorizontalAlignment = horizAlignment;
                grouping_bot_1.ArrayOrderingAxis = HoleViewGroup.ArrayOrderAxis.YAxis;
                // Origin takes the smallest X over all rows and the Y of the lowest row.
                originBottom1 = new Vector2(minX, holeRows.First().First().Position.Y);
                faceBottom1 = holeRows[0][0].Face;

                // create array
                int arraySizeX1 = holeRows[0].Count;
                int arraySizeY1 = 0;
                double lastGapY = -1.0;
                List<double> modalArrayGapX = new List<double>();
                List<double> modalArrayGapY = new List<double>();
                double modalGapX, modalGapY;
                // Called with arraySizeY1 at 0, so the helper records the step from row 0 to row 1
                // and the X pitches of row 0.
                UpdateModalArrayGapValuesInHoleRows(holeRows, 0, arraySizeY1, modalArrayGapY, modalArrayGapX, out modalGapX, out modalGapY);
                for (int rowIndex = 0; rowIndex < holeRows.Count; rowIndex++)
                {
                    List<HoleView> curCol = holeRows[rowIndex];
                    double nextGapY = (rowIndex == holeRows.Count - 1) ? -1.0 : holeRows[rowIndex + 1][0].PositionY - curCol[0].PositionY;

                    bool columnSizeDiffers = (curCol.Count != arraySizeX1);
                    bool gapYDiffers = (lastGapY != -1 && Math.Abs(lastGapY - modalGapY) > pointTolerance);
                    bool isLastColumn = (rowIndex == holeRows.Count - 1);

                    // Rows close an array only on a change in hole count or in Y step; unlike the
                    // column pass, no X pitch test is made here.
                    if (columnSizeDiffers || gapYDiffers)
                    {
                        // Add Array
                        HoleArray array = new HoleArray();
                        array.HoleSpacingX = modalGapX;
                        // A single-row array has no Y pitch, so its Y spacing is set to 0.
                        array.HoleSpacingY = (arraySizeY1 == 1) ? 0.0 : modalGapY;
                        array.NumHolesX = arraySizeX1;
                        array.NumHolesY = arraySizeY1;
                        array.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                        array.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                        grouping_bot_1.ComponentsCollection.Add(array);

                        // Add Gap if necessary
                        if (lastGapY != -1)
                        {
                            HoleArrayGap gap = new HoleArrayGap();
                            gap.Distance = lastGapY;
                            gap.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                            gap.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                            grouping_bot_1.ComponentsCollection.Add(gap);
                        }

                        // Reset counts
                        arraySizeX1 = curCol.Count;
                        arraySizeY1 = 0;
                        modalArrayGapX.Clear();
                        modalArrayGapY.Clear();
                    }

                    if (rowIndex != 0)
                    {
                        UpdateModalArrayGapValuesInHoleRows(holeRows, rowIndex, arraySizeY1, modalArrayGapY, modalArrayGapX, out modalGapX, out modalGapY);
                    }

                    // Increment arraySizeY1 for next row (or last row bits)
                    arraySizeY1++;
                    if (isLastColumn)
                    {
                        // Add Array
                        HoleArray lastArray = new HoleArray();
                        lastArray.HoleSpacingX = modalGapX;
                        lastArray.HoleSpacingY = (arraySizeY1 == 1) ? 0.0 : modalGapY;
                        lastArray.NumHolesX = arraySizeX1;
                        lastArray.NumHolesY = arraySizeY1;
                        lastArray.Units = CamParent == null ? UnitsOfMeasurement.Metric : CamParent.Units;
                        lastArray.ImperialPrecision = CamParent == null ? 16 : CamParent.ImperialPrecision;

                        grouping_bot_1.ComponentsCollection.Add(lastArray);
                    }

                    lastGapY = nextGapY;
                }
            }

            // When both passes produce a group the column result is used, so the row group only
            // shows up when the column test fails.
            if (grouping_lef_1 != null)
            {
                detectedArrays = grouping_lef_1;
                detectedArraysOrigin = originLeft1;
                detectedArraysFace = faceLeft1;
            }
            else if (grouping_bot_1 != null)
            {
                detectedArrays = grouping_bot_1;
                detectedArraysOrigin = originBottom1;
                detectedArraysFace = faceBottom1;
            }

            return detectedArrays != null;
        }

        /// <summary>
        /// Adds one column's figures to the running step lists and returns their modes. With
        /// arrayXSize 0, the forward step to the next column is recorded, or 0 on the last column.
        /// At 1 nothing is added, because that step is already in the list. From 2 on, the step
        /// back from the previous column is added, so each step between columns is counted once.
        /// </summary>
        private void UpdateModalArrayGapValuesInHoleColumns(List<List<HoleView>> holeColumns, int columnIndex, int arrayXSize, List<double> arrayGapsX, List<double> arrayGapsY, out double modeX, out double modeY)
        {
            if (arrayXSize == 0)
                arrayGapsX.Add((holeColumns.Count > columnIndex + 1) ? holeColumns[columnIndex + 1][0].PositionX - holeColumns[columnIndex][0].PositionX : 0.0);
            else if (arrayXSize > 1)
                arrayGapsX.Add((columnIndex > 0 && holeColumns.Count > columnIndex) ? holeColumns[columnIndex][0].PositionX - holeColumns[columnIndex - 1][0].PositionX : 0.0);

            // A column of one hole adds a 0 pitch; longer columns add every pitch between
            // neighbours, so a column of Y 0, 5, 10 adds 5 and 5.
            if (holeColumns[columnIndex].Count <= 1)
            {
                arrayGapsY.Add(0.0);
            }
            else
            {
                for (int i = 1; i < holeColumns[columnIndex].Count; i++)
                    arrayGapsY.Add(holeColumns[columnIndex][i].PositionY - holeColumns[columnIndex][i - 1].PositionY);
            }

            // Mode by exact value, with ties going to the smallest value; values are grouped
            // without the tolerance, so 10 and 10.05 count separately. An empty list yields 0.
            double? modalGapX = arrayGapsX
                .GroupBy(x => x)
                .OrderByDescending(x => x.Count()).ThenBy(x => x.Key)
                .Select(x => x.Key)
                .FirstOrDefault();

            double? modalGapY = arrayGapsY
                .GroupBy(x => x)
                .OrderByDescending(x => x.Count()).ThenBy(x => x.Key)
                .Select(x => x.Key)
                .FirstOrDefault();

            modeX = (!modalGapX.HasValue ? 0.0 : modalGapX.Value);
            modeY = (!modalGapY.HasValue ? 0.0 : modalGapY.Value);
        }

        /// <summary>
        /// Row version of the helper: arrayYSize chooses which Y step between rows is recorded in
        /// the same forward/none/backward pattern, and the current row supplies its X pitches.
        /// </summary>
        private void UpdateModalArrayGapValuesInHoleRows(List<List<HoleView>> holeRows, int rowIndex, int arrayYSize, List<double> arrayGapsX, List<double> arrayGapsY, out double modeX, out double modeY)
        {
            if (arrayYSize == 0)
                arrayGapsY.Add((holeRows.Count > rowIndex + 1) ? holeRows[rowIndex + 1][0].PositionY - holeRows[rowIndex][0].PositionY : 0.0);
            else if (arrayYSize > 1)
                arrayGapsY.Add((rowIndex > 0 && holeRows.Count > rowIndex) ? holeRows[rowIndex][0].PositionY - holeRows[rowIndex - 1][0].PositionY : 0.0);

            if (holeRows[rowIndex].Count <= 1)
            {
                arrayGapsX.Add(0.0);
            }
            else
            {
                for (int i = 1; i < holeRows[rowIndex].Count; i++)
                    arrayGapsX.Add(holeRows[rowIndex][i].PositionX - holeRows[rowIndex][i - 1].PositionX);
            }

            double? modalGapX = arrayGapsX
                .GroupBy(x => x)
                .OrderByDescending(x => x.Count()).ThenBy(x => x.Key)
                .Select(x => x.Key)
                .FirstOrDefault();

            double? modalGapY = arrayGapsY
                .GroupBy(x => x)
                .OrderByDescending(x => x.Count()).ThenBy(x => x.Key)
                .Select(x => x.Key)
                .FirstOrDefault();

            modeX = (!modalGapX.HasValue ? 0.0 : modalGapX.Value);
            modeY = (!modalGapY.HasValue ? 0.0 : modalGapY.Value);
        }

        private bool AreAllHolePropertiesTheSame(List<HoleView> holes)
        {
            // Starts true for exactly one hole and false for an empty list; with more holes every
            // hole is checked against the first.
            bool stillMatching = (holes.Count == 1);
            if (holes.Count > 1)
            {
                stillMatching = true;

                for (int i = 1; i < holes.Count; i++)
                {
                    // Type, diameter and face always have to match, and values are compared with
                    // exact equality rather than the detection tolerance.
                    bool matchingChecks = (holes[0].HoleType == holes[i].HoleType);
                    matchingChecks &= (holes[0].Diameter == holes[i].Diameter);
                    matchingChecks &= (holes[0].Face == holes[i].Face);

                    // Depth is only compared for countersunk and blind holes, so other types with
                    // different depths still match.
                    if (holes[0].HoleType == HoleType.CounterSunk || holes[0].HoleType == HoleType.BlindHole)
                    {
                        matchingChecks &= (holes[0].Depth == holes[i].Depth);
                    }

                    // The countersunk head and the slot geometry are compared only when the first
                    // hole is of the matching type.
                    if (holes[0].HoleType == HoleType.CounterSunk)
                    {
                        matchingChecks &= (holes[0].HeadDiameter == holes[i].HeadDiameter);
                        matchingChecks &= (holes[0].CounterSunkAngle == holes[i].CounterSunkAngle);
                        matchingChecks &= (holes[0].CountersunkBored == holes[i].CountersunkBored);
                    }
                    else if (holes[0].HoleType == HoleType.Slot || holes[0].HoleType == HoleType.SquareSlot)
                    {
                        matchingChecks &= (holes[0].SlotAngleRadians == holes[i].SlotAngleRadians);
                        matchingChecks &= (holes[0].SlotLength == holes[i].SlotLength);
                    }

                    if (!matchingChecks)
                    {
                        stillMatching = false;
                        break;
                    }
                }
            }

            return stillMatching;
        }

        /// <summary>
        /// Writes the detected group into the hole edit control and places its holes at
        /// detectedOrigin on detectedFace; a null group leaves everything unchanged.
        /// </summary>
        public bool CreateDetectedHoleGroups(HoleViewGroup detectedGroups, FaceType detectedFace, Vector2 detectedOrigin)
        {
            bool result = false;

            if (detectedGroups != null)
            {
                // Any pending typed-coordinate input is cancelled before placing.
                SetCoordInputMode(CoordInputMode.None);

                mSelectedFace = detectedFace;
                CamParent.HoleEditControl.HoleGroupProperties = detectedGroups;
                CreateHolesFromHoleEditControlGroupProperties(detectedOrigin);
            }

            return result;
        }

        /// <summary>
        /// Returns false and places nothing when the snap point lies on no face of the piece.
        /// </summary>
        public bool CreateHolesAtSnapPositionFromProperties()
        {
            bool wasSuccessful = false;

            ProfileView containingFace;
            Face2D containingRegion;

            if (CamParent.PieceView.GetContainingFace(mSnapPoint, out containingFace, out containingRegion))
            {
                mSelectedFace = containingFace.FaceType;

                // Subtracting the face's profile offset turns the drawing-space snap point into
                // the face-relative position that the group and its holes are stored in.
                Vector2 faceRelativePosition = mSnapPoint - containingFace.ProfileOffset;

                CreateHolesFromHoleEditControlGroupProperties(faceRelativePosition);

                wasSuccessful = true;
            }

            return wasSuccessful;
        }

        public void CreateHolesFromHoleEditControlGroupProperties(Vector2 position)
        {
            // Nothing happens while no face is selected. Every hole placed here is marked
            // Selected, so removing selected holes first lets repeated calls replace the previous
            // placement rather than add to it.
            if (mSelectedFace != FaceType.Unknown)
            {
                // remove previously placed holes
                CamParent.PieceView.Holes.RemoveAll(x => x.Selected);

                // Clear collection of holes created during initial placement
                mCreatedHolesPerArray.Clear();

                // get hole group properties
                CamParent.HoleEditControl.HoleGroupProperties.Position = position;
                // Position and face are written into the control's group before layouts are
                // computed, since CalculateAllArrayPositions reads the origin from there.
                CamParent.HoleEditControl.HoleGroupProperties.Face = mSelectedFace;


                // gather one time use information
                HoleViewGroup holeGroup = CamParent.HoleEditControl.HoleGroupProperties.Clone();

                HoleType holeType = holeGroup.HoleType;
                double diameter = holeGroup.Diameter;
                double depth = holeGroup.Depth;
                double headDiameter = holeGroup.HeadDiameter;
                bool countersunkBored = holeGroup.CountersunkBored;

                Vector2 slotEndPosition = new Vector2(holeGroup.SlotEndPosition.X - holeGroup.PositionX, holeGroup.SlotEndPosition.Y - holeGroup.PositionY);
                double slotLength = holeGroup.SlotLength;
                double slotHeight = holeGroup.SlotHeight;
                double slotAngleRadians = holeGroup.SlotAngleRadians;




                // Calculate the positions of the holes in every array

                CalculateAllArrayPositions();
                // Despite its name, this sums the position entries of every layout, the single
                // entry of each gap marker included; a total of 1 means one lone hole and no gaps.
                int totalArrayCount = 0;
                for (int i = 0; i < mArrayLayout.Count; i++)
                {
                    totalArrayCount += mArrayLayout[i].HolePositions.Count;
                }

                for (int arrayInd = 0; arrayInd < mArrayLayout.Count; arrayInd++)
                {
                    // Each layout gets a list, empty for gaps, so mCreatedHolesPerArray keeps the
                    // same indexes as mArrayLayout.
                    List<HoleView> holesCreated = new List<HoleView>();

                    if (mArrayLayout[arrayInd].ArrayType == typeof(HoleArray))
                    {
                        List<Vector2> arrayPositions = mArrayLayout[arrayInd].HolePositions;
                        for (int arrayPositionsIndex = 0; arrayPositionsIndex < arrayPositions.Count; arrayPositionsIndex++)
                        {
                            Vector2 relativePosition = arrayPositions[arrayPositionsIndex] + slotEndPosition;
                            HoleView pieceHole = new HoleView(CamParent.PieceView, mSelectedFace, holeType, diameter, arrayPositions[arrayPositionsIndex],
                                slotLength, slotHeight, slotAngleRadians, depth, headDiameter, countersunkBored);

                            // A lone hole is left ungrouped; with more positions, every hole
                            // shares the cloned group.
                            pieceHole.Group = (totalArrayCount <= 1) ? null : holeGroup;
                            pieceHole.Selected = true;
                            // Only the holes of the array picked in the control are flagged, so it
                            // can be shown apart from the rest of the group.
                            pieceHole.SelectedArray = (CamParent.HoleEditControl.SelectedArrayIndex == arrayInd);
                            CamParent.PieceView.Holes.Add(pieceHole);

                            holesCreated.Add(pieceHole);
                        }
                    }

                    mCreatedHolesPerArray.Add(holesCreated);
                }

                CamParent.HoleEditControl.RefreshPropertyGrid();
                // The grid is refreshed first so it shows the position just written, and the
                // parent is then told holes were created.
                CamParent.OnHoleCreated(false);

                // Store last point
                ProfileView profile = CamParent.PieceView.GetProfileView(mSelectedFace);
                // Adding the profile offset back stores the point in drawing space, where
                // SetCoordInputMode uses it as a reference point.
                mLastHolePos = position + profile.ProfileOffset;
            }
        }

        /// <summary>
        /// Rebuilds mArrayLayout from the control's group. The first loop lays components end to
        /// end along the ordering axis from 0. The second loop mirrors positions when the alignment
        /// asks for it, adds the group origin and sets the bounds. For the detection example, the
        /// 3×3 array gets X 0, 10, 20 and Y 0, 5, 10, the gap marker sits at (20, 0), and the 2×3
        /// array gets X 50, 60.
        /// </summary>
        private void CalculateAllArrayPositions()
        {
            mArrayLayout.Clear();

            HoleViewGroup groupProperties = CamParent.HoleEditControl.HoleGroupProperties;
            Vector2 origin = groupProperties.Position;
            double distanceX = 0;
            double distanceY = 0;
            double furthestX = 0;
            double furthestY = 0;

            // Each component restarts at 0 across the ordering axis, so every array in an
            // X-ordered group begins at Y 0.
            for (int i = 0; i < groupProperties.ComponentsCollection.Count; i++)
            {
                if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                    distanceY = 0.0;
                if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                    distanceX = 0.0;

                HoleArrayComponent currentComponent = groupProperties.ComponentsCollection[i];
                HoleArrayComponent prevComponent = (i > 0) ? groupProperties.ComponentsCollection[i - 1] : null;

                bool haveGapBeforeMe = (prevComponent != null && prevComponent is HoleArrayGap);

                // Add HoleArray arrangement
                if (currentComponent is HoleArray)
                {
                    HoleArray asArray = currentComponent as HoleArray;
                    // Arrays that follow another array directly are spaced one of their own
                    // pitches past the previous array's last hole; after a gap, the gap distance
                    // has already moved the position.
                    if (i != 0 && !haveGapBeforeMe)
                    {
                        // Add the hole spacing between consecutive arrays
                        if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                            distanceX += asArray.HoleSpacingX;
                        if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                            distanceY += asArray.HoleSpacingY;
                    }

                    List<double> xPositions = new List<double>();
                    List<double> yPositions = new List<double>();

                    // The running distance stops on the last hole rather than one pitch past it,
                    // so it ends at the array's far edge: 3 rows at pitch 5 end at 10.
                    for (int y = 0; y < asArray.NumHolesY; y++)
                    {
                        yPositions.Add(distanceY);

                        // Account for gaps
                        if (y != asArray.NumHolesY - 1) distanceY += asArray.HoleSpacingY;
                    }

                    for (int x = 0; x < asArray.NumHolesX; x++)
                    {
                        xPositions.Add(distanceX);

                        // Account for gaps
                        if (x != asArray.NumHolesX - 1) distanceX += asArray.HoleSpacingX;
                    }

                    // Positions are stored row by row, all X values for the lowest Y first.
                    List<Vector2> positions = new List<Vector2>();

                    for (int y = 0; y < yPositions.Count; y++)
                    {
                        for (int x = 0; x < xPositions.Count; x++)
                        {
                            Vector2 holePos = new Vector2(xPositions[x], yPositions[y]);
                            positions.Add(holePos);
                        }
                    }

                    HoleArrayLayout layout = new HoleArrayLayout();
                    layout.HolePositions = positions;
                    layout.ArrayType = typeof(HoleArray);

                    mArrayLayout.Add(layout);

                    // furthestX and furthestY hold the largest far edge reached by any array and
                    // are the mirror lines used in the second loop.
                    if (distanceX > furthestX)
                        furthestX = distanceX;
                    if (distanceY > furthestY)
                        furthestY = distanceY;
                }
                else if (currentComponent is HoleArrayGap)
                {
                    HoleArrayGap asGap = currentComponent as HoleArrayGap;

                    // Add container for bounds only
                    HoleArrayLayout gap = new HoleArrayLayout();
                    // The marker records where the gap starts; in the example, 3 columns at pitch
                    // 10 put it at (20, 0) before the 30 is added.
                    gap.HolePositions = new List<Vector2>() { new Vector2(distanceX, distanceY) };
                    gap.ArrayType = typeof(HoleArrayGap);

                    mArrayLayout.Add(gap);

                    if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                    {
                        distanceX += asGap.Distance;
                    }
                    else
                    {
                        distanceY += asGap.Distance;
                    }
                }
            }

            // recalculate bounds. Do negative alignment if need be ...
            for (int i = 0; i < mArrayLayout.Count; i++)
            {
                // Layout i is paired with component i, which relies on each component having added
                // exactly one layout in the first loop.
                HoleArrayComponent component = groupProperties.ComponentsCollection[i];
                if (component is HoleArray)
                {
                    List<Vector2> positions = mArrayLayout[i].HolePositions;
                    for (int p = 0; p < positions.Count; p++)
                    {
                        // In an X-ordered, bottom-aligned group, Y is mirrored about furthestY,
                        // and in a Y-ordered, right-aligned group X is mirrored about furthestX;
                        // with furthestY 10, a hole at 0 moves to 10 and one at 5 stays at 5.
                        Vector2 offset = positions[p];

                        // Reset offset + mirror if alignment is different
                        if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis &&
                            groupProperties.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Bottom)
                            offset.Y = furthestY - positions[p].Y;

                        // Reset offset + mirror if alignment is different
                        if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis &&
                            groupProperties.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Right)
                            offset.X = furthestX - offset.X;

                        // Add origin
                        offset += origin;

                        // Set array position
                        positions[p] = offset;
                    }

                    // Bounds are computed only after the mirror and the origin have been applied,
                    // so they are in face-relative coordinates.
                    mArrayLayout[i].RecalculateBounds();
                }
                else if (component is HoleArrayGap)
                {
                    HoleArrayGap gap = component as HoleArrayGap;
                    Vector2 origGapBounds = mArrayLayout[i].HolePositions[0];
                    Vector2 gapBoundsOffset = Vector2.Zero;
                    Vector2 gapBoundsSize = Vector2.Zero;
                    if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                    {
                        // The gap marker's cross-axis value is 0, since the running distance was
                        // reset at the gap, so this equals furthestY and the box spans the group's
                        // full height.
                        double furthestGapDistY = furthestY - origGapBounds.Y;
                        if (groupProperties.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Top)
                        {
                            gapBoundsOffset = origGapBounds;
                        }
                        else
                        {
                            gapBoundsOffset = new Vector2(origGapBounds.X, furthestY - furthestGapDistY);
                        }
                        // Box is the gap distance long and as tall as the group; in the example it
                        // starts at (20, 0) plus the origin, with size (30, 10).
                        gapBoundsSize = new Vector2(gap.Distance, furthestGapDistY);
                    }
                    else if (groupProperties.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                    {
                        double furthestGapDistX = furthestX - origGapBounds.X;
                        if (groupProperties.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Left)
                        {
                            gapBoundsOffset = origGapBounds;
                        }
                        else
                        {
                            gapBoundsOffset = new Vector2(furthestX - furthestGapDistX, origGapBounds.Y);
                        }
                        gapBoundsSize = new Vector2(furthestGapDistX, gap.Distance);
                    }

                    // Origin is added here because gap bounds were built from un-shifted marker
                    // positions.
                    mArrayLayout[i].SetGapBounds(gapBoundsOffset + origin, gapBoundsSize);
                }
            }
        }

        /// <summary>
        /// Handles the typed-coordinate editor. Enter, when the text is accepted in reference-point
        /// mode, places the holes at the entered offset; Escape cancels the input and returns to
        /// choosing a location.
        /// </summary>
        private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                Vector2 coords;
                if (AcceptTextEdit(out coords))
                {
                    if (CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.UPDATINGREFERENCEPOINT)
                    {
                        // Typed values are an offset from the reference point, not absolute
                        // coordinates.
                        mSnapPoint = mReferencePoint.Value + coords;
                        SetCoordInputMode(CoordInputMode.None);
                        CamParent.HoleEditControl.ResetArrayDefaults();
                        CamParent.HoleEditControl.EditPlacedHoleMode();
                        // Same sequence as a mouse placement, except the point comes from the
                        // typed offset.
                        CreateHolesAtSnapPositionFromProperties();
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                SetCoordInputMode(CoordInputMode.None);
                CamParent.HoleEditControl.SelectHoleLocatioMode();
            }
        }

        // Handle mouse clicks to set a reference point or place holes
        public override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button acts; without a parent or a piece the click is ignored.
            if (CamParent != null && CamParent.PieceView != null)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // If we are in a state in which a reference point can be selected and the user clicks on a snap,
                    // store its coordinates and position the mouse to get the next input (relative to that selection)

                    if (SetReferencePoint(mSnapPoint))
                    {
                        // When a reference point can be taken at the snap point, the click only
                        // stores it, and the next click or typed value places the holes relative
                        // to it.
                        CamParent.HoleEditControl.SelectUpdatingReferencePointMode();
                    }
                    else if (CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.SELECTLOCATION ||
                            CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.UPDATINGREFERENCEPOINT)
                    {
                        ProfileView containingProfile;
                        Face2D containingFace;
                        // Mode changes only when the point lies on a face, so clicking off the
                        // piece leaves the control in its current mode.
                        if (CamParent.PieceView.GetContainingFace(mSnapPoint, out containingProfile, out containingFace))
                        {
                            CamParent.HoleEditControl.ResetArrayDefaults();
                            CamParent.HoleEditControl.EditPlacedHoleMode();
                            CreateHolesAtSnapPositionFromProperties();
                            // Focusing the Position X entry lets the user refine the just-placed
                            // group straight from the grid.
                            CamParent.HoleEditControl.SelectPropertyGridItemByLabel(StruCadSystemStrings.PositionXCaption);
                        }
                    }
                }
            }
        }

        // Handle mouse movement to update the snap point
        public override void OnMouseMove(MouseEventArgs e)
        {
            // Runs a fresh snap query on each move, so the stored snap point follows the cursor
            // even when nothing snaps.
            if (CamParent.PieceView != null)
            {
                Vector2 cursorPosition = (Vector2)CamParent.PointToDrawing(e.Location);

                mSnapQuery = new SnapQuery();
                mSnapQuery.MousePosition = cursorPosition;

                if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
                {
                    mSnapPoint = mSnapQuery.SnapPosition.Value;
                }
                else
                {
                    mSnapPoint = cursorPosition;
                }

                // Redraw is requested after mSnapPoint is updated so Draw shows the new snap point
                // and reference line.
                CamParent.Invalidate(); // Basically asks for redrawing
                UpdateEditorControl(mSnapPoint);
            }
        }

        // Draw the snap result, reference line and array outlines while editing placed holes
        public override void Draw(Graphics graphics)
        {
            // Outlines appear only while placed or selected holes are being edited; in the other
            // modes this tool draws nothing.
            if (CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.EDITPLACEDHOLE
                || CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.EDITSELECTEDHOLEPROPERTIES)
            {
                if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
                {
                    CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
                }

                DrawReferenceLine(graphics, mSnapPoint);

                DrawArrays(graphics);
            }
        }

        /// <summary>
        /// Draws in client pixels, converting each drawing-space point through
        /// DrawingPointToClient. Array layouts get a rectangle and gaps get a double-headed arrow,
        /// with the selected component drawn in a thicker highlight pen. Components are read by the
        /// same index as mArrayLayout, so the group and the layouts must hold the same number of
        /// entries.
        /// </summary>
        private void DrawArrays(Graphics graphics)
        {
            // Transform is cleared because every point below is already converted to client
            // coordinates.
            graphics.ResetTransform();

            HoleViewGroup usedHoleGroup = CamParent.HoleEditControl.HoleGroupProperties;
            // Layouts are face-relative, so this face's profile offset is added to every rectangle
            // before drawing.
            ProfileView containingFace = CamParent.PieceView.GetProfileView(usedHoleGroup.Face);

            // Fetch values
            HoleType holeType = usedHoleGroup.HoleType;
            double diameter = usedHoleGroup.Diameter;
            Vector2 slotEndPosition = new Vector2(usedHoleGroup.SlotEndPosition.X - usedHoleGroup.PositionX, usedHoleGroup.SlotEndPosition.Y - usedHoleGroup.PositionY);

            Vector2 profileOffset = containingFace.ProfileOffset;

            float rectWidth = (float)diameter;
            float rectHeight = (float)diameter;

            Vector2 boundsOffset;
            // The returned rectangle's size and offset widen each array outline from hole centres
            // to the area the holes take up.
            RectangleF origBounds = usedHoleGroup.GetBoundingRectangleNew(out boundsOffset);

            // Despite the name, this holds the previous component's drawn rectangle, replaced at
            // the end of each pass; for the first component it is empty.
            RectangleF furthestBounds = RectangleF.Empty;

            for (int i = 0, i_test = mArrayLayout.Count; i < i_test; i++)
            {
                // Pen is created per component and disposed by the using block at the end of each
                // pass.
                using (Pen pen = i == CamParent.HoleEditControl.SelectedArrayIndex ? new Pen(Palette.HiLighted, 2.0f) : new Pen(Palette.PartialSelected, 1.0f))
                {
                    bool drawAsPrimary = i == CamParent.HoleEditControl.SelectedArrayIndex;

                    HoleArrayComponent currentComponent = usedHoleGroup.ComponentsCollection[i];
                    HoleArrayComponent prevComponent = (i > 0) ? usedHoleGroup.ComponentsCollection[i - 1] : null;

                    bool amIGap = currentComponent != null && currentComponent is HoleArrayGap;
                    bool haveGapBeforeMe = prevComponent != null && prevComponent is HoleArrayGap;

                    // Draw Graphics before I move Graphics offset
                    RectangleF bounds = new RectangleF();

                    if (amIGap)
                    {
                        HoleArrayGap asGap = currentComponent as HoleArrayGap;
                        // Arrow length is the gap distance, and its heads are half a hole diameter
                        // long.
                        float spacing = (float)(double)asGap.Distance;

                        float halfWidth = ((float)diameter * 0.5f);

                        bounds = mArrayLayout[i].Bounds;
                        bounds.Location = new PointF(bounds.Location.X + (float)profileOffset.X, bounds.Location.Y + (float)profileOffset.Y);
                        if (usedHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                        {
                            float left = bounds.Left;
                            // Arrow's height is clamped against the previous array's rectangle:
                            // the larger top with bottom alignment, the smaller bottom otherwise.
                            float height = (usedHoleGroup.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Bottom) ? Math.Max(bounds.Top, furthestBounds.Top) : Math.Min(bounds.Bottom, furthestBounds.Bottom);
                            
                            PointF arrowStart = new PointF(left, height);
                            PointF arrowEnd = new PointF(left + spacing, height);

                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(arrowEnd)); // Horiz line
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(new PointF(arrowStart.X + halfWidth, arrowStart.Y - halfWidth))); // Left top
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(new PointF(arrowStart.X + halfWidth, arrowStart.Y + halfWidth))); // Left bottom
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowEnd), mParentControl.DrawingPointToClient(new PointF(arrowEnd.X - halfWidth, arrowEnd.Y - halfWidth))); // Right top
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowEnd), mParentControl.DrawingPointToClient(new PointF(arrowEnd.X - halfWidth, arrowEnd.Y + halfWidth))); // Right bottom

                        }
                        else if (usedHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                        {
                            // For Y-ordered groups the arrow is vertical, clamped to the previous
                            // rectangle's larger left with left alignment and its smaller right
                            // otherwise.
                            float width = (usedHoleGroup.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Left) ? Math.Max(bounds.Left, furthestBounds.Left) : Math.Min(bounds.Right, furthestBounds.Right);
                            float top = bounds.Top;

                            PointF arrowStart = new PointF(width, top);
                            PointF arrowEnd = new PointF(width, top + spacing);

                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(arrowEnd)); // Vert line
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(new PointF(arrowStart.X + halfWidth, arrowStart.Y + halfWidth))); // Top left
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowStart), mParentControl.DrawingPointToClient(new PointF(arrowStart.X - halfWidth, arrowStart.Y + halfWidth))); // Top right
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowEnd), mParentControl.DrawingPointToClient(new PointF(arrowEnd.X + halfWidth, arrowEnd.Y - halfWidth))); // Bottom left
                            graphics.DrawLine(pen, mParentControl.DrawingPointToClient(arrowEnd), mParentControl.DrawingPointToClient(new PointF(arrowEnd.X - halfWidth, arrowEnd.Y - halfWidth))); // Bottom right
                        }
                    }
                    else
                    {
                        HoleArray asArray = currentComponent as HoleArray;

                        bounds = mArrayLayout[i].Bounds;
                        // Rectangle is grown by the hole footprint size and shifted by the profile
                        // offset minus the bounds offset, so it encloses the holes and not just
                        // their centres.
                        bounds.Width += origBounds.Width;
                        bounds.Height += origBounds.Height;
                        bounds.Location = new PointF(bounds.Location.X + (float)profileOffset.X - (float)boundsOffset.X, bounds.Location.Y + (float)profileOffset.Y - (float)boundsOffset.Y);

                        graphics.DrawLine(pen, mParentControl.DrawingPointToClient(new PointF(bounds.Left, bounds.Top)), mParentControl.DrawingPointToClient(new PointF(bounds.Right, bounds.Top)));
                        graphics.DrawLine(pen, mParentControl.DrawingPointToClient(new PointF(bounds.Left, bounds.Bottom)), mParentControl.DrawingPointToClient(new PointF(bounds.Right, bounds.Bottom)));
                        graphics.DrawLine(pen, mParentControl.DrawingPointToClient(new PointF(bounds.Left, bounds.Top)), mParentControl.DrawingPointToClient(new PointF(bounds.Left, bounds.Bottom)));
                        graphics.DrawLine(pen, mParentControl.DrawingPointToClient(new PointF(bounds.Right, bounds.Top)), mParentControl.DrawingPointToClient(new PointF(bounds.Right, bounds.Bottom)));
                    }

                    // Store furthestBounds each time
                    furthestBounds = bounds;
                }
            }
        }

        //
        // Summary:
        //     Called when a user tool is activated.
        public override void OnToolActivate()
        {
            // Setup runs only when a parent with a piece exists; otherwise the tool is active but
            // none of the editor or panel changes below are made.
            base.OnToolActivate();
            Active = true;

            if (CamParent != null)
            {
                PieceView pv = CamParent.PieceView;
                if (pv != null)
                {
                    // Typed-coordinate keys are routed to CoordsEditor_KeyDown from here on.
                    mCoordsEditor.KeyDown += CoordsEditor_KeyDown;

                    // Clearing the selection matters because placement later removes every
                    // selected hole from the piece.
                    CamParent.DeselectEverything();
                    mSelectedFace = FaceType.Unknown;

                    if (CamParent.HolesViewControl != null)
                    {
                        CamParent.HolesViewControl.SetSelectAllToolEnabled(false);
                    }

                    // Holes list panel is swapped for the hole edit panel, and editing starts in
                    // location-selection mode.
                    CamParent.ShowHoleEditControl();
                    CamParent.CloseHolesViewControl();
                    CamParent.HoleEditControl.SelectHoleLocatioMode();
                }
            }
        }
        public override void OnToolDeactivate()
        {
            // Reverses the activation: the selection is cleared, the holes list returns with
            // select-all enabled, and the 2D view and solids are flagged for rebuilding to reflect
            // the holes that were placed or removed.
            base.OnToolDeactivate();
            Active = false;

            CamParent.DeselectEverything();
            CamParent.CloseHoleEditControl();
            CamParent.ShowHolesViewControl();

            if (CamParent.HolesViewControl != null)
            {
                CamParent.HolesViewControl.SetSelectAllToolEnabled(true);
                // Cancel removes or restores holes without telling the grid, so it is listed anew.
                CamParent.HolesViewControl.PopulateGrid();
            }

            CamParent.Invalidate2DAndFlagSolidsForRegeneration();
        }
        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);

            // RelativeLast reuses the last placement point as the reference point and switches
            // straight to reference-point mode, so the typed values are an offset from the
            // previous group.
            if (mode == CoordInputMode.RelativeLast && mLastHolePos.HasValue)
            {
                SetReferencePoint(mLastHolePos.Value);
                CamParent.HoleEditControl.SelectUpdatingReferencePointMode();
            }
        }
        public override bool HaveLastPoint()
        {
            // True once holes have been placed through this tool, since mLastHolePos is only set
            // by CreateHolesFromHoleEditControlGroupProperties.
            return mLastHolePos != null;
        }

        public void OnSelectedHoleArrayChanged()
        {
            // Uses the per-layout hole lists, whose indexes match the control's
            // SelectedArrayIndex, to flag the holes of the chosen array and clear the flag on all
            // others; gap entries hold no holes and change nothing.
            for (int i = 0; i < mCreatedHolesPerArray.Count; i++)
            {
                List<HoleView> holesCreated = mCreatedHolesPerArray[i];
                bool selectedArray = (CamParent.HoleEditControl.SelectedArrayIndex == i);
                foreach (HoleView hole in holesCreated)
                {
                    hole.SelectedArray = selectedArray;
                }
            }
        }
    }
}
