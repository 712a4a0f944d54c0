namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The cross-section of a piece: its shape code, stock size and main dimensions.
    /// </summary>
    /// <remarks>
    /// Shape is the section code the program reads (compared without case): UB, UC, RSJ, ASB,
    /// RSC, PFC, RSA, CHS, ROD, SHS, RHS, TEE, and FLAT, PLT or FLT for plates.
    /// Depth is the extent across the web faces and Width the extent across the flange faces. For
    /// a plate, Depth is the plate's width on its face and Width its thickness.
    /// Parameters is the section's own parameter list. For round sections [0] is the outside
    /// diameter and [1] the wall thickness; for ASB [1] is the top flange width and [2] the bottom
    /// flange width.
    /// </remarks>
    [Serializable]
    public class Section
    {
        #region Data

        private string mShape = string.Empty;
        private string mStockSize = string.Empty;
        private double mDepth;
        private double mWidth;
        private double mWebThickness;
        private double mFlangeThickness;
        private double mRootRadius;
        private List<double> mParameters = new List<double>();

        #endregion

        #region Properties

        /// <summary>
        /// The section code (UB, RSA, PLT, ...).
        /// </summary>
        public string Shape
        {
            get { return mShape; }
            set { mShape = value ?? string.Empty; }
        }

        /// <summary>
        /// The stock size name, e.g. "305x165x40".
        /// </summary>
        public string StockSize
        {
            get { return mStockSize; }
            set { mStockSize = value ?? string.Empty; }
        }

        /// <summary>
        /// The depth of the section (the height of the web faces).
        /// </summary>
        public double Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        /// <summary>
        /// The width of the section (the height of the flange faces).
        /// </summary>
        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        /// <summary>
        /// The web thickness (the wall thickness of hollow sections).
        /// </summary>
        public double WebThickness
        {
            get { return mWebThickness; }
            set { mWebThickness = value; }
        }

        /// <summary>
        /// The flange thickness.
        /// </summary>
        public double FlangeThickness
        {
            get { return mFlangeThickness; }
            set { mFlangeThickness = value; }
        }

        /// <summary>
        /// The root radius between web and flange.
        /// </summary>
        public double RootRadius
        {
            get { return mRootRadius; }
            set { mRootRadius = value; }
        }

        /// <summary>
        /// The section's parameter list. Never null.
        /// </summary>
        public List<double> Parameters
        {
            get { return mParameters; }
            set { mParameters = value ?? new List<double>(); }
        }

        #endregion
    }
}
