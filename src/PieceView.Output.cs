/*
 * Converts between the DSTV/StruCam piece model and the on-screen piece view, and writes edited
 * pieces to CAM, DSTV and Fenice files. Going in, each StruCam hole or bend becomes a HoleView or
 * BendView on the matching profile view, with Y mirrored wherever FlipHoleVertically asks for it.
 * Going out, PreparePieceForOutput deep-clones mOriginalPiece and refills the clone's bends,
 * holes, profiles and fittings from the view. It then re-orients channels and angles and applies
 * end-mitre angles before SavePiece or SavePieceAsDstv hands the clone to its writer.
 * SavePieceAsFenice skips the clone: it reads the cope parameters directly and turns the notch
 * patterns it recognises into named Fenice macros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using TALLENEX.StruCam;
using TALLENEX.CamDstv;
using TALLENEX.DstvReader;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Utility;

using TALLENEX.Applications.Cam.Geometry;
using Unit = TALLENEX.Shared.Utility.Unit;
using FeniceWriter;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        #region DSTV to CAM Conversion

        /// <summary>
        /// Builds the view hole for one StruCam hole and places it on the profile view of the
        /// hole's face. It returns null when that face has no profile view or when the hole is
        /// virtual. A virtual hole can still set the face's dimensional reference on its way
        /// through. For blade slots the method writes back into the hole it is given (X, Y,
        /// SlotLength, SlotHeight), so the source piece is changed too.
        /// </summary>
        HoleView CamHoleToHoleView(TALLENEX.StruCam.Hole hole)
        {
            HoleView cameHole = null;

            // The StruCam face is mapped to a view FaceType first, because both the profile view
            // lookup and the vertical-flip decision are keyed by the mapped face.
            var strucamFaceType = StruCamFaceToFaceType[hole.Face];
            var faceView = GetProfileView(strucamFaceType);
            if (faceView != null)
            {
                var flipY = FlipHoleVertically(strucamFaceType);

                // This runs before the virtual check, so a hole that exists only to carry a
                // reference still updates the face. Every later hole on the same face that has a
                // reference replaces the earlier one.
                if (hole.DimReference != null)
                {
                    faceView.HolesDimensionalReference = ConvertDimensionalReference(hole.DimReference);   
                }

                if (!hole.IsVirtual)
                {
                    var diameter = (float)hole.Diameter;
                    HoleType type;
                    // A slot's type depends only on its tool: a square slot miller gives
                    // SquareSlot and every other tool gives a rounded Slot.
                    if (hole.IsSlot)
                    {
                        type = hole.ToolType == ToolType.SquareSlotMiller 
                            ? HoleType.SquareSlot 
                            : HoleType.Slot;
                    }
                    else
                    {
                        // Non-slot holes map one tool type to one hole type. Any tool not listed
                        // here, including Stamp, falls through to Regular.
                        switch (hole.ToolType)
                        {
                            case ToolType.CounterSink:
                                type = HoleType.CounterSunk;
                                break;
                            case ToolType.PopMark:
                                type = HoleType.PopMark;
                                break;
                            case ToolType.SquarePunch:
                                type = HoleType.Square;
                                break;
                            case ToolType.SquareSlotMiller:
                                type = HoleType.SquareSlot;
                                break;
                            case ToolType.BlindHole:
                                type = HoleType.BlindHole;
                                break;
                            case ToolType.LeftThread:
                                type = HoleType.LeftThreaded;
                                break;
                            case ToolType.RightThread:
                                type = HoleType.RightThreaded;
                                break;
                            default:
                                type = HoleType.Regular;
                                break;
                        }
                    }
                    // A missing depth or head diameter reaches the HoleView constructor as 0.
                    var depth = hole.Depth == null ? 0 : hole.Depth.Value;
                    var headDiameter = hole.HeadDiameter == null ? 0 : hole.HeadDiameter.Value;
                    // True only for a countersink whose head diameter differs from the shaft and
                    // whose countersink angle is 0. Example: diameter 18, head 30, angle 0 gives
                    // true; the same hole with angle 90 gives false, and head 18 gives false.
                    var widenEntranceDiameter = (type == HoleType.CounterSunk && headDiameter != diameter && hole.CounterSunkAngle == 0);
                    var x = hole.X;
                    var y = hole.Y;
                    var widenHoleForBladeSlot = false;
                    var diameterOfBladeDrill = 0D;
                    var lengthOfBladeDrill = 0D;
                    var slotAngle = 0D;

                    // Check we're dealing with a slot with its height instead of its length in its height variable
                    if (type == HoleType.Slot && hole.SlotLength <= 0 && hole.SlotHeight > 0)
                    {
                        // After the swap below, SlotLength holds the former height and is
                        // positive, so converting the same hole a second time does not take this
                        // branch again.
                        widenHoleForBladeSlot = true;

                        // The height moves into the length and the height is zeroed. As a result,
                        // the SlotHeight terms in the shift below contribute nothing.
                        hole.SlotLength = hole.SlotHeight;
                        hole.SlotHeight = 0;

                        // Create height and swap values
                        var sbAngle = System.Math.Round(hole.SlotAngle * (System.Math.PI / 180.0), 3); // We have to round to 3 decimal places or the trig functions give us 0.0000000002 which stuffs things
                        // Account for a 90 degree web on the profile if necessary
                        var flipFactor = hole.ParentPiece.Section.Shape == "RSA" ? -1 : 1;
                        // Moves the hole origin back along the slot direction by SlotLength;
                        // flipFactor reverses the direction for RSA sections. Example: angle 0,
                        // length 50, not RSA gives x = X - 50 and y = Y. For an RSA section the
                        // same slot gives x = X + 50.
                        x = Convert.ToDouble(hole.X, CultureInfo.InvariantCulture) - flipFactor * System.Math.Cos(sbAngle) * hole.SlotLength + flipFactor * System.Math.Sin(sbAngle) * hole.SlotHeight;
                        // The shifted position is rounded to 2 decimals and stored on the hole
                        // itself, not only in the local.
                        hole.X = System.Math.Round(x, 2);
                        y = Convert.ToDouble(hole.Y, CultureInfo.InvariantCulture) - flipFactor * System.Math.Sin(sbAngle) * hole.SlotLength + flipFactor * System.Math.Cos(sbAngle) * hole.SlotHeight;
                        hole.Y = System.Math.Round(y, 2);
                    }

                    // Compute the 2D length and angle of the slot
                    //     NOTE: CAM holes are only 2D; the angle and height of slots is computed when CAM output is generated
                    var p1 = new Vector2(hole.WorldX, hole.WorldY);
                    // p1 is the hole's world position and p2 is the far end of the slot. Their
                    // difference gives the slot's length and direction; for a round hole the two
                    // are equal.
                    var p2 = new Vector2(hole.SlotX, hole.SlotY);

                    if (flipY)
                    {
                        // Have to flip this point's Y, because DSTV hole positions are measured from the center of the rolling line, or
                        // if the profile view is already inverted to match the DSTV, don't flip.
                        p1.Y = faceView.ProfileSize.Y - p1.Y;
                        p2.Y = faceView.ProfileSize.Y - p2.Y;
                    }

                    // The length and angle below come from this difference. Example: d = (30, 40)
                    // gives a length of 50 and an angle of Atan2(40, 30), about 0.927 radians.
                    var d = p2 - p1;
                    if (widenHoleForBladeSlot)
                    {
                        // For a blade slot the length and angle come from d the same way as for a
                        // normal slot, so the shift above only changes where p1 sits.
                        diameterOfBladeDrill = hole.SlotHeight;
                        slotAngle = System.Math.Atan2(d.Y, d.X);
                        lengthOfBladeDrill = System.Math.Sqrt(d.X * d.X + d.Y * d.Y);
                    }
                    else
                    {
                        diameterOfBladeDrill = 0;
                        // A zero-length difference is a plain hole, and both its length and angle
                        // stay 0.
                        if (d.Length() == 0)
                        {
                            lengthOfBladeDrill = slotAngle = 0;
                        }
                        else
                        {
                            lengthOfBladeDrill = System.Math.Sqrt(d.X * d.X + d.Y * d.Y);
                            slotAngle = System.Math.Atan2(d.Y, d.X);
                        }
                    }
                    diameterOfBladeDrill = hole.SlotHeight;

                    // The hole is placed at p1, which has already been flipped if needed. The
                    // length and angle are in the same possibly flipped coordinates.
                    cameHole = new HoleView(faceView.ParentPieceView, faceView.FaceType, type, diameter, p1, lengthOfBladeDrill, diameterOfBladeDrill, slotAngle, depth, headDiameter, widenEntranceDiameter);

                    if (type == HoleType.CounterSunk)
                    {
                        // For countersinks the head diameter is set again after construction and
                        // falls back to the shaft diameter when none was given. The constructor
                        // received 0 in that case.
                        cameHole.HeadDiameter = hole.HeadDiameter == null ? hole.Diameter : hole.HeadDiameter.Value;
                        cameHole.CounterSunkAngle = hole.CounterSunkAngle;
                    }
                }
            }

            return cameHole;
        }

        /// <summary>
        /// Creates a BendView for each bend of the original piece and appends it to mBends. mBends
        /// is not cleared here, so it must start empty or bends will be duplicated.
        /// </summary>
        void ConstructBends()
        {
            double maxY = mOriginalPiece.Section.Depth;
            // The flip decision is made once for the web front face and applied to every bend.
            // Example: a section depth of 200 turns a bend start at (500, 50) into (500, 150).
            bool flipY = FlipHoleVertically(FaceType.WebFront);

            foreach (TALLENEX.StruCam.Bend bend in mOriginalPiece.Bends)
            {
                Vector2 start = flipY ? new Vector2(bend.BendAxisStart.X, maxY - bend.BendAxisStart.Y) : bend.BendAxisStart;
                Vector2 end = flipY ? new Vector2(bend.BendAxisEnd.X, maxY - bend.BendAxisEnd.Y) : bend.BendAxisEnd;
                var bendView = new BendView(this, start, end, bend.BendAngle, bend.BendRadius);

                mBends.Add(bendView);
            }
        }

        #endregion

        #region CAM to DSTV Conversion

        /// <summary>
        /// Replaces mSolid3D with a new solid built from the original piece and the current profile
        /// views, then cuts the current Holes into it. The solid has to exist before DrillTheSolid
        /// runs, and PieceView is set first so that creating and drilling the solid can reach this
        /// view.
        /// </summary>
        internal void UpdateSolidsWithCurrentEdits()
        {
            mSolid3D = new Solid3D();
            mSolid3D.PieceView = this;
            mSolid3D.CreateSolidFromProfileViews(mOriginalPiece, mProfileViews);
            mSolid3D.DrillTheSolid(Holes);
            mSolid3D.PieceView = this;
        }

        /// <summary>
        /// Copies obj by serializing it to an in-memory stream with BinaryFormatter and reading it
        /// back, which gives an independent object graph. Every type reachable from obj must be
        /// serializable, or Serialize throws.
        /// </summary>
        internal static T DeepClone<T>(T obj) 
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Serialize leaves the stream at its end, so the position is reset before reading
                // it back.
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// Writes the piece in CAM format through CamWriter. It uses a prepared clone with seam
        /// creation turned on and passes versionNumber to the writer unchanged.
        /// </summary>
        public void SavePiece(string filename, int versionNumber)
        {
            var clone = PreparePieceForOutput(true);

            var writer = new CamWriter(clone);
            writer.Write(filename, versionNumber);
        }

        /// <summary>
        /// Writes the piece as a DSTV file through CamDstvPostProcessor. It uses a prepared clone
        /// with seam creation turned off, and the post-processor runs in its stand-alone mode
        /// rather than as a post-processor. A notch version not listed in the switch leaves the
        /// post-processor's own defaults in place.
        /// </summary>
        public void SavePieceAsDstv(string filename, ParDstv.NotchVersion notchVersion)
        {
            var clone = PreparePieceForOutput(false);

            var postProcessor = new CamDstvPostProcessor();
            postProcessor.IsRunningAsPostProcessor = false;

            // Each notch version picks the edition of the standard that the file follows.
            switch (notchVersion)
            {
                case ParDstv.NotchVersion.StruCAMNotch: postProcessor.Set1990StandardDefaults(); break;
                case ParDstv.NotchVersion.ECT: postProcessor.Set1998StandardDefaults(); break;
            }

            //get copecomment block
            if (mWriteCopeCommentBlock)
            {
                // The current block version is the default, but a block that came in with the
                // source piece keeps its own version, so the output matches what was read.
                var ver = CopeCommentBlock.ms_CurrentVersion;

                // see if the STPL file had one, and whether it was the old or new version
                // the source file may hold a different cope comment block than can be entered manually - we need to maintain this same info
                if (mCopeCommentBlock != null)
                {
                    ver = mCopeCommentBlock.Version;
                }

                // The block is rebuilt from the current Cope on every save and replaces the stored
                // one. Cope edits therefore reach the file while the version is kept.
                mCopeCommentBlock = new CopeCommentBlock(ver, this.Cope);

                // Header lines are added only when the rebuilt block actually produces some.
                if (mCopeCommentBlock.CommentLineStrings != null)
                    postProcessor.HeaderComments.AddRange(mCopeCommentBlock.CommentLineStrings); //write it
            }

            
            // The clone goes out with the post-processor's own DstvParameters, which the standard
            // defaults above have already set.
            postProcessor.ProcessPiece(clone, filename, postProcessor.DstvParameters);
        } 

        /// <summary>
        /// Builds one Fenice piece whose only content is macros made from the cope patterns on the
        /// left and right sides and then the top and bottom sides, and writes it to filename. A
        /// side fails when it holds a pattern that is neither recognised nor a none-cut pattern.
        /// The boolean returned is the AND of the pass results of the left and right sides.
        /// </summary>
        public bool SavePieceAsFenice(string filename, string machineParameterFileName) // returns whether was possible to convert piece with antracite output
        {
            bool allLRNotchesTranslatedWell = true; // let's assume best scenario and fallback to false whenever not the case
            bool allTBNotchesTranslatedWell = true; // let's assume best scenario and fallback to false whenever not the case
            
            // The notches are NOT translated directly as bevel angles, but rather represented as an angle span between 2 notches and following the angle span in that notch.
            // Therefore it IS NOT POSSIBLE TO ACHIEVE BEVELLED LINES NON-STANDARD ANGLES.
            // So far only right angle notches in web and flange can be represented fatally ignoring skew angles.
            FeniceUtility.EntityClasses.FenicePiece feniceOutputPiece = new FeniceUtility.EntityClasses.FenicePiece();

            // Open macros
            foreach (CopeSide side in Cope.LeftRightSides) // LW and RW
            {
                // The side code is placed in the middle of each macro name. Example: "ND" + code +
                // "01".
                string feniceSideCode = FeniceUtil.GetMacroSideCode(side);

                // Get RM part of the script
                var parameterList = this.mCope.GetSideParameters(side).CopeParameters;
                //
                Tuple<double, double> tbBotNotchValues = null;
                // The three single-notch patterns are only collected while looping. If a side has
                // the same pattern twice, the later values overwrite the earlier ones.
                Tuple<double, double> tbTopNotchValues = null;
                Tuple<double, double> webNotchValues = null;
                // Set to false as soon as this side has a pattern that is neither recognised nor
                // none-cut.
                bool passedSide = true;
                //
                bool hasWebNotch;
                bool hasTBNotch;
                // Patterns that already match a Fenice macro (ND, NL, NR) are written straight
                // away with their span variables. The three single-notch patterns are gathered and
                // merged into one macro after the loop.
                foreach (CopeParameters parameters in parameterList)
                {
                    if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_ND_01)
                    {
                        // The eight span values are read in SpanVariableNames order and become
                        // macro parameters A to H in the same order.
                        double spanParamA = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanParamB = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double spanParamC = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double spanParamD = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;
                        double spanParamE = parameters.Variables[CopeLibrary.SpanVariableNames[4]].Value;
                        double spanParamF = parameters.Variables[CopeLibrary.SpanVariableNames[5]].Value;
                        double spanParamG = parameters.Variables[CopeLibrary.SpanVariableNames[6]].Value;
                        double spanParamH = parameters.Variables[CopeLibrary.SpanVariableNames[7]].Value;
                        //
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamE, ref spanParamF);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamG, ref spanParamH);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "ND" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        macro._NumericParameters.Add("E", spanParamE);
                        macro._NumericParameters.Add("F", spanParamF);
                        macro._NumericParameters.Add("G", spanParamG);
                        macro._NumericParameters.Add("H", spanParamH);
                        // Macros are added in the order their patterns appear in the side's
                        // parameter list.
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_NL_01)
                    {
                        double spanParamA = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanParamB = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double spanParamC = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double spanParamD = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;
                        //
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "NL" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else if (parameters.Pattern.ID == CopeLibrary.IDFicepHFL_NR_01)
                    {
                        double spanParamA = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanParamB = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double spanParamC = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double spanParamD = parameters.Variables[CopeLibrary.SpanVariableNames[3]].Value;
                        //
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "NR" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else if (parameters.Pattern.ID == CopeLibrary.IDNotchChamferedTopFlangeOnlyTop_L)
                    {
                        // A chamfered top-flange notch supplies the first pair (A, B) of the
                        // combined flange macro.
                        tbTopNotchValues = new Tuple<double, double>(parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value,
                                                                     parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value);
                    }
                    else if (parameters.Pattern.ID == CopeLibrary.IDNotchChamferedWebFrontOnlyTop_L)
                    {
                        // A chamfered web-front notch supplies the web pair of the combined macro.
                        webNotchValues = new Tuple<double, double>(parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value,
                                                                   parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value);
                    }
                    else if (parameters.Pattern.ID == CopeLibrary.IDNotchSquareTopFlangeOnlyTop_L)
                    {
                        // A square top-flange notch supplies the second pair (C, D) of the
                        // combined flange macro.
                        tbBotNotchValues = new Tuple<double, double>(parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value,
                                                                     parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value);
                    }
                    else if (!parameters.Pattern.IsNoneCutPattern())
                    {
                        // Macros already added for this side stay in the piece even after the side
                        // is marked as failed.
                        passedSide = false;
                    }
                }

                // None of the implemented patterns
                hasWebNotch = (webNotchValues != null);
                // The combined macro is written only when the side passed and at least one single
                // notch was collected. When the side failed, the collected values are dropped.
                hasTBNotch = (tbTopNotchValues != null || tbBotNotchValues != null);
                if (passedSide && (hasWebNotch || hasTBNotch))
                {
                    // Add macro filling in TB and W patterns.
                    if (!hasWebNotch)
                    {
                        // Flange notches only: an NR macro with the chamfered pair in A and B and
                        // the square pair in C and D, where a missing pair becomes 0. Example:
                        // only a chamfered (80, 40) gives A = 80, B = 40, C = D = 0.
                        double spanParamA = tbTopNotchValues == null ? 0 : tbTopNotchValues.Item1;
                        double spanParamB = tbTopNotchValues == null ? 0 : tbTopNotchValues.Item2;
                        double spanParamC = tbBotNotchValues == null ? 0 : tbBotNotchValues.Item1;
                        double spanParamD = tbBotNotchValues == null ? 0 : tbBotNotchValues.Item2;
                        //
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "NR" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else if (!hasTBNotch)
                    {
                        // Only W
                        double spanParamA = webNotchValues == null ? 0 : webNotchValues.Item1;
                        // Web notch only: an NL macro with the web pair in A and B. C and D start
                        // at 0, so preparing them leaves them at 0.
                        double spanParamB = webNotchValues == null ? 0 : webNotchValues.Item2;
                        double spanParamC = 0;
                        double spanParamD = 0;
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "NL" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else
                    {
                        // Web/flange notches
                        double spanParamA = tbTopNotchValues == null ? 0 : tbTopNotchValues.Item1;
                        // Web and flange notches: an ND macro with the flange pairs in A to D and
                        // the web pair in E and F. G and H are always 0.
                        double spanParamB = tbTopNotchValues == null ? 0 : tbTopNotchValues.Item2;
                        double spanParamC = tbBotNotchValues == null ? 0 : tbBotNotchValues.Item1;
                        double spanParamD = tbBotNotchValues == null ? 0 : tbBotNotchValues.Item2;
                        double spanParamE = webNotchValues == null ? 0 : webNotchValues.Item1;
                        double spanParamF = webNotchValues == null ? 0 : webNotchValues.Item2;
                        double spanParamG = 0;
                        double spanParamH = 0;
                        //
                        PrepareNotchVariablesForFeniceMacro(ref spanParamA, ref spanParamB);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamC, ref spanParamD);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamE, ref spanParamF);
                        PrepareNotchVariablesForFeniceMacro(ref spanParamG, ref spanParamH);
                        //
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "ND" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", spanParamA);
                        macro._NumericParameters.Add("B", spanParamB);
                        macro._NumericParameters.Add("C", spanParamC);
                        macro._NumericParameters.Add("D", spanParamD);
                        macro._NumericParameters.Add("E", spanParamE);
                        macro._NumericParameters.Add("F", spanParamF);
                        macro._NumericParameters.Add("G", spanParamG);
                        macro._NumericParameters.Add("H", spanParamH);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                }
                // Any side that fails makes the overall left/right result false, and later sides
                // cannot set it back to true.
                allLRNotchesTranslatedWell &= passedSide;
            }

            // Need WebFront lines details for straight cuts on Top and Bot sides. Already grabbed
            foreach (CopeSide side in Cope.TopBotSides) // TW and BW
            {
                // On the top and bottom sides only the bottom-flange mid notch is recognised. It
                // becomes an NR macro with A to C taken directly from the span variables, without
                // the pair zeroing used above.
                string feniceSideCode = FeniceUtil.GetMacroSideCode(side);

                // Get RM part of the script
                var parameterList = this.mCope.GetSideParameters(side).CopeParameters;
                //
                bool passedSide = true;
                foreach (CopeParameters parameters in parameterList)
                {
                    if (parameters.Pattern.ID == CopeLibrary.IDMidNotchFlangeBot_L)
                    {
                        double spanParamA = parameters.Variables[CopeLibrary.SpanVariableNames[0]].Value;
                        double spanParamB = parameters.Variables[CopeLibrary.SpanVariableNames[1]].Value;
                        double spanParamC = parameters.Variables[CopeLibrary.SpanVariableNames[2]].Value;
                        double spanParamR = parameters.Variables[CopeLibrary.RadiusVariableNames[0]].Value;
                        // we'll skip the notch width variable for now
                        double bevelParamA = spanParamA;
                        double bevelParamB = spanParamB;
                        double bevelParamC = spanParamC;
                        //
                        FeniceUtility.EntityClasses.FeniceMacro macro = new FeniceUtility.EntityClasses.FeniceMacro
                        {
                            _MacroName = "NR" + feniceSideCode + "01"
                        };
                        macro._NumericParameters.Add("A", bevelParamA);
                        macro._NumericParameters.Add("B", bevelParamB);
                        macro._NumericParameters.Add("C", bevelParamC);
                        feniceOutputPiece.Macros.Add(macro);
                    }
                    else if (!parameters.Pattern.IsNoneCutPattern())
                    {
                        passedSide = false;
                    }
                }
                // The top/bottom results are combined the same way as the left/right results, one
                // side at a time.
                allTBNotchesTranslatedWell &= passedSide;
            }
            // Close Macros


            FeniceUtility.EntityClasses.FeniceData feniceData = new FeniceUtility.EntityClasses.FeniceData();
            // The file always holds exactly one piece.
            feniceData.Pieces.Add(feniceOutputPiece);

            FeniceOutputOptions feniceOutputOptions = new FeniceOutputOptions();
            // Macro output is enabled explicitly, because the macros are the only content this
            // method puts in the piece.
            feniceOutputOptions.OutputMacros = true;

            FeniceWriter.FeniceWriter feniceWriter = new FeniceWriter.FeniceWriter(feniceData, "C1", "M1", feniceOutputOptions);
            feniceWriter.Output(filename);
            //
            return allLRNotchesTranslatedWell;
        }
        /// <summary>
        /// Makes a centre/span pair all or nothing: if either value is 0, both become 0. Example:
        /// (0, 35) becomes (0, 0), while (100, 35) is left unchanged.
        /// </summary>
        private void PrepareNotchVariablesForFeniceMacro(ref double paramCenter, ref double paramSpan)
        {
            if (paramCenter == 0 || paramSpan == 0)
                paramCenter = paramSpan = 0;
        }

        /// <summary>
        /// Returns a clone of mOriginalPiece rebuilt from the view's current edits; the displayed
        /// piece is left untouched. Each feature collection is cleared before its Prepare step
        /// refills it, so nothing from the original is left behind. Channel or angle re-orientation
        /// runs after all features are back, because it walks every collection. Mitres are applied
        /// last, to the re-oriented clone. bCreateSeam only affects how profiles are prepared.
        /// </summary>
        private TALLENEX.StruCam.Piece PreparePieceForOutput(bool bCreateSeam)
        {
            // Here we clone the piece to not modify the geometry of the displayed piece if we wind up flipping values around.
            TALLENEX.StruCam.Piece clone = DeepClone(mOriginalPiece);

            // The view's length replaces the original one, so any length edit reaches the output.
            clone.Length = PieceLength;

            clone.Bends.Clear();
            this.PrepareBendsForOutput(clone);

            clone.HoleList.Clear();
            clone.HoleGroups.Clear();
            this.PrepareHolesForOutput(clone);

            clone.Profiles.Clear();
            this.PrepareProfilesForOutput(clone, bCreateSeam);

            clone.Fittings.Clear();
            clone.FittingGroups.Clear();
            this.PrepareScribesForOutput(clone);

            // The channel check comes first, so a piece that passes it is never handled as an
            // angle.
            if (clone.IsAChannel())
            {
                this.PrepareChannel(clone);
            }
            else if (clone.IsAAngle())
            {
                this.PrepareAngle(clone);
            }            

            this.PrepareHeaderMitresForOutput(clone);
            return clone;
        }

        /// <summary>
        /// For angles, the top and bottom flange faces swap everywhere; contours that end up on
        /// those faces are also flipped in their Y axis.
        /// </summary>
        void PrepareAngle(TALLENEX.StruCam.Piece piece)
        {
            // Holes only change face; their X and Y are not touched.
            foreach(TALLENEX.StruCam.Hole h in piece.HoleList)
            {
                if (h.Face == Face.BottomFlange)
                    h.Face = Face.TopFlange;
                else if (h.Face == Face.TopFlange)
                    h.Face = Face.BottomFlange;
            }

            foreach(TALLENEX.StruCam.Profile profile in piece.Profiles)
            {
                if (profile.Face == Face.BottomFlange)
                {
                    profile.Face = Face.TopFlange;
                }
                else if (profile.Face == Face.TopFlange)
                {
                    profile.Face = Face.BottomFlange;
                }
            }

            foreach (var fit in piece.Fittings)
            {
                if (fit.Face == Face.BottomFlange)
                    fit.Face = Face.TopFlange;
                else if (fit.Face == Face.TopFlange)
                    fit.Face = Face.BottomFlange;

                // Contours swap face and are then flipped in Y if they are now on either flange. A
                // contour on a web face keeps both its face and its coordinates.
                foreach (var cont in fit.Contours)
                {
                    if (cont.Face == Face.BottomFlange)
                    {
                        cont.Face = Face.TopFlange;
                    }
                    else if (cont.Face == Face.TopFlange)
                    {
                        cont.Face = Face.BottomFlange;
                    }

                    if (cont.Face == Face.BottomFlange || cont.Face == Face.TopFlange)
                    {
                        cont.FlipInFaceYAxis(false);
                    }
                }
            }

            // SL polylines only change face here; their points are not moved.
            foreach (var sl in piece.SLPolyLines)
            {
                if (sl.Face == Face.BottomFlange)
                    sl.Face = Face.TopFlange;
                else if (sl.Face == Face.TopFlange)
                    sl.Face = Face.BottomFlange;
            }
        }

        /// <summary>
        /// For channels, every feature is turned end for end: X becomes length minus X and Y is
        /// mirrored within its face, using depth for the web faces and width for the flanges.
        /// Example: length 6000, depth 200, a web-face point at (100, 30) becomes (5900, 170).
        /// </summary>
        void PrepareChannel(TALLENEX.StruCam.Piece piece)
        {
            double length = piece.Length;
            double depth = piece.Section.Depth;
            // Bend axes are mirrored against the section depth whatever face the bend is on.
            foreach (TALLENEX.StruCam.Bend bend in piece.Bends)
            {
                bend.BendAxisStart = new Vector2(length - bend.BendAxisStart.X, depth - bend.BendAxisStart.Y);
                bend.BendAxisEnd = new Vector2(length - bend.BendAxisEnd.X, depth - bend.BendAxisEnd.Y);
            }

            // Holds the face dimension that a Y coordinate is mirrored against: depth for the web
            // faces and width for the flanges.
            double wt;

            // Holes have only X mirrored. Their Y values are left as they are in this method.
            foreach (TALLENEX.StruCam.Hole hole in piece.HoleList)
            {
                // The stamp keeps its X; every other hole is mirrored along the length.
                if (hole.ToolType != ToolType.Stamp)
                {
                    hole.X = length - hole.X;
                }

                // Slot angles are turned for the new direction, and blade slots use a different
                // formula from other slots. Example: an angle of 30 becomes 150 for a normal slot
                // and -120 for a blade slot with no length and a positive height.
                if (hole.IsSlot)
                {
                    // Check whether the hole is a blade/scallop
                    if (hole.SlotLength <= 0 && hole.SlotHeight > 0)
                        hole.SlotAngle = -90 - hole.SlotAngle;
                    else
                        hole.SlotAngle = 180 - hole.SlotAngle;
                }
            }

            foreach (TALLENEX.StruCam.Profile profile in piece.Profiles)
            {
                foreach (TALLENEX.StruCam.ProfilePoint point in profile.ProfilePoints)
                {
                    // A point on a face other than the four listed below has only its X mirrored.
                    point.Point.X = length - point.Point.X;

                    if (profile.Face == Face.WebFront)
                    {
                        wt = piece.Section.Depth;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (profile.Face == Face.BottomFlange)
                    {
                        wt = piece.Section.Width;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (profile.Face == Face.WebRear)
                    {
                        wt = piece.Section.Depth;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (profile.Face == Face.TopFlange)
                    {
                        wt = piece.Section.Width;
                        point.Point.Y = wt - point.Point.Y;
                    }
                }

                // After the points move, the profile's winding order is set to counterclockwise no
                // matter what it was before.
                profile.SetRotation(TALLENEX.StruCam.Profile.WindingOrder.CounterClockwise);
            }

            foreach (var fit in piece.Fittings)
            {
                // The fitting's own position is mirrored here, and its contours are then flipped
                // on both axes within their face.
                fit.X = length - fit.X;

                if (fit.Face == Face.WebFront)
                {
                    wt = piece.Section.Depth;
                    fit.Y = wt - fit.Y;
                }
                else if (fit.Face == Face.BottomFlange)
                {
                    wt = piece.Section.Width;
                    fit.Y = wt - fit.Y;
                }
                else if (fit.Face == Face.WebRear)
                {
                    wt = piece.Section.Depth;
                    fit.Y = wt - fit.Y;
                }
                else if (fit.Face == Face.TopFlange)
                {
                    wt = piece.Section.Width;
                    fit.Y = wt - fit.Y;
                }
            
                foreach (var cont in fit.Contours)
                {
                    cont.FlipInFaceXAxis(false);
                    cont.FlipInFaceYAxis(false);
                }
            }

            // Each SL point is mirrored using its own face, so a single polyline can cross several
            // faces.
            foreach (TALLENEX.StruCam.SLPolyLine sl in piece.SLPolyLines)
            {
                foreach (TALLENEX.StruCam.SLPoint point in sl.SLPoints)
                {
                    point.Point.X = length - point.Point.X;

                    if (point.Face == Face.WebFront)
                    {
                        wt = piece.Section.Depth;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (point.Face == Face.BottomFlange)
                    {
                        wt = piece.Section.Width;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (point.Face == Face.WebRear)
                    {
                        wt = piece.Section.Depth;
                        point.Point.Y = wt - point.Point.Y;
                    }
                    else if (point.Face == Face.TopFlange)
                    {
                        wt = piece.Section.Width;
                        point.Point.Y = wt - point.Point.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the left and right end-mitre angles from the cope and passes them to
        /// WebFlangeSkewAnglesToToPieceMitres to trim the ends of the output piece. All four angles
        /// stay 0 when there is no cope or no usable mitre on a side, and the piece is then trimmed
        /// square. Flange angles are read only for sections with flanges.
        /// </summary>
        void PrepareHeaderMitresForOutput(TALLENEX.StruCam.Piece outputPiece)
        {
            // The mitres (header) on the end of the piece will surely change the cutting dimensions.

            // Getting skew angles
            // Get skew angles from piece - need the pattern implementing MP11 OR MH11 and get the bevel angles
            double webLeftMitreAngle = 0;
            double webRightMitreAngle = 0;
            double flangeRightMitreAngle = 0;
            double flangeLeftMitreAngle = 0;
            // Defaults: plain notches mount (no bevels)
            //
            if (mCope != null)
            {
                // Plates look for the IDEndMitreB pattern and every other section looks for
                // IDEndMitre.
                string pattternID = (OriginalPiece.IsAPlate()) ? CopeLibrary.IDEndMitreB : CopeLibrary.IDEndMitre;
                CopeParameters leftMitreParameters = this.mCope.GetParametersImplementingPattern(CopeSide.Left, pattternID);
                CopeParameters rightMitreParameters = this.mCope.GetParametersImplementingPattern(CopeSide.Right, pattternID);
                //
                // We need to SKIP distorting the header mitre when the user selected a cut pattern with bevels in header notches
                if (leftMitreParameters == null)
                {
                    // When there is no plain end mitre, a bevelled mitre is used instead, unless
                    // its web or flange edge has effective bevels. In that case the header is not
                    // distorted.
                    leftMitreParameters = this.mCope.GetParametersImplementingPattern(CopeSide.Left, CopeLibrary.IDBevelledMitre);
                    //
                    if (leftMitreParameters != null)
                    {
                        // Whenever the user selects a bevelled mitre with effective skew angles translating notches
                        bool hasBevelInHeaderMitre = false;
                        //
                        LineEdgeParameters webEdgeParamsFL = leftMitreParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                        LineEdgeParameters flangeEdgeParamsFL = leftMitreParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                        // A bevel is effective when both its first and second bevels have a
                        // non-zero angle and a depth that is neither 0 nor the full plate
                        // thickness. Example: web thickness 10 with bevels of 30 degrees at depth
                        // 4 and 45 degrees at depth 3 counts. If the second depth were 10, it
                        // would not count.
                        if ((webEdgeParamsFL.FirstBevel.AngleDegrees != 0) && (webEdgeParamsFL.FirstBevel.Depth != 0) && (webEdgeParamsFL.FirstBevel.Depth != this.OriginalPiece.Section.WebThickness) &&
                            (webEdgeParamsFL.SecondBevel.AngleDegrees != 0) && (webEdgeParamsFL.SecondBevel.Depth != 0) && (webEdgeParamsFL.SecondBevel.Depth != this.OriginalPiece.Section.WebThickness) )
                            hasBevelInHeaderMitre = true;
                        if ((flangeEdgeParamsFL.FirstBevel.AngleDegrees != 0) && (flangeEdgeParamsFL.FirstBevel.Depth != 0) && (flangeEdgeParamsFL.FirstBevel.Depth != this.OriginalPiece.Section.FlangeThickness) &&
                            (flangeEdgeParamsFL.SecondBevel.AngleDegrees != 0) && (flangeEdgeParamsFL.SecondBevel.Depth != 0) && (flangeEdgeParamsFL.SecondBevel.Depth != this.OriginalPiece.Section.FlangeThickness) )
                            hasBevelInHeaderMitre = true;
                        //
                        if (hasBevelInHeaderMitre)
                            leftMitreParameters = null;
                    }
                }
                if (rightMitreParameters == null)
                {
                    // The right side follows the same fallback and the same bevel test as the left
                    // side.
                    rightMitreParameters = this.mCope.GetParametersImplementingPattern(CopeSide.Right, CopeLibrary.IDBevelledMitre);
                    //
                    if (rightMitreParameters != null)
                    {
                        // Whenever the user selects a bevelled mitre with effective skew angles translating notches
                        bool hasBevelInHeaderMitre = false;
                        //
                        LineEdgeParameters webEdgeParamsFR = rightMitreParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                        LineEdgeParameters flangeEdgeParamsFR = rightMitreParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;

                        if ((webEdgeParamsFR.FirstBevel.AngleDegrees != 0) && (webEdgeParamsFR.FirstBevel.Depth != 0) && (webEdgeParamsFR.FirstBevel.Depth != this.OriginalPiece.Section.WebThickness) &&
                            (webEdgeParamsFR.SecondBevel.AngleDegrees != 0) && (webEdgeParamsFR.SecondBevel.Depth != 0) && (webEdgeParamsFR.SecondBevel.Depth != this.OriginalPiece.Section.WebThickness))
                            hasBevelInHeaderMitre = true;
                        if ((flangeEdgeParamsFR.FirstBevel.AngleDegrees != 0) && (flangeEdgeParamsFR.FirstBevel.Depth != 0) && (flangeEdgeParamsFR.FirstBevel.Depth != this.OriginalPiece.Section.FlangeThickness) &&
                            (flangeEdgeParamsFR.SecondBevel.AngleDegrees != 0) && (flangeEdgeParamsFR.SecondBevel.Depth != 0) && (flangeEdgeParamsFR.SecondBevel.Depth != this.OriginalPiece.Section.FlangeThickness))
                            hasBevelInHeaderMitre = true;
                        //
                        if (hasBevelInHeaderMitre)
                            rightMitreParameters = null;
                    }
                }
                //
                if (leftMitreParameters != null)
                {
                    // Only using first bevel from the left header mitre parameters
                    LineEdgeParameters webEdgeParams = leftMitreParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                    // The mitre angle is the edge's own AngleDegrees, not one of its bevels. An
                    // edge that is not a LineEdgeParameters leaves the angle at 0.
                    if (webEdgeParams != null)
                        webLeftMitreAngle = webEdgeParams.AngleDegrees;
                    //
                    if (HasFlanges())
                    {
                        // The flange angle comes from the bottom-flange edge and is used for the
                        // flange side of the trim.
                        LineEdgeParameters flangeEdgeParams = leftMitreParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;
                        if (flangeEdgeParams != null)
                            flangeLeftMitreAngle = flangeEdgeParams.AngleDegrees;
                    }
                }
                //
                if (rightMitreParameters != null)
                {
                    // Only using first bevel from the right header mitre parameters
                    LineEdgeParameters webEdgeParams = rightMitreParameters.ProfileParameters[FaceType.WebFront].EdgeParameters[0] as LineEdgeParameters;
                    // The right web angle is read the same way as the left one. It stays 0 when
                    // the edge is not a LineEdgeParameters.
                    if (webEdgeParams != null)
                        webRightMitreAngle = webEdgeParams.AngleDegrees;
                    //
                    if (HasFlanges())
                    {
                        LineEdgeParameters flangeEdgeParams = rightMitreParameters.ProfileParameters[FaceType.BotFlange].EdgeParameters[0] as LineEdgeParameters;
                        if (flangeEdgeParams != null)
                            flangeRightMitreAngle = flangeEdgeParams.AngleDegrees;
                    }
                }
            }
            // Then sending them to piece end trimming
            WebFlangeSkewAnglesToToPieceMitres(outputPiece, webLeftMitreAngle, webRightMitreAngle, flangeLeftMitreAngle, flangeRightMitreAngle);
        }

        #endregion
    }
}
