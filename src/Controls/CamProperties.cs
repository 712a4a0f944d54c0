/*
 * Holds a flat set of auto-properties whose component-model attributes tell a property grid how to
 * show them: localized captions and categories come from resource keys, PropertyOrder ranks them 1
 * to 10, and type converters control how values become text. The class keeps no logic or state
 * beyond the values callers set, and reads and writes go straight through the grid's property
 * descriptors.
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
    public class CamProperties: BaseProperties
    {
        /// <summary>
        /// All ten properties share one category key and pass that same key as their description,
        /// so the description text stays the same from one property to the next.
        /// </summary>
        [LocalizedDisplayName("QuantityCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(1)]
        public int Quantity { get; set; }

        [LocalizedDisplayName("GradeCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(2)]
        public String Grade { get; set; }


		/// <summary>
		/// ReadOnly stops the grid from replacing the array as a whole, while StringArrayConverter
		/// blanks the summary text shown for the string array in its value cell.
		/// </summary>
		[ReadOnly(true),
         LocalizedDisplayName("UserAttributesCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         TypeConverter(typeof(StringArrayConverter)),
         PropertyOrder(3)]
        public String[] UserAttributes { get; set; }


		[LocalizedDisplayName("ContractCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(4)]
        public String  Contract { get; set; }


        [LocalizedDisplayName("MarkCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(5)]
        public String Mark { get; set; }


        [LocalizedDisplayName("RevisionCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(6)]
        public String Revision { get; set; }


		/// <summary>
		/// CustomDoubleConverter decides how this double and the three other skew-cut angles are
		/// turned to and from text in the grid.
		/// </summary>
		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutWebStartCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(7)]
        public double SkewCutAngleWebStart { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutWebEndCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(8)]
        public double SkewCutAngleWebEnd { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutFlangeStartCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(9)]
        public double SkewCutAngleFlangeStart { get; set; }


		[TypeConverter(typeof(CustomDoubleConverter)),
         LocalizedDisplayName("SkewCutFlangeEndCaption"),
         LocalizedCategory("CamPropertiesCaption"),
         LocalizedDescription("CamPropertiesCaption"),
         PropertyOrder(10)]
        public double SkewCutAngleFlangeEnd { get; set; }
    }
}
