/*
 * Holds shared lookup tables for cope variable names and face codes, plus a nested type that turns
 * a centre notch's raw width, height and radius expressions into named assignment strings. Its
 * constructor puts each expression after its component name and an equals sign. It also builds
 * diagram entries from the text up to the first dot of the first two width expressions and the
 * first height expression. All results are set once at construction and only read afterwards,
 * through properties.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		/// <summary>
		/// Created on the first access to Value; Lazy's default mode lets only one thread run the
		/// factory.
		/// </summary>
		private static readonly Lazy<CopeLibrary> _impl = new Lazy<CopeLibrary>(() => new CopeLibrary());

		/// <summary>
		/// These arrays are public and writable, so a caller can change the shared names.
		/// </summary>
		public static string[] SpanVariableNames = new string[] { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n" };
		public static string[] RadiusVariableNames = new string[] { "r", "s" };
		public static string[] AngleVariableNames = new string[] { "α", "β", "γ", "δ", "ε", "ζ", "η", "θ" };

		public static Dictionary<FaceType, string> FaceTypeToFaceCode = new Dictionary<FaceType, string>()
		{
			{ FaceType.WebFront, "wf" },
			{ FaceType.WebRear, "wr" },
			{ FaceType.TopFlange, "tf" },
			{ FaceType.BotFlange, "bf" }
		};

		/// <summary>
		/// Inverse of FaceTypeToFaceCode; a new face code has to be added to both maps so lookups
		/// in either direction stay in step.
		/// </summary>
		public static Dictionary<string, FaceType> FaceCodeToFaceType = new Dictionary<string, FaceType>()
		{
			{ "wf", FaceType.WebFront },
			{ "wr", FaceType.WebRear },
			{ "tf", FaceType.TopFlange },
			{ "bf", FaceType.BotFlange }
		};

		internal class NotchSquareCentreComponents
		{
			string[] mWidthExpression;
			string[] mHeightExpression;
			string[] mRadiusExpression;
			string[] mDiagramWidthExpressions;
			string[] mDiagramHeightExpressions;

			private NotchSquareCentreComponents()
			{
			}

			public NotchSquareCentreComponents(string widthExpression0, string widthExpression1, string heightExpression0, string heightExpression1, string heightExpression2, 
				string radiusExpression0, string radiusExpression1)
			{
				mWidthExpression = new string[] { CopeLibrary.CentreNotchComponentWidth0 + "=" + widthExpression0, CopeLibrary.CentreNotchComponentWidth1 + "=" + widthExpression1 };
				mHeightExpression = new string[] { CopeLibrary.CentreNotchComponentHeight0 + "=" + heightExpression0, CopeLibrary.CentreNotchComponentHeight1 + "=" + heightExpression1, CopeLibrary.CentreNotchComponentHeight2 + "=" + heightExpression2 };
				mRadiusExpression = new string[] { CopeLibrary.CentreNotchComponentRadius0 + "=" + radiusExpression0, CopeLibrary.CentreNotchComponentRadius1 + "=" + radiusExpression1 };

				// Keeps the text up to and including the first dot, so "-wf.a" gives "-wf.". With
				// no dot, IndexOf returns -1 and the result is empty, and a null expression
				// throws.
				string wE0 = widthExpression0.Substring(0, widthExpression0.IndexOf(".") + 1);
				string wE1 = widthExpression1.Substring(0, widthExpression1.IndexOf(".") + 1);
				string hE0 = heightExpression0.Substring(0, heightExpression0.IndexOf(".") + 1);
				wE0 = wE0.Replace("-", "");
				wE1 = wE1.Replace("-", "");
				hE0 = hE0.Replace("-", "");
				mDiagramWidthExpressions = new string[] { NotchComponent_DiagramWidthExpression + 0 + "=" + wE0 + "boundsEdge", 
					NotchComponent_DiagramWidthExpression + 1 + "=" + wE1 + "boundsEdge", 
					NotchComponent_DiagramWidthExpression + 2 + "=" + hE0 + "boundsEdge"};
				// Built from the same three prefixes as the width entries, each followed by
				// "boundsEdge".
				mDiagramHeightExpressions = new string[] { NotchComponent_DiagramHeightExpression + 0 + "=" + wE0 + "boundsEdge",
					NotchComponent_DiagramHeightExpression + 1 + "=" + wE1 + "boundsEdge", NotchComponent_DiagramHeightExpression + 2 + "=" + hE0 + "boundsEdge" };
			}

			public string[] Width { get { return mWidthExpression; } }
			public string[] Height { get { return mHeightExpression; } }
			public string[] Radius { get { return mRadiusExpression; } }
			public string[] diagramWidthExpressions { get { return mDiagramWidthExpressions; } }
			public string[] diagramHeightExpressions { get { return mDiagramHeightExpressions; } }
		}
	}
}
