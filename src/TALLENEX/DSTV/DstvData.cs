namespace TALLENEX.DSTV
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The content of one DSTV NC file: the header with its comment lines, and the holes,
    /// contours, marking lines, text marks and bends of the piece.
    /// </summary>
    [Serializable]
    public class DstvData
    {
        #region Data

        private DstvHeader mHeader = new DstvHeader();
        private List<string> mHeaderComments = new List<string>();
        private List<DstvHole> mHoles = new List<DstvHole>();
        private List<DstvContour> mContours = new List<DstvContour>();
        private List<DstvMark> mMarks = new List<DstvMark>();
        private List<DstvBend> mBends = new List<DstvBend>();

        #endregion

        #region Properties

        /// <summary>
        /// The ST block. Never null.
        /// </summary>
        public DstvHeader Header
        {
            get { return mHeader; }
            set { mHeader = value ?? new DstvHeader(); }
        }

        /// <summary>
        /// The comment lines of the header, in order, each as it stands in the file from its
        /// leading ** on (e.g. "** made by hand"). The cope comment block of the program is
        /// among them.
        /// </summary>
        public List<string> HeaderComments
        {
            get { return mHeaderComments; }
        }

        /// <summary>
        /// The holes, slots and hole marks (BO).
        /// </summary>
        public List<DstvHole> Holes
        {
            get { return mHoles; }
        }

        /// <summary>
        /// The outer and inner contours (AK, IK) and the marking lines (KO, PU), in file order.
        /// </summary>
        public List<DstvContour> Contours
        {
            get { return mContours; }
        }

        /// <summary>
        /// The text marks (SI).
        /// </summary>
        public List<DstvMark> Marks
        {
            get { return mMarks; }
        }

        /// <summary>
        /// The bends (KA).
        /// </summary>
        public List<DstvBend> Bends
        {
            get { return mBends; }
        }

        /// <summary>
        /// A comment written straight after ST, e.g. naming the file; null for none. Not kept when
        /// a file is read: its comments all go to <see cref="HeaderComments"/>.
        /// </summary>
        public string TitleComment { get; set; }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the file: ST with the header (the title comment first, the header comments
        /// last, just before the end of the header), then AK, IK, BO, KO, PU, SI and KA, each
        /// block only when it has entries, and EN.
        /// </summary>
        /// <param name="writer">Where the lines go.</param>
        /// <param name="layout1998">True for the 1998 layout: the header's text lines and the
        /// bevels of the contours. False for the 1990 layout, which has neither.</param>
        public void Write(TextWriter writer, bool layout1998)
        {
            writer.WriteLine("ST");
            if (!string.IsNullOrEmpty(TitleComment))
            {
                writer.WriteLine(CommentLine(TitleComment));
            }
            foreach (string line in mHeader.ToLines(layout1998))
            {
                writer.WriteLine(line);
            }
            foreach (string comment in mHeaderComments)
            {
                writer.WriteLine(CommentLine(comment));
            }

            foreach (DstvContour.ContourKind kind in new[] { DstvContour.ContourKind.Outer, DstvContour.ContourKind.Inner })
            {
                List<DstvContour> contours = mContours.Where(x => x.Kind == kind && x.Points.Count > 0).ToList();
                if (contours.Count > 0)
                {
                    writer.WriteLine(contours[0].BlockName);
                    foreach (DstvContour contour in contours)
                    {
                        bool withBevels = layout1998 && contour.Points.Any(x => x.HasBevels);
                        foreach (string line in contour.ToLines(withBevels))
                        {
                            writer.WriteLine(line);
                        }
                    }
                }
            }

            WriteBlock(writer, "BO", mHoles.Select(x => x.ToLine()));

            foreach (DstvContour.ContourKind kind in new[] { DstvContour.ContourKind.PunchMarking, DstvContour.ContourKind.PowderMarking })
            {
                WriteBlock(writer, kind == DstvContour.ContourKind.PunchMarking ? "KO" : "PU",
                    mContours.Where(x => x.Kind == kind && x.Points.Count > 0).SelectMany(x => x.ToLines(false)));
            }

            WriteBlock(writer, "SI", mMarks.Select(x => x.ToLine()));
            WriteBlock(writer, "KA", mBends.Select(x => x.ToLine()));
            writer.WriteLine("EN");
        }

        private static void WriteBlock(TextWriter writer, string name, IEnumerable<string> lines)
        {
            bool started = false;
            foreach (string line in lines)
            {
                if (!started)
                {
                    writer.WriteLine(name);
                    started = true;
                }
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// A comment as a line of the file: as it is when it already begins with **, otherwise
        /// after "** ".
        /// </summary>
        private static string CommentLine(string comment)
        {
            return comment.StartsWith("**", StringComparison.Ordinal) ? comment : "** " + comment;
        }

        #endregion
    }
}
