namespace TALLENEX.DSTV
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// The length option of DSTV reading.
    /// </summary>
    public static class LengthSettings
    {
        /// <summary>
        /// Which length a DSTV piece is given.
        /// </summary>
        public enum LengthOutput
        {
            /// <summary>
            /// The length written in the header (the saw length).
            /// </summary>
            HeaderLength = 0,

            /// <summary>
            /// The length the outer contours span, when the file has any; otherwise the header
            /// length.
            /// </summary>
            ContourLength = 1
        }
    }

    /// <summary>
    /// The ST block of a DSTV file: the piece's identification, its section and length, the
    /// weight and paint surface per metre, the web and flange end cuts and, in the 1998 layout,
    /// four text lines.
    /// </summary>
    [Serializable]
    public class DstvHeader
    {
        #region Constants

        /// <summary>
        /// The number of header lines in the 1990 layout; the 1998 layout adds the text lines.
        /// </summary>
        internal const int FieldCount1990 = 20;

        /// <summary>
        /// The number of text lines of the 1998 layout.
        /// </summary>
        internal const int TextCount = 4;

        #endregion

        #region Data

        private static LengthSettings.LengthOutput msLengthOption = LengthSettings.LengthOutput.HeaderLength;

        private List<string> mTexts = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// Which length <see cref="Length"/> gives, for every DSTV file read from now on. The
        /// program sets it from its options file.
        /// </summary>
        public static LengthSettings.LengthOutput LengthOption
        {
            get { return msLengthOption; }
            set { msLengthOption = value; }
        }

        /// <summary>
        /// The order identification.
        /// </summary>
        public string OrderIdentification { get; set; } = string.Empty;

        /// <summary>
        /// The drawing identification.
        /// </summary>
        public string DrawingIdentification { get; set; } = string.Empty;

        /// <summary>
        /// The phase identification.
        /// </summary>
        public string PhaseIdentification { get; set; } = string.Empty;

        /// <summary>
        /// The piece identification (the piece mark).
        /// </summary>
        public string PieceIdentification { get; set; } = string.Empty;

        /// <summary>
        /// The steel quality (grade).
        /// </summary>
        public string SteelQuality { get; set; } = string.Empty;

        /// <summary>
        /// The number of pieces.
        /// </summary>
        public int Quantity { get; set; } = 1;

        /// <summary>
        /// The profile, e.g. IPE200.
        /// </summary>
        public string Profile { get; set; } = string.Empty;

        /// <summary>
        /// The profile code as written: I, L, U, B, RU, RO, M, C, T or SO.
        /// </summary>
        public string ProfileCode { get; set; } = "I";

        /// <summary>
        /// The kind of section the profile code stands for.
        /// </summary>
        public DstvUtility.Shape Shape
        {
            get
            {
                DstvUtility.Shape shape;
                return DstvUtility.TryGetShape(ProfileCode, out shape) ? shape : DstvUtility.Shape.UNDEFINED;
            }
        }

        /// <summary>
        /// The length written in the file.
        /// </summary>
        public double FileLength { get; set; }

        /// <summary>
        /// The length the outer contours of the file span along the piece, or 0 when it has none.
        /// The reader fills it in.
        /// </summary>
        public double ContourLength { get; set; }

        /// <summary>
        /// The length of the piece as <see cref="LengthOption"/> asks for it.
        /// </summary>
        public double Length
        {
            get
            {
                return (msLengthOption == LengthSettings.LengthOutput.ContourLength && ContourLength > 0.0) ? ContourLength : FileLength;
            }
        }

        /// <summary>
        /// The profile height; the outside diameter of round sections, the width of a plate.
        /// </summary>
        public double ProfileHeight { get; set; }

        /// <summary>
        /// The flange width; the thickness of a plate.
        /// </summary>
        public double FlangeWidth { get; set; }

        /// <summary>
        /// The flange thickness.
        /// </summary>
        public double FlangeThickness { get; set; }

        /// <summary>
        /// The web thickness; the wall thickness of tubes.
        /// </summary>
        public double WebThickness { get; set; }

        /// <summary>
        /// The root radius.
        /// </summary>
        public double RootRadius { get; set; }

        /// <summary>
        /// The weight per metre.
        /// </summary>
        public double WeightPerMetre { get; set; }

        /// <summary>
        /// The paint surface per metre.
        /// </summary>
        public double PaintSurfacePerMetre { get; set; }

        /// <summary>
        /// The web cut angle at the start, in degrees.
        /// </summary>
        public double WebStartCut { get; set; }

        /// <summary>
        /// The web cut angle at the end, in degrees.
        /// </summary>
        public double WebEndCut { get; set; }

        /// <summary>
        /// The flange cut angle at the start, in degrees.
        /// </summary>
        public double FlangeStartCut { get; set; }

        /// <summary>
        /// The flange cut angle at the end, in degrees.
        /// </summary>
        public double FlangeEndCut { get; set; }

        /// <summary>
        /// The text lines of the 1998 layout, in order, without the empty ones at the end. Never
        /// null.
        /// </summary>
        public List<string> Texts
        {
            get { return mTexts; }
            set { mTexts = value ?? new List<string>(); }
        }

        #endregion

        #region Reading and writing

        /// <summary>
        /// Reads the header from the lines of the ST block (comments left out), each with its
        /// line number. The first sixteen lines (up to the paint surface) must be there; end cuts
        /// and texts that are not default to 0 and nothing. A field of a single dash is empty, and
        /// empty texts at the end are left out.
        /// </summary>
        internal static DstvHeader Parse(IList<KeyValuePair<int, string>> lines, int blockLineNumber)
        {
            if (lines.Count < 16)
            {
                throw DstvText.Error(blockLineNumber, "the ST block has {0} lines; it needs at least 16, from the order identification to the paint surface.", lines.Count);
            }

            DstvHeader header = new DstvHeader();
            header.OrderIdentification = Text(lines[0]);
            header.DrawingIdentification = Text(lines[1]);
            header.PhaseIdentification = Text(lines[2]);
            header.PieceIdentification = Text(lines[3]);
            header.SteelQuality = Text(lines[4]);
            double quantity = Number(lines[5], "quantity");
            if (quantity < 0.0 || quantity != Math.Floor(quantity))
            {
                throw DstvText.Error(lines[5].Key, "the quantity \"{0}\" is not a whole number.", lines[5].Value.Trim());
            }
            header.Quantity = (int)quantity;
            header.Profile = Text(lines[6]);

            string[] codeFields = DstvText.Fields(lines[7].Value);
            DstvUtility.Shape shape;
            if (codeFields.Length == 0 || !DstvUtility.TryGetShape(codeFields[0], out shape))
            {
                throw DstvText.Error(lines[7].Key, "\"{0}\" is not a profile code (I, L, U, B, RU, RO, M, C, T or SO).", lines[7].Value.Trim());
            }
            header.ProfileCode = codeFields[0].ToUpperInvariant();

            header.FileLength = Number(lines[8], "length");
            if (header.FileLength < 0.0)
            {
                throw DstvText.Error(lines[8].Key, "the length {0} is less than 0.", lines[8].Value.Trim());
            }
            header.ProfileHeight = Number(lines[9], "profile height");
            header.FlangeWidth = Number(lines[10], "flange width");
            header.FlangeThickness = Number(lines[11], "flange thickness");
            header.WebThickness = Number(lines[12], "web thickness");
            header.RootRadius = Number(lines[13], "radius");
            header.WeightPerMetre = Number(lines[14], "weight per metre");
            header.PaintSurfacePerMetre = Number(lines[15], "paint surface per metre");
            header.WebStartCut = lines.Count > 16 ? Number(lines[16], "web start cut") : 0.0;
            header.WebEndCut = lines.Count > 17 ? Number(lines[17], "web end cut") : 0.0;
            header.FlangeStartCut = lines.Count > 18 ? Number(lines[18], "flange start cut") : 0.0;
            header.FlangeEndCut = lines.Count > 19 ? Number(lines[19], "flange end cut") : 0.0;
            for (int i = FieldCount1990; i < lines.Count; i++)
            {
                header.Texts.Add(Text(lines[i]));
            }
            while (header.Texts.Count > 0 && header.Texts[header.Texts.Count - 1].Length == 0)
            {
                header.Texts.RemoveAt(header.Texts.Count - 1);
            }
            return header;
        }

        /// <summary>
        /// The lines of the header after ST: the twenty of the 1990 layout, and the four text
        /// lines in the 1998 layout. An empty text is written as a dash.
        /// </summary>
        internal IEnumerable<string> ToLines(bool layout1998)
        {
            yield return Field(OrderIdentification);
            yield return Field(DrawingIdentification);
            yield return Field(PhaseIdentification);
            yield return Field(PieceIdentification);
            yield return Field(SteelQuality);
            yield return "  " + Quantity.ToString(CultureInfo.InvariantCulture);
            yield return Field(Profile);
            yield return "  " + ProfileCode;
            foreach (double value in new double[] { FileLength, ProfileHeight, FlangeWidth, FlangeThickness, WebThickness, RootRadius,
                                                     WeightPerMetre, PaintSurfacePerMetre, WebStartCut, WebEndCut, FlangeStartCut, FlangeEndCut })
            {
                yield return "  " + DstvText.Number(value, 0);
            }

            if (layout1998)
            {
                for (int i = 0; i < TextCount; i++)
                {
                    yield return Field(i < mTexts.Count ? mTexts[i] : string.Empty);
                }
            }
        }

        private static string Text(KeyValuePair<int, string> line)
        {
            string text = line.Value.Trim();
            return text == "-" ? string.Empty : text;
        }

        private static double Number(KeyValuePair<int, string> line, string what)
        {
            return DstvText.ParseNumber(line.Value.Trim(), what, line.Key);
        }

        private static string Field(string text)
        {
            text = (text ?? string.Empty).Trim();
            return "  " + (text.Length == 0 ? "-" : text);
        }

        #endregion
    }
}
