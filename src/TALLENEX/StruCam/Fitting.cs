namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A marking on a face of a piece: a text (MarkName at X, Y with a height and angle), or one
    /// or more scribe contours, made by scribing or by stamping.
    /// </summary>
    [Serializable]
    public class Fitting
    {
        #region Enumerations

        /// <summary>
        /// How a fitting is marked on the steel.
        /// </summary>
        [Serializable]
        public enum ProfileMarkType
        {
            /// <summary>
            /// Scribed.
            /// </summary>
            Scribe = 0,

            /// <summary>
            /// Stamped.
            /// </summary>
            Stamp
        }

        #endregion

        #region Data

        private Face mFace = Face.None;
        private ProfileMarkType mProfileMarkType = ProfileMarkType.Scribe;
        private string mMarkName = string.Empty;
        private double mX;
        private double mY;
        private double mHeight;
        private double mAngle;
        private List<ScribeContour> mContours = new List<ScribeContour>();

        #endregion

        #region Properties

        /// <summary>
        /// The face the fitting is on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// Scribed or stamped.
        /// </summary>
        public ProfileMarkType TypeOfProfileMark
        {
            get { return mProfileMarkType; }
            set { mProfileMarkType = value; }
        }

        /// <summary>
        /// The text to mark; empty for a contour-only fitting.
        /// </summary>
        public string MarkName
        {
            get { return mMarkName; }
            set { mMarkName = value; }
        }

        /// <summary>
        /// X of the text position.
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Y of the text position.
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        /// <summary>
        /// The text height.
        /// </summary>
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        /// The text angle in degrees, anticlockwise from the piece's X axis.
        /// </summary>
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }

        /// <summary>
        /// The scribe contours of the fitting.
        /// </summary>
        public List<ScribeContour> Contours
        {
            get { return mContours; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a scribe contour.
        /// </summary>
        public void AddContour(ScribeContour contour)
        {
            mContours.Add(contour);
        }

        #endregion
    }
}
