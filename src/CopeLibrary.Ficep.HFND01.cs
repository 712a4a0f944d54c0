/*
 * Computes the set, get and bounds delegates for a combined HFND01 cope that is built from two
 * parts. The HFNL01 part takes the four line co-variables at SpanVariableNames[4] to [7], and the
 * HFNR01 part takes the spans at [0] to [3]. The setter writes both parts in a fixed order. The
 * getter and the bounds delegate route each variable by name: e to h are renamed a to d for
 * HFNL01, and every other name goes to HFNR01 unchanged. The bounds delegate tries HFNL01 first
 * and falls back to Bounds_HFNR01.
 */
using System.Collections.Generic;
using System;
using TALLENEX.Shared.Geometry;
namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
 		#region Change variable set
        /// <summary>
        /// Gives the range for one HFNR01 span. It returns true only when varNameInNR matches
        /// SpanVariableNames[0] to [3]. For any other name, min and max are still overwritten with
        /// 0 and overlappedWidth, but the false result tells the caller the name was not handled.
        /// </summary>
        private bool Bounds_HFNR01(
		    CopeVariable var, string varNameInNR, 
			double nlWidth, double a, double b, double c, double d, 
			ref double min, ref double max)
		{

            bool retVal = false;

            PieceView pView = var.Cope.PieceView;
            //get the flange dimensions of the profile
            ProfileView topFlange = pView.GetProfileView(FaceType.BotFlange);
	
            double webThickness = pView.OriginalPiece.Section.WebThickness;
            double sectionWidth = topFlange.ProfileSize.X;
            // This is the flange size along Y minus the web thickness. It is the default upper
            // bound and also caps spans 1 and 3.
            double overlappedWidth = topFlange.ProfileSize.Y - webThickness;
            // Keeps a margin from the section edge equal to 10% of the smaller width. For example,
            // sectionWidth 0.3 and overlappedWidth 0.19 give 0.3 - 0.019 = 0.281.
            double overlappedWidthOffset = sectionWidth - Math.Min(sectionWidth * 0.1, overlappedWidth * 0.1);
            // The X limit from the cope's other sides caps spans 0 and 2, and the Y limit caps
            // spans 1 and 3.
            Vector2 limitsVariableBound = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, true);
            min = 0;
            max = overlappedWidth;

			if (String.Compare(varNameInNR, SpanVariableNames[0], StringComparison.Ordinal) == 0)
			{
			    // Span 0 must leave room for c plus nlWidth. With offset 0.281, c = 0.05 and
			    // nlWidth = 0.02, the cap is 0.211, unless the X limit minus 0.07 is smaller.
			    double minSpan = c + nlWidth ;
                max = Math.Min(overlappedWidthOffset - minSpan, limitsVariableBound.X - minSpan);
			    retVal = true;
			}
			else if (String.Compare(varNameInNR, SpanVariableNames[1], StringComparison.Ordinal) == 0)
			{
			    max = Math.Min(overlappedWidth, limitsVariableBound.Y);
			    retVal = true;
			}
			else if (String.Compare(varNameInNR, SpanVariableNames[2], StringComparison.Ordinal) == 0)
			{
			    // Same rule as span 0, with a as the companion span.
			    double minSpan = a + nlWidth ;
                max = Math.Min(overlappedWidthOffset - minSpan, limitsVariableBound.X - minSpan);
			    retVal = true;
			}
			else if (String.Compare(varNameInNR, SpanVariableNames[3], StringComparison.Ordinal) == 0)
			{
			    max = Math.Min(overlappedWidth, limitsVariableBound.Y);
			    retVal = true;
			}
			return retVal;
	    }

		public void DelegateSet_HFND01_L(CopeVariable var)
        {

            // PreSet_HFNR01_L runs before either part is written.
            PreSet_HFNR01_L(var);

            PieceView pieceView = var.Cope.PieceView;

            // Indices 0 to 3 are the HFNR01 spans and 4 to 7 are the HFNL01 line values. Each one
            // is fetched as a co-variable of var.
            CopeVariable span0;
            var.GetCoVariable(SpanVariableNames[0], out span0);

            CopeVariable span1;
            var.GetCoVariable(SpanVariableNames[1], out span1);

            CopeVariable span2;
            var.GetCoVariable(SpanVariableNames[2], out span2);

            CopeVariable span3;
            var.GetCoVariable(SpanVariableNames[3], out span3);

            CopeVariable lineOH;
            var.GetCoVariable(SpanVariableNames[4], out lineOH);

            CopeVariable lineOV;
            var.GetCoVariable(SpanVariableNames[5], out lineOV);

            CopeVariable lineWH;
            var.GetCoVariable(SpanVariableNames[6], out lineWH);

            CopeVariable lineWV;
            var.GetCoVariable(SpanVariableNames[7], out lineWV);

            // The HFNL01 part is written before HFNR01. HFNR01 also receives the web thickness
            // along with the four spans.
            Set_HFNL01_L(var,  lineOH.Value, lineOV.Value, lineWH.Value, lineWV.Value);


            Double thickness = pieceView.OriginalPiece.Section.WebThickness;

            Set_HFNR01_L(var, thickness,
                         span0.Value, span1.Value, span2.Value, span3.Value);
            
    	}

		public void DelegateGet_HFND01_L(CopeVariable var)
		{
		    double val = 0;
          
		    PieceView pieceView = var.Cope.PieceView;

            CopeVariable lineH;
            var.GetCoVariable(SpanVariableNames[6], out lineH);

            CopeVariable lineV;
            var.GetCoVariable(SpanVariableNames[7], out lineV);
           
            // Names e to h belong to HFNL01 and are translated to that part's own names, a to d.
            Dictionary<string, string> lineStrings  = new Dictionary<string, string>();
	 		lineStrings.Add("e", "a");
   			lineStrings.Add("f", "b");
   			lineStrings.Add("g", "c");
   			lineStrings.Add("h", "d");

            if (lineStrings.ContainsKey(var.Name))
            {
                Get_HFNL01_L(var, lineStrings[var.Name], out val);
                var.SetValue(val);
            }
            else
            {
                // Any name not in the map is passed to the HFNR01 getter as it stands.
                Get_HFNR01_L(var, var.Name, out val);
                var.SetValue(val);
            }
		}

	    public bool DelegateBounds_HFND01(CopeVariable var, ref double min, ref double max)
		{
		    bool retVal = false;

            Dictionary<string, string> lineStrings = new Dictionary<string,string>();
	 		lineStrings.Add("e", "a");
   			lineStrings.Add("f", "b");
   			lineStrings.Add("g", "c");
   			lineStrings.Add("h", "d");

		    CopeVariable span0;
            var.GetCoVariable(SpanVariableNames[0], out span0);

            CopeVariable span1;
            var.GetCoVariable(SpanVariableNames[1], out span1);

            CopeVariable span2;
            var.GetCoVariable(SpanVariableNames[2], out span2);

            CopeVariable span3;
            var.GetCoVariable(SpanVariableNames[3], out span3);

            CopeVariable lineOH;
            var.GetCoVariable(SpanVariableNames[4], out lineOH);

            CopeVariable lineOV;
            var.GetCoVariable(SpanVariableNames[5], out lineOV);

            CopeVariable lineWH;
            var.GetCoVariable(SpanVariableNames[6], out lineWH);

            CopeVariable lineWV;
            var.GetCoVariable(SpanVariableNames[7], out lineWV);

            // A line name is first tried against HFNL01, using the combined width of spans 0 and
            // 2.
            if (lineStrings.ContainsKey(var.Name))
            {
                double nlWidth = span0.Value + span2.Value;

                retVal = Bounds_HFNL01(var, lineStrings[var.Name], nlWidth,
                        lineOH.Value, lineOV.Value, lineWH.Value, lineWV.Value,
                        ref min, ref max);
            }

            // Runs when HFNL01 returned false or the name was not e to h. The HFNR01 bounds are
            // then used, with the WH line value as the width.
            if (!retVal)
            {
                double nlWidth = lineWH.Value;

                retVal = Bounds_HFNR01(var, var.Name, nlWidth,
                     span0.Value, span1.Value, span2.Value, span3.Value,
                     ref min, ref max);
            }
      
		    return retVal;
		}

        #endregion
	}
}
