/*
 * Shared enums and small contracts for the CAM code: profile shape codes, flattened face
 * identifiers, hole, measurement and scribe kinds, cope sides and spans, cut types, and delegate
 * signatures for cope pattern matching and edited-face resolution. Most of these enums give
 * explicit integer values, so those numbers, not member positions, carry the stored meaning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Enumerates the different types of profile. Each shape has their own type identifier.
    /// </summary>
    public enum ShapeType : int
    {
        Unknown = 0,
        UniversalBeam = 1,
        UniversalColumn = 2,
        RolledSteelJoists = 3,
        AsymmetricBeamSection = 4,
        RolledSteelChannels = 5,
        ParallelFlangeChannels = 6,
        RightSquareAngle = 7,
        CircularHollowSection = 8,
        CircularSection = 9,
        SquareHollowSection = 10,
        RectangularHollowSection = 11,
        TeeSection = 12,
        FlatSection = 13
    }

    /// <summary>
    /// Each member is a distinct power of two, from Unknown = 1 to B = 256, so values can be ORed
    /// into a mask. There is no zero member, so default(DSTVShapeType) names none of them.
    /// </summary>
    public enum DSTVShapeType : int
    {
        Unknown = 1,
        I = 2,
        U = 4,
        L = 8,
        RO = 16,
        RU = 32,
        M = 64,
        T = 128,
        B = 256,
    }

    /// <summary>
    /// Profile faces when the profiles are converted to a flattened representation.
    /// </summary>
    public enum FaceType : int
    {
        Unknown = 0,
        TopFlange = 1,
        WebFront = 2,
        BotFlange = 3,
        WebRear = 4
    }

    /// <summary>
    /// Values 0 to 4 equal the FaceType values (BottomFlange and BotFlange are both 3), so a cast
    /// between the two keeps those faces. The inside faces 5 to 8 have no FaceType counterpart.
    /// </summary>
    public enum InternalFaceType : int
    {
        Unknown = 0,
        TopFlange = 1,
        WebFront = 2,
        BottomFlange = 3,
        WebRear = 4,
        TopFlangeInside = 5,
        WebFrontInside = 6,
        BottomFlangeInside = 7,
        WebRearInside = 8, 
    }

    public enum ReferenceType : int
    {
        Horizontal = 0,
        Vertical = 1,
        Perpendicular = 2,
        /// <summary>
        /// Count equals the number of reference kinds above it (three) and is not itself a
        /// reference kind.
        /// </summary>
        Count = 3,
    }

    [TypeConverter(typeof(CamLocalizedEnumTypeConverter))]
    public enum DimensionalReference : int
    {
        Default = 0,
        Top = 1,
        Centre = 2,
        Bottom = 3,
    }

    public enum HoleType : int
    {
        [Browsable(false)]
        Unknown = 0,
        Regular = 1,
        CounterSunk = 2,
        PopMark = 3,
        Slot = 4,
        SquareSlot = 5,
        Square = 6,
        LeftThreaded = 7,
        RightThreaded = 8,
        BlindHole = 9,
    }

    public enum MeasurementType : int
    {
        Aligned = 0,
        Horizontal = 1,
        Vertical = 2,
    }

    public enum ScribeShape : int
    {
        Rectangle = 0,
        SingleCorner = 1,
        DiagonalCorners = 2,
        FourCorners = 3,
    }

    public interface ISelectable
    {
        bool Selected { get; set; }
        FaceType Face { get; }
        bool IsMovable { get; }
        TALLENEX.Shared.Geometry.Vector2 Position { get; set; }
        TALLENEX.Shared.Geometry.Vector2 GetGlobalPosition();
    }

    /// <summary>
    /// Each side is a single bit, so All is 1|2|4|8 = 15 and one side can be tested with &amp;.
    /// </summary>
    public enum CopeSide : int
    {
        Unknown = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bot = 8,
        All = Left | Right | Top | Bot,
    }
    #region cope pattern dynamic matching data structures

    /// <summary>
    /// Same bit values as CopeSide but without All, so a cast between the two keeps any single
    /// side.
    /// </summary>
    public enum ProfileSide : int
    {
        Unknown = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bot = 8,
    }

    /// <summary>
    /// Full = 3 is the union of Top (1) and Bot (2); Mid = 4 is a separate bit.
    /// </summary>
    public enum CopeSpan : int
    {
        Unknown = 0,
        Top = 1,
        Bot = 2,
        Full = 3,
        Mid = 4,
    }
    
    public enum ChopExtendDirection : int
    {
        X, Y
    }

    /// <summary>
    /// Values are consecutive integers from 0 to 31, not bits, so ORing two of them gives another
    /// member rather than a set. None is 0 and Unknown is 31.
    /// </summary>
    public enum CutTypeFlags : int
    {
        None = 0,
        Mitre = 1,
        MitreWithBevels = 2,
        DoubleChamferWithBevel = 3,
        RoundedBullnose = 4,
        HangingVShape = 5,
        GalvoLin_NL_01 = 6,
        GalvoLin_NR_01 = 7,
        GalvoLin_ND_01 = 8,
        CornerNotchSquare = 9,
        CornerNotchSquareRathole = 10,
        CornerNotchChamfered = 11,
        CornerNotchSquarePartialDepth = 12,
        CornerNotchSquareRatholePartialDepth = 13,
        CornerNotchChamferedPartialDepth = 14,
        CornerNotchSquareFullDepth = 15,
        CornerNotchSquareRatholeFullDepth = 16,
        CornerNotchChamferedFullDepth = 17,
        MiddleNotchSquare = 18,
        MiddleNotchSquareRathole = 19,
        MiddleNotchSquarePartialDepth = 20,
        MiddleNotchSquareRatholePartialDepth = 21,
        MiddleNotchSquareFullDepth = 22,
        MiddleNotchSquareRatholeFullDepth = 23,
        CentreNotchSquare = 24,
        CentreNotchSquareRathole = 25,
        CentreNotchSquarePartialDepth = 26,
        CentreNotchSquareRatholePartialDepth = 27,
        CentreNotchSquareFullDepth = 28,
        CentreNotchSquareRatholeFullDepth = 29,
        CornerRounded = 30,
        Unknown = 31, 
    }
    
    /// <summary>
    /// A matcher receives the extracted edges grouped by face, along with the pattern, cope and
    /// side to test, and returns a bool. Any extra arguments are boxed in a List&lt;ValueType&gt;.
    /// </summary>
    public delegate bool DelegateCopeMatch(System.Collections.Generic.Dictionary<
        FaceType, System.Collections.Generic.List<TALLENEX.Applications.Cam.Geometry.Edge2D>> extractedCopeEdges,
        CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams);

    public delegate void DelegateResolveEditedFace(Cope cope, FaceType editedFaceType, CopeSide editedCopeSide);

    #endregion
}
