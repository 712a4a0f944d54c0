namespace TALLENEX.DstvReader
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using TALLENEX.DSTV;
    using TALLENEX.StruCam;

    /// <summary>
    /// Reads a DSTV NC file (.nc, .nc1) into a piece.
    /// </summary>
    /// <remarks>
    /// <see cref="Read"/> takes the lines of the file; the blocks are read when the piece or the
    /// DSTV data is first asked for, so that a malformed file makes <see cref="Process"/> (or
    /// <see cref="ProcessAsDstvFile"/>) throw a <see cref="DstvFormatException"/> whose message
    /// names the file, the line and what is wrong.
    /// The file must begin with an ST block and end with EN. The blocks read are ST, BO, AK, IK,
    /// KO, PU, SI and KA; other blocks of the standard are passed over. Lines beginning with **
    /// are comments; those of the ST block are kept in the header comments.
    /// </remarks>
    public class Reader
    {
        #region Data

        // The block names of the standard. A block name stands at the start of its line.
        private static readonly HashSet<string> BlockNames = new HashSet<string>()
        {
            "ST", "EN", "BO", "SI", "AK", "IK", "PU", "KO", "SC", "TO", "UE", "PR", "KA", "BR", "VO", "WA", "FP", "LP", "RT", "EB", "LB"
        };

        // The UTF-8 byte order mark as one-byte characters: some editors put it before ST.
        private const string ByteOrderMark = "\u00EF\u00BB\u00BF";

        private string mFileName;
        private string[] mLines;
        private DstvData mDstvPiece;

        #endregion

        #region Properties

        /// <summary>
        /// The content of the file read, with its header comments. Reading it reads the blocks of
        /// the file, if that has not happened yet.
        /// </summary>
        public DstvData DstvPiece
        {
            get
            {
                if (mDstvPiece == null)
                {
                    mDstvPiece = ParseFile();
                }
                return mDstvPiece;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the lines of a DSTV file. Throws as File.ReadAllLines does when the file cannot
        /// be opened.
        /// </summary>
        public void Read(string filename)
        {
            mLines = File.ReadAllLines(filename, DstvText.FileEncoding);
            if (mLines.Length > 0 && mLines[0].StartsWith(ByteOrderMark, StringComparison.Ordinal))
            {
                mLines[0] = mLines[0].Substring(ByteOrderMark.Length);
            }
            mFileName = filename;
            mDstvPiece = null;
        }

        /// <summary>
        /// The piece of the file read: its header, section and length, holes (a slot as its hole
        /// and a virtual hole at its far end), outer and inner profiles per face, marks and
        /// marking lines as fittings, bends and end cuts.
        /// </summary>
        /// <exception cref="DstvFormatException">The file is not a DSTV file, or a line of it
        /// cannot be read.</exception>
        public Piece Process()
        {
            DstvData data = DstvPiece;
            try
            {
                return new DstvPieceBuilder(data).Build();
            }
            catch (DstvFormatException e)
            {
                throw new DstvFormatException(string.Format("The DSTV file {0} cannot be read. {1}", Path.GetFileName(mFileName), e.Message));
            }
        }

        /// <summary>
        /// The content of the file read, as DSTV data.
        /// </summary>
        /// <exception cref="DstvFormatException">The file is not a DSTV file, or a line of it
        /// cannot be read.</exception>
        public DstvData ProcessAsDstvFile()
        {
            return DstvPiece;
        }

        #endregion

        #region Reading the blocks

        private DstvData ParseFile()
        {
            if (mLines == null)
            {
                throw new InvalidOperationException("No DSTV file has been read.");
            }

            try
            {
                return ParseLines();
            }
            catch (DstvFormatException e)
            {
                throw new DstvFormatException(string.Format("The DSTV file {0} cannot be read. {1}", Path.GetFileName(mFileName), e.Message));
            }
        }

        private DstvData ParseLines()
        {
            DstvData data = new DstvData();

            int index = 0;
            while (index < mLines.Length && (mLines[index].Trim().Length == 0 || IsComment(mLines[index])))
            {
                if (IsComment(mLines[index]))
                {
                    data.HeaderComments.Add(mLines[index].Trim());
                }
                index++;
            }
            if (index == mLines.Length || mLines[index].Trim() != "ST")
            {
                throw DstvText.Error(index + 1, "the file does not begin with an ST block, so it is not a DSTV NC file.");
            }

            // The ST block: every line up to the next block is a header line or a comment.
            int headerLineNumber = index + 1;
            List<KeyValuePair<int, string>> headerLines = new List<KeyValuePair<int, string>>();
            for (index++; index < mLines.Length && !IsBlockName(mLines[index]); index++)
            {
                if (IsComment(mLines[index]))
                {
                    data.HeaderComments.Add(mLines[index].Trim());
                }
                else
                {
                    headerLines.Add(new KeyValuePair<int, string>(index + 1, mLines[index]));
                }
            }
            while (headerLines.Count > DstvHeader.FieldCount1990 && headerLines[headerLines.Count - 1].Value.Trim().Length == 0)
            {
                headerLines.RemoveAt(headerLines.Count - 1);
            }
            data.Header = DstvHeader.Parse(headerLines, headerLineNumber);

            bool ended = false;
            while (index < mLines.Length && !ended)
            {
                string block = mLines[index].Trim();
                int blockLineNumber = index + 1;
                index++;

                List<KeyValuePair<int, string>> blockLines = new List<KeyValuePair<int, string>>();
                for (; index < mLines.Length && !IsBlockName(mLines[index]); index++)
                {
                    if (mLines[index].Trim().Length > 0 && !IsComment(mLines[index]))
                    {
                        blockLines.Add(new KeyValuePair<int, string>(index + 1, mLines[index]));
                    }
                }

                switch (block)
                {
                    case "BO":
                        foreach (KeyValuePair<int, string> line in blockLines)
                        {
                            data.Holes.Add(DstvHole.Parse(DstvText.Fields(line.Value), line.Key));
                        }
                        break;
                    case "AK":
                        ParseContours(data, blockLines, DstvContour.ContourKind.Outer, blockLineNumber);
                        break;
                    case "IK":
                        ParseContours(data, blockLines, DstvContour.ContourKind.Inner, blockLineNumber);
                        break;
                    case "KO":
                        ParseContours(data, blockLines, DstvContour.ContourKind.PunchMarking, blockLineNumber);
                        break;
                    case "PU":
                        ParseContours(data, blockLines, DstvContour.ContourKind.PowderMarking, blockLineNumber);
                        break;
                    case "SI":
                        foreach (KeyValuePair<int, string> line in blockLines)
                        {
                            data.Marks.Add(DstvMark.Parse(line.Value, line.Key));
                        }
                        break;
                    case "KA":
                        foreach (KeyValuePair<int, string> line in blockLines)
                        {
                            data.Bends.Add(DstvBend.Parse(DstvText.Fields(line.Value), line.Key));
                        }
                        break;
                    case "ST":
                        throw DstvText.Error(blockLineNumber, "a second ST block; a DSTV file holds one piece.");
                    case "EN":
                        ended = true;
                        break;
                    default:
                        // A block of the standard that the piece has no place for.
                        break;
                }
            }
            if (!ended)
            {
                throw DstvText.Error(mLines.Length, "the file has no EN line; it may have been cut short.");
            }

            List<DstvContourPoint> outerPoints = data.Contours.Where(x => x.Kind == DstvContour.ContourKind.Outer).SelectMany(x => x.Points).ToList();
            if (outerPoints.Count > 0)
            {
                data.Header.ContourLength = outerPoints.Max(x => x.X) - outerPoints.Min(x => x.X);
            }
            return data;
        }

        /// <summary>
        /// Reads the lines of a contour block: each line with a face letter begins a contour.
        /// Closed contours need three points, marking lines two.
        /// </summary>
        private static void ParseContours(DstvData data, List<KeyValuePair<int, string>> lines, DstvContour.ContourKind kind, int blockLineNumber)
        {
            bool closed = kind == DstvContour.ContourKind.Outer || kind == DstvContour.ContourKind.Inner;
            DstvContour contour = null;
            int contourLineNumber = blockLineNumber;
            foreach (KeyValuePair<int, string> line in lines)
            {
                char face;
                DstvContourPoint point = DstvContour.ParsePoint(DstvText.Fields(line.Value), line.Key, out face);
                if (face != '\0')
                {
                    CheckContour(contour, closed, contourLineNumber);
                    contour = new DstvContour();
                    contour.Kind = kind;
                    contour.Face = face;
                    contourLineNumber = line.Key;
                    data.Contours.Add(contour);
                }
                else if (contour == null)
                {
                    throw DstvText.Error(line.Key, "the first point of a contour needs a face letter (o, u, v or h).");
                }

                // A contour's reference holds until a point gives another.
                if (point.Reference == '\0' && contour.Points.Count > 0)
                {
                    point.Reference = contour.Points[contour.Points.Count - 1].Reference;
                }
                contour.Points.Add(point);
            }
            CheckContour(contour, closed, contourLineNumber);
        }

        private static void CheckContour(DstvContour contour, bool closed, int lineNumber)
        {
            if (contour == null)
            {
                return;
            }
            int distinct = contour.Points.Select(x => new { x.X, x.Y }).Distinct().Count();
            if (closed && distinct < 3)
            {
                throw DstvText.Error(lineNumber, "the contour that begins here has fewer than three corners.");
            }
            if (!closed && contour.Points.Count < 2)
            {
                throw DstvText.Error(lineNumber, "the marking line that begins here has a single point.");
            }
        }

        private static bool IsComment(string line)
        {
            return line.TrimStart().StartsWith("**", StringComparison.Ordinal);
        }

        private static bool IsBlockName(string line)
        {
            return line.Length >= 2 && !char.IsWhiteSpace(line[0]) && BlockNames.Contains(line.TrimEnd());
        }

        #endregion
    }
}
