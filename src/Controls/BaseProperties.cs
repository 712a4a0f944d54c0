namespace TALLENEX.Applications.Cam.Controls {
	using System.ComponentModel;

	using TALLENEX.Shared.StruCad;
	using TALLENEX.Shared.Utility;

	/// <summary>Base shape properties.</summary>
	public class BaseProperties {
		/// <summary>Gets or sets the StockSize of the shape.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("StockSizeCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public string StockSize { get; set; }

		/// <summary>Gets or sets the Shape.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("ShapeCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public string Shape { get; set; }

		/// <summary>Gets or sets the Depth.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("DepthCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public Length Depth { get; set; }

		/// <summary>Gets or sets the FlangeThickness.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("FlangeThicknessCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public Length FlangeThickness { get; set; }

		/// <summary>Gets or sets the RootRadius.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("RootRadiusCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public Length RootRadius { get; set; }

		/// <summary>Gets or sets the WebThickness.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("WebThicknessCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public Length WebThickness { get; set; }

		/// <summary>Gets or sets the Width.</summary>
		[ReadOnly(true)]
		[LocalizedDisplayName("WidthCaption")]
		[LocalizedCategory("ShapePropertiesCaption")]
		[LocalizedDescription("ShapePropertiesCaption")]
		public Length Width { get; set; }
	}
}
