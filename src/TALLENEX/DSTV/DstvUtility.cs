namespace TALLENEX.DSTV
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.CamDstv;
    using TALLENEX.StruCam;

    /// <summary>
    /// The DSTV profile codes and the conversions between them and the program's section codes
    /// and faces.
    /// </summary>
    public static class DstvUtility
    {
        #region Enumerations

        /// <summary>
        /// The kind of a section. The values are the DSTV profile codes; the other names are the
        /// same values under the names each part of the program gives them.
        /// </summary>
        /// <remarks>
        /// A switch names each value once: the 2D section view (I, L, U, T, C, RHS for the flat
        /// rectangle, BoxSection, CHS, Round), the section measurements (the ...Beam names), the
        /// internal-plate tests (UBOrUC, PFC, RSA, RHS, CHS, RND, SHS) and the tool clash bands
        /// (ASB, ChannelSection, UB, Angle, I). The section-type map of the view sends tees to
        /// SHS and the cut-to-scribe code expects T for them, so SHS is T; it sends hollow
        /// rectangles to RHS, which the 2D section view draws as the flat rectangle, so RHS is B.
        /// UBOrUC (UB) and ASB stay their own values, because the clash bands treat them apart
        /// from I.
        /// </remarks>
        public enum Shape
        {
            /// <summary>
            /// No known kind.
            /// </summary>
            UNDEFINED = 0,

            /// <summary>
            /// I section (DSTV I).
            /// </summary>
            I,

            /// <summary>
            /// Angle (DSTV L).
            /// </summary>
            L,

            /// <summary>
            /// Channel (DSTV U).
            /// </summary>
            U,

            /// <summary>
            /// Plate or flat (DSTV B).
            /// </summary>
            B,

            /// <summary>
            /// Round bar (DSTV RU).
            /// </summary>
            RU,

            /// <summary>
            /// Round tube (DSTV RO).
            /// </summary>
            RO,

            /// <summary>
            /// Rectangular tube (DSTV M).
            /// </summary>
            M,

            /// <summary>
            /// Cold-formed C section (DSTV C).
            /// </summary>
            C,

            /// <summary>
            /// Tee (DSTV T).
            /// </summary>
            T,

            /// <summary>
            /// Special section (DSTV SO).
            /// </summary>
            SO,

            /// <summary>
            /// Beams, columns and joists as the view classes them.
            /// </summary>
            UBOrUC,

            /// <summary>
            /// Asymmetric beam.
            /// </summary>
            ASB,

            // The same values under the names the other parts of the program use.
            IBeam = I,
            LBeam = L,
            UBeam = U,
            BBeam = B,
            RectBeam = RU,
            RoundBeam = RO,
            MBeam = M,
            TBeam = T,
            Angle = L,
            RSA = L,
            ChannelSection = U,
            PFC = U,
            RHS = B,
            BoxSection = M,
            CHS = RO,
            Round = RU,
            RND = RU,
            SHS = T,
            UB = UBOrUC
        }

        /// <summary>
        /// The power of a split (SL) line segment.
        /// </summary>
        public enum SLPowerCode
        {
            /// <summary>
            /// Not given.
            /// </summary>
            undefined = 0,

            /// <summary>
            /// Full power (power code 1).
            /// </summary>
            FullPower = 1,

            /// <summary>
            /// Half power (power code 2).
            /// </summary>
            HalfPower = 2,

            /// <summary>
            /// Full power, as the split drawing names it.
            /// </summary>
            Power = FullPower
        }

        #endregion

        #region Data

        // The program's section codes (upper case) and their DSTV profile codes.
        private static readonly Dictionary<string, string> SectionToDstvCode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "UB", "I" }, { "UC", "I" }, { "RSJ", "I" }, { "ASB", "I" },
            { "RSC", "U" }, { "PFC", "U" },
            { "RSA", "L" },
            { "CHS", "RO" },
            { "ROD", "RU" }, { "RND", "RU" },
            { "SHS", "M" }, { "RHS", "M" },
            { "TEE", "T" },
            { "FLAT", "B" }, { "PLT", "B" }, { "FLT", "B" }
        };

        // Each DSTV profile code and its kind.
        private static readonly Dictionary<string, Shape> CodeToShape = new Dictionary<string, Shape>(StringComparer.OrdinalIgnoreCase)
        {
            { "I", Shape.I }, { "L", Shape.L }, { "U", Shape.U }, { "B", Shape.B }, { "RU", Shape.RU },
            { "RO", Shape.RO }, { "M", Shape.M }, { "C", Shape.C }, { "T", Shape.T }, { "SO", Shape.SO }
        };

        #endregion

        #region Methods

        /// <summary>
        /// Gives the DSTV profile code of one of the program's section codes (UB gives I, PFC
        /// gives U, PLT gives B, and so on). A DSTV profile code is given back as it is; any
        /// other code gives SO, the special section.
        /// </summary>
        public static void ConvertToDSTVShapeCode(string sectionShape, out string dstvCode)
        {
            string shape = (sectionShape ?? string.Empty).Trim();
            if (!SectionToDstvCode.TryGetValue(shape, out dstvCode))
            {
                dstvCode = CodeToShape.ContainsKey(shape) ? shape.ToUpperInvariant() : "SO";
            }
        }

        /// <summary>
        /// Finds the kind of a DSTV profile code (I, L, U, B, RU, RO, M, C, T, SO).
        /// </summary>
        internal static bool TryGetShape(string dstvCode, out Shape shape)
        {
            return CodeToShape.TryGetValue((dstvCode ?? string.Empty).Trim(), out shape);
        }

        /// <summary>
        /// The program's section code for a DSTV profile code: I gives UB (the view makes an
        /// asymmetric beam of it when its web faces differ), U PFC, L RSA, B PLT, RO CHS, RU ROD,
        /// M SHS when square and RHS otherwise, T TEE. C and SO have no section code of their own
        /// and keep the DSTV code.
        /// </summary>
        internal static string GetSectionShape(string dstvCode, double height, double width)
        {
            switch (dstvCode.ToUpperInvariant())
            {
                case "I": return "UB";
                case "U": return "PFC";
                case "L": return "RSA";
                case "B": return "PLT";
                case "RO": return "CHS";
                case "RU": return "ROD";
                case "M": return Math.Abs(height - width) < 0.001 ? "SHS" : "RHS";
                case "T": return "TEE";
                default: return dstvCode.ToUpperInvariant();
            }
        }

        /// <summary>
        /// The face of the piece that a DSTV face letter stands for, for a profile code. The
        /// letters are o (top flange), v (front of the web), u (bottom flange) and h (rear of the
        /// web). A plate, a channel and an angle hold their web (an angle its upright leg) on the
        /// rear web face, the face the piece view writes their outline from, so their v is the
        /// rear web and their h the front. A tee's faces are swapped web for flange (see
        /// <see cref="CamDstvPostProcessor.CamFaceToDstvTeeFace"/>).
        /// </summary>
        internal static Face GetFace(char letter, string dstvCode)
        {
            Face face;
            switch (char.ToLowerInvariant(letter))
            {
                case 'o': face = Face.TopFlange; break;
                case 'u': face = Face.BottomFlange; break;
                case 'h': face = Face.WebRear; break;
                default: face = Face.WebFront; break;
            }

            return ToOrFromDstvFace(face, dstvCode);
        }

        /// <summary>
        /// The DSTV face letter of a face of the piece, for a profile code: the inverse of
        /// <see cref="GetFace"/>. A feature with no face is on v.
        /// </summary>
        internal static char GetFaceLetter(Face face, string dstvCode)
        {
            if (face == Face.None)
            {
                return 'v';
            }
            switch (ToOrFromDstvFace(face, dstvCode))
            {
                case Face.TopFlange: return 'o';
                case Face.BottomFlange: return 'u';
                case Face.WebRear: return 'h';
                default: return 'v';
            }
        }

        /// <summary>
        /// Turns a face as the letters name it (v the front web) into the piece's face for a
        /// profile code, or back: the web faces change places for plates, channels and angles,
        /// and web and flange faces for tees.
        /// </summary>
        private static Face ToOrFromDstvFace(Face face, string dstvCode)
        {
            switch (dstvCode)
            {
                case "B":
                case "U":
                case "L":
                    return face == Face.WebFront ? Face.WebRear : (face == Face.WebRear ? Face.WebFront : face);
                case "T":
                    return CamDstvPostProcessor.CamFaceToDstvTeeFace(face);
                default:
                    return face;
            }
        }

        /// <summary>
        /// The dimension reference of a DSTV reference letter: o (the top edge) is held as
        /// At_Start_Of_Piece, u (the bottom edge) as At_End_Of_Piece and m (the middle) as
        /// At_Center_Of_Piece, the values the view shows as Top, Bottom and Centre. No letter
        /// gives null.
        /// </summary>
        internal static DimensionReference? GetReference(char letter)
        {
            switch (letter)
            {
                case 'o': return DimensionReference.At_Start_Of_Piece;
                case 'u': return DimensionReference.At_End_Of_Piece;
                case 'm': return DimensionReference.At_Center_Of_Piece;
                default: return null;
            }
        }

        /// <summary>
        /// The DSTV reference letter of a dimension reference: the inverse of
        /// <see cref="GetReference"/>; '\0' for none.
        /// </summary>
        internal static char GetReferenceLetter(DimensionReference? reference)
        {
            switch (reference)
            {
                case DimensionReference.At_Start_Of_Piece: return 'o';
                case DimensionReference.At_End_Of_Piece: return 'u';
                case DimensionReference.At_Center_Of_Piece: return 'm';
                default: return '\0';
            }
        }

        /// <summary>
        /// The Y of the piece, measured up from the bottom edge of the face, of a DSTV y measured
        /// as its reference letter says: down from the top edge (o), from the middle (m), or up
        /// from the bottom edge (u or none).
        /// </summary>
        internal static double ToPieceY(double y, char reference, double faceHeight)
        {
            switch (reference)
            {
                case 'o': return faceHeight - y;
                case 'm': return 0.5 * faceHeight + y;
                default: return y;
            }
        }

        /// <summary>
        /// The DSTV y of a Y of the piece, measured as the reference letter says: the inverse of
        /// <see cref="ToPieceY"/>.
        /// </summary>
        internal static double ToFileY(double y, char reference, double faceHeight)
        {
            switch (reference)
            {
                case 'o': return faceHeight - y;
                case 'm': return y - 0.5 * faceHeight;
                default: return y;
            }
        }

        #endregion
    }
}
