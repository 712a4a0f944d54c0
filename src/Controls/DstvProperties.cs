/*
 * Gathers header values and per-face reference points as grid-editable properties, with display
 * text drawn from localized resource keys. The class-level PropertySorter reorders the descriptors
 * by PropertyOrder before the grid lists them, so the numbered header fields keep ranks 1 to 10
 * instead of alphabetical order. Hole and contour reference points form two further categories,
 * each with top flange, bottom flange, web front and web rear entries of type
 * DimensionalReference. No logic runs here, and values pass through the setters unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Imports;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
    #region DstvProperties

    /// <summary>
    /// PropertySorter's GetProperties pairs each property name with its PropertyOrderAttribute
    /// value, sorts the pairs and hands the resulting name list to
    /// PropertyDescriptorCollection.Sort; a property without the attribute is paired with order 0,
    /// which covers the eight reference-point properties below.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class DstvProperties: BaseProperties
    {
        [LocalizedDisplayName("OrderIdentificationCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(1)]
        public String OrderIdentification { get; set; }


        [LocalizedDisplayName("DrawingIdentificationCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(2)]
        public String DrawingIdentification { get; set; }


		[LocalizedDisplayName("PhaseIdentificationCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(3)]
        public String
            PhaseIdentification { get; set; }


		[LocalizedDisplayName("PieceIdentificationCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(4)]
        public String PieceIdentification { get; set; }


		[LocalizedDisplayName("SteelQualityCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(5)]
        public String SteelQuality { get; set; }


		/// <summary>
		/// QuantityOfPieces is an int, so the grid's default integer conversion rejects text that
		/// is not a whole number before the setter is reached.
		/// </summary>
		[LocalizedDisplayName("QuantityOfPiecesCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(6)]
        public int QuantityOfPieces { get; set; }


		/// <summary>
		/// The four skew-cut angles reuse the display keys of the matching CamProperties members,
		/// differ only in category key, and share CustomDoubleConverter for their text form.
		/// </summary>
		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutWebStartCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(7)]
        public double SkewCutAngleWebStart { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutWebEndCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(8)]
        public double SkewCutAngleWebEnd { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutFlangeStartCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(9)]
        public double SkewCutAngleFlangeStart { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutFlangeEndCaption"),
         LocalizedCategory("DstvPropertiesCaption"),
         LocalizedDescription("DstvPropertiesCaption"),
         PropertyOrder(10)]
        public double SkewCutAngleFlangeEnd { get; set; }

        /// <summary>
        /// These four hole reference points carry no PropertyOrder, so the sorter gives each of
        /// them order 0; their order among themselves and against other order-0 properties depends
        /// on how PropertyOrderPair compares equal orders.
        /// </summary>
        [LocalizedDisplayName("TopFlangeCaption"),
         LocalizedCategory("HoleReferencePointsCaption"),
         LocalizedDescription("HoleReferencePointsCaption")]
        public DimensionalReference TopFlangeHolesReferencePoint { get; set; }


		[LocalizedDisplayName("BottomFlangeCaption"),
         LocalizedCategory("HoleReferencePointsCaption"),
         LocalizedDescription("HoleReferencePointsCaption")]
        public DimensionalReference BottomFlangeHolesReferencePoint { get; set; }


		[LocalizedDisplayName("WebFrontCaption"),
         LocalizedCategory("HoleReferencePointsCaption"),
         LocalizedDescription("HoleReferencePointsCaption")]
        public DimensionalReference WebFrontHolesReferencePoint { get; set; }


		[LocalizedDisplayName("WebRearCaption"),
         LocalizedCategory("HoleReferencePointsCaption"),
         LocalizedDescription("HoleReferencePointsCaption")]
        public DimensionalReference WebRearHolesReferencePoint { get; set; }


        /// <summary>
        /// The contour group reuses the display keys of the hole group, so in a view without
        /// category headings both sets show identical captions and only the category tells them
        /// apart.
        /// </summary>
        [LocalizedDisplayName("TopFlangeCaption"),
         LocalizedCategory("ContourReferencePoints"),
         LocalizedDescription("ContourReferencePoints")]
        public DimensionalReference TopFlangeCutsReferencePoint { get; set; }


		[LocalizedDisplayName("BottomFlangeCaption"),
         LocalizedCategory("ContourReferencePoints"),
         LocalizedDescription("ContourReferencePoints")]
        public DimensionalReference BottomFlangeCutsReferencePoint { get; set; }


		[LocalizedDisplayName("WebFrontCaption"),
         LocalizedCategory("ContourReferencePoints"),
         LocalizedDescription("ContourReferencePoints")]
        public DimensionalReference WebFrontCutsReferencePoint { get; set; }


		[LocalizedDisplayName("WebRearCaption"),
         LocalizedCategory("ContourReferencePoints"),
         LocalizedDescription("ContourReferencePoints")]
        public DimensionalReference WebRearCutsReferencePoint { get; set; }
    }
    #endregion
}
