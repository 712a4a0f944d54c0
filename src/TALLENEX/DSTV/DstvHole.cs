namespace TALLENEX.DSTV
{
    using System;
    using System.Text;

    /// <summary>
    /// The square hole option of DSTV files.
    /// </summary>
    public static class DstvHoleSettings
    {
        /// <summary>
        /// Which point of a square hole its DSTV position gives.
        /// </summary>
        public enum SquareHoleOrigin
        {
            /// <summary>
            /// The centre of the square.
            /// </summary>
            Centre = 0,

            /// <summary>
            /// The top left corner of the square; the hole views draw the square from it.
            /// </summary>
            TopLeft = 1
        }
    }

    /// <summary>
    /// One line of a BO block: a hole, slot or mark on a face.
    /// </summary>
    /// <remarks>
    /// The line holds the face letter, x and y (a reference letter may follow x), the diameter
    /// with a letter for its kind (none: drilled; s: countersunk; g: threaded; l: left-hand
    /// thread; m: marked; q: square), then optionally the depth (0 for a through hole). A slot
    /// has the letter l after the depth and then its length, height and angle; a countersink has
    /// its angle and head diameter after the depth.
    /// </remarks>
    [Serializable]
    public class DstvHole
    {
        #region Enumerations

        /// <summary>
        /// The kind of a hole, from the letter after its diameter.
        /// </summary>
        public enum HoleKind
        {
            /// <summary>
            /// A drilled (or punched) round hole.
            /// </summary>
            Drilled = 0,

            /// <summary>
            /// A countersunk hole (s).
            /// </summary>
            CounterSunk,

            /// <summary>
            /// A right-hand threaded hole (g).
            /// </summary>
            Thread,

            /// <summary>
            /// A left-hand threaded hole (l).
            /// </summary>
            LeftThread,

            /// <summary>
            /// A mark made with the drill or punch (m).
            /// </summary>
            Mark,

            /// <summary>
            /// A square punched hole, or a slot with square ends (q).
            /// </summary>
            Square
        }

        #endregion

        #region Data

        private const string KindLetters = " sglmq";

        private static DstvHoleSettings.SquareHoleOrigin msSquareOrigin = DstvHoleSettings.SquareHoleOrigin.Centre;

        #endregion

        #region Properties

        /// <summary>
        /// Which point of a square hole its position gives, for every DSTV file read from now on.
        /// The program sets it from its options file; the hole views read it when they draw.
        /// </summary>
        public static DstvHoleSettings.SquareHoleOrigin SquareOrigin
        {
            get { return msSquareOrigin; }
            set { msSquareOrigin = value; }
        }

        /// <summary>
        /// The face letter: o, u, v or h.
        /// </summary>
        public char Face { get; set; } = 'v';

        /// <summary>
        /// X along the piece.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y across the face, measured from the edge or middle the reference gives.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The dimension reference of Y: o (top edge), u (bottom edge), m (middle), or '\0' for
        /// none.
        /// </summary>
        public char Reference { get; set; }

        /// <summary>
        /// The diameter (the side of a square hole).
        /// </summary>
        public double Diameter { get; set; }

        /// <summary>
        /// The kind of hole.
        /// </summary>
        public HoleKind Kind { get; set; }

        /// <summary>
        /// The depth of a blind hole or countersink; 0 for a through hole.
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// True for a slot.
        /// </summary>
        public bool IsSlot { get; set; }

        /// <summary>
        /// The length a slot runs from its start position along its angle.
        /// </summary>
        public double SlotLength { get; set; }

        /// <summary>
        /// The height of a slot across its length.
        /// </summary>
        public double SlotHeight { get; set; }

        /// <summary>
        /// The angle of a slot in degrees, anticlockwise from the x axis.
        /// </summary>
        public double SlotAngle { get; set; }

        /// <summary>
        /// The angle of a countersink in degrees; 0 when not given.
        /// </summary>
        public double CounterSinkAngle { get; set; }

        /// <summary>
        /// The head diameter of a countersink; 0 when not given.
        /// </summary>
        public double HeadDiameter { get; set; }

        #endregion

        #region Reading and writing

        /// <summary>
        /// Reads a BO line.
        /// </summary>
        internal static DstvHole Parse(string[] fields, int lineNumber)
        {
            if (fields.Length < 4 || !DstvText.IsFaceLetter(fields[0]))
            {
                throw DstvText.Error(lineNumber, "a hole needs a face letter (o, u, v or h), x, y and a diameter.");
            }

            DstvHole hole = new DstvHole();
            hole.Face = char.ToLowerInvariant(fields[0][0]);
            string letters;
            hole.X = DstvText.ParseValue(fields[1], "hole x", lineNumber, out letters);
            hole.Reference = DstvText.ParseReference(letters);
            hole.Y = DstvText.ParseValue(fields[2], "hole y", lineNumber, out letters);
            if (hole.Reference == '\0')
            {
                hole.Reference = DstvText.ParseReference(letters);
            }

            hole.Diameter = DstvText.ParseValue(fields[3], "hole diameter", lineNumber, out letters);
            int kind = letters.Length == 0 ? 0 : (letters.Length == 1 ? KindLetters.IndexOf(char.ToLowerInvariant(letters[0])) : -1);
            if (kind <= 0 && letters.Length > 0)
            {
                throw DstvText.Error(lineNumber, "\"{0}\" is not a kind of hole.", letters);
            }
            if (hole.Diameter < 0.0)
            {
                throw DstvText.Error(lineNumber, "the hole diameter {0} is less than 0.", fields[3]);
            }
            hole.Kind = (HoleKind)kind;

            if (fields.Length > 4)
            {
                hole.Depth = DstvText.ParseValue(fields[4], "hole depth", lineNumber, out letters);
                if (letters.Equals("l", StringComparison.OrdinalIgnoreCase))
                {
                    hole.IsSlot = true;
                    hole.SlotLength = DstvText.OptionalNumber(fields, 5, "slot length", lineNumber);
                    hole.SlotHeight = DstvText.OptionalNumber(fields, 6, "slot height", lineNumber);
                    hole.SlotAngle = DstvText.OptionalNumber(fields, 7, "slot angle", lineNumber);
                }
                else if (letters.Length > 0)
                {
                    throw DstvText.Error(lineNumber, "the hole depth \"{0}\" is not a number.", fields[4]);
                }
                else if (hole.Kind == HoleKind.CounterSunk)
                {
                    hole.CounterSinkAngle = DstvText.OptionalNumber(fields, 5, "countersink angle", lineNumber);
                    hole.HeadDiameter = DstvText.OptionalNumber(fields, 6, "countersink head diameter", lineNumber);
                }
            }
            return hole;
        }

        /// <summary>
        /// The BO line of the hole.
        /// </summary>
        internal string ToLine()
        {
            StringBuilder line = new StringBuilder();
            line.Append("  ").Append(Face).Append(' ');
            line.Append(DstvText.Coordinate(X, Reference));
            line.Append(DstvText.Number(Y)).Append(' ');
            line.Append(DstvText.Number(Diameter, 8));
            if (Kind != HoleKind.Drilled)
            {
                line.Append(KindLetters[(int)Kind]);
            }

            if (IsSlot)
            {
                line.Append(DstvText.Number(Depth, 8)).Append('l');
                line.Append(DstvText.Number(SlotLength, 8));
                line.Append(DstvText.Number(SlotHeight, 8));
                line.Append(DstvText.Number(SlotAngle, 8));
            }
            else if (Kind == HoleKind.CounterSunk && (CounterSinkAngle != 0.0 || HeadDiameter != 0.0))
            {
                line.Append(DstvText.Number(Depth, 8));
                line.Append(DstvText.Number(CounterSinkAngle, 8));
                line.Append(DstvText.Number(HeadDiameter, 8));
            }
            else if (Depth != 0.0)
            {
                line.Append(DstvText.Number(Depth, 8));
            }
            return line.ToString();
        }

        #endregion
    }
}
