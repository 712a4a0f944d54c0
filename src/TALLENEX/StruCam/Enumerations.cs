namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// The face of a piece that a feature (hole, profile, fitting, contour, split line) lies on.
    /// The values follow the program's own FaceType, so None is the default face: a feature whose
    /// face was never set. Web faces span the section depth across the face and flange faces the
    /// section width.
    /// </summary>
    [Serializable]
    public enum Face
    {
        /// <summary>
        /// No face given. A plate profile read without a face keeps this value.
        /// </summary>
        None = 0,

        /// <summary>
        /// The top flange.
        /// </summary>
        TopFlange = 1,

        /// <summary>
        /// The front of the web.
        /// </summary>
        WebFront = 2,

        /// <summary>
        /// The bottom flange.
        /// </summary>
        BottomFlange = 3,

        /// <summary>
        /// The rear of the web.
        /// </summary>
        WebRear = 4
    }

    /// <summary>
    /// The tool that makes a hole, or what a hole record stands for (a mark or the piece stamp).
    /// </summary>
    [Serializable]
    public enum ToolType
    {
        /// <summary>
        /// Not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A round drill or punch; a slot made with it has round ends.
        /// </summary>
        Round,

        /// <summary>
        /// A square punch.
        /// </summary>
        SquarePunch,

        /// <summary>
        /// A square slot miller; a slot made with it has square ends.
        /// </summary>
        SquareSlotMiller,

        /// <summary>
        /// An oblong slot punch.
        /// </summary>
        OblongSlot,

        /// <summary>
        /// A countersink.
        /// </summary>
        CounterSink,

        /// <summary>
        /// A blind (part-depth) drill.
        /// </summary>
        BlindHole,

        /// <summary>
        /// A pop mark.
        /// </summary>
        PopMark,

        /// <summary>
        /// A left-hand thread tap.
        /// </summary>
        LeftThread,

        /// <summary>
        /// A right-hand thread tap.
        /// </summary>
        RightThread,

        /// <summary>
        /// A multiple (gang) tool.
        /// </summary>
        Multiple,

        /// <summary>
        /// Not a hole: the position and face where the piece mark is stamped.
        /// </summary>
        Stamp
    }

    /// <summary>
    /// What a profile outline is marked as, besides being cut. Unknown for ordinary cut contours.
    /// </summary>
    [Serializable]
    public enum ScribeType
    {
        /// <summary>
        /// Not a scribed outline.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The outline of the front web face.
        /// </summary>
        WebFront
    }

    /// <summary>
    /// Where the dimensions of a feature are measured from. The first three are the DSTV
    /// references of holes and contour points; the last two say which surface a scribe contour was
    /// taken from.
    /// </summary>
    [Serializable]
    public enum DimensionReference
    {
        /// <summary>
        /// Measured from the start of the piece.
        /// </summary>
        At_Start_Of_Piece = 0,

        /// <summary>
        /// Measured from the end of the piece.
        /// </summary>
        At_End_Of_Piece,

        /// <summary>
        /// Measured from the centre of the piece.
        /// </summary>
        At_Center_Of_Piece,

        /// <summary>
        /// A scribe drawn on the outer face of the plate.
        /// </summary>
        OuterFace,

        /// <summary>
        /// A scribe taken from the geometry of the plate (its cut outline).
        /// </summary>
        GeometryPlate
    }

    /// <summary>
    /// The way an arc edge turns from its start to its end, seen in face coordinates (X along the
    /// piece, Y across the face).
    /// </summary>
    [Serializable]
    public enum ArcDirection
    {
        /// <summary>
        /// Turning clockwise (decreasing angle).
        /// </summary>
        Clockwise = 0,

        /// <summary>
        /// Turning anticlockwise (increasing angle).
        /// </summary>
        AntiClockwise
    }

    /// <summary>
    /// The direction a hole is machined in, along one of the piece axes.
    /// </summary>
    [Serializable]
    public enum ProfileDirection
    {
        /// <summary>
        /// Along +X.
        /// </summary>
        XPositive = 0,

        /// <summary>
        /// Along -X.
        /// </summary>
        XNegative,

        /// <summary>
        /// Along +Y.
        /// </summary>
        YPositive,

        /// <summary>
        /// Along -Y.
        /// </summary>
        YNegative,

        /// <summary>
        /// Along +Z.
        /// </summary>
        ZPositive,

        /// <summary>
        /// Along -Z.
        /// </summary>
        ZNegative
    }
}
