/*
 * Declares the int-backed enums used by batch processing: comparison and logical operators, action
 * kinds and how an action applies a value, feature kinds, and the parameter and filter names for
 * each feature. Members without explicit numbers count up from zero in declaration order, so
 * inserting or reordering members changes any number already stored.
 */
namespace TALLENEX.Applications.Cam.BatchProcessing
{
    public enum FilterOperation : int
    {
        EqualTo, NotEqualTo,
        GreaterThan, GreaterThanOrEqualTo,
        LessThan, LessThanOrEqualTo
    }

    public enum LogicalOperation : int
    {
        And, Or
    }

    public enum ActionType : int
    {
        /// <summary>
        /// Delete is 0 and MirrorY is 7; a new action added at the end takes the next number, 8.
        /// </summary>
        Delete,
        ChangeParameter,
        ExtendCentre,
        ExtendLeft,
        ExtendRight,
        CutsToScribes,
        VShapeEndToMitreCutAndMitreScribe,
        MirrorY,
    }

    public enum ActionOperation : int
    {
        SetEqual,
        Add,
    }

    public enum CutsFilters : int
    {
        CutType,
        PrimaryCutFace,
        PrimaryCutFaceSide,
        PrimaryCutFaceSpan
    }

    public enum ScribeParameters : int
    {
        TextSizeBatch,
        TextRotationBatch,
        TextContentBatch
    }

    public enum CutsToScribesParameters : int
    {
        DrillHolesAtNotchRoundingRadius,
        DefaultNotchRoundingRadius,
        UseDashedScribeLines
    }

    public enum ExtendLengthParameters : int
    {
        PieceLength
    }

    public enum FeatureType : int
    {
        Piece,
        PieceDimensions,
        Hole,
        Scribe,
        Cuts
    }

    public enum HoleParameters : int
    {
        HoleType,
        Diameter,
        PositionX,
        PositionY,
        SlotLength,
        SlotAngle,
        Face,
    }
}
