/*
 * Builds the text assignments that pass notch dimensions to named cope library variables. Each
 * constructor pairs a CopeLibrary name with a caller-supplied expression as "name=expression" and
 * exposes the results through getters. The square notch classes also build diagram expressions:
 * each input is cut down to its text up to and including the first '.', every '-' is removed, and
 * "boundsEdge" is appended. An isDepthAxis flag selects the depth-axis family of names in place of
 * the plain ones.
 */
using System;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Width and depth of a chamfered notch; the depth is assigned under the NotchComponentHeight
    /// name.
    /// </summary>
    internal class NotchChamferedComponents
    {
        private readonly string mWidthExpression;
        private readonly string mDepthExpression;

        /// <summary>
        /// Private, so instances come only from the value constructor, which sets every readonly
        /// field.
        /// </summary>
        private NotchChamferedComponents() { }
        public NotchChamferedComponents(string widthExpression, string depthExpression)
        {
            // The expressions are not checked; a null one leaves nothing after the equals sign.
            mWidthExpression = $"{CopeLibrary.NotchComponentWidth}={widthExpression}";
            mDepthExpression = $"{CopeLibrary.NotchComponentHeight}={depthExpression}";
        }
        public string Width => mWidthExpression;
        public string Depth => mDepthExpression;
    }
    /// <summary>
    /// Mid notch with separate left and right heights and radii, plus a mid origin derived from the
    /// width expression.
    /// </summary>
    internal class MidNotchSquareComponents
    {
        private readonly string mMidOriginExpression;
        private readonly string mWidthExpression;
        private readonly string mHeightExpressionL;
        private readonly string mHeightExpressionR;
        private readonly string mRadiusExpressionL;
        private readonly string mRadiusExpressionR;
        private readonly string[] mDiagramWidthExpressions;
        private readonly string[] mDiagramHeightExpressions;


        private MidNotchSquareComponents(){}
        public MidNotchSquareComponents(string widthExpression, string heightExpressionL, string heightExpressionR,
                                                                string radiusExpressionL, string radiusExpressionR, bool isDepthAxis)
        {
            string tmpWidthExpression = string.Copy(widthExpression); //Example "-(vf_slot_find_orientation.x)"
            // Replace changes every ".x" in the text, not just the first, so the example becomes
            // "-(vf_slot_find_orientation.midOrigin)". A null widthExpression makes string.Copy
            // throw.
            tmpWidthExpression = tmpWidthExpression.Replace(".x", ".midOrigin");
            // Both branches use the same MidNotchComponentOrigin name; only the width, height and
            // radius names change with the axis.
            if (isDepthAxis)
            {
                mMidOriginExpression = $"{CopeLibrary.MidNotchComponentOrigin}={tmpWidthExpression}";
                mWidthExpression = $"{CopeLibrary.MidNotchComponentDepthWidth}={widthExpression}";
                mHeightExpressionL = $"{CopeLibrary.MidNotchComponentDepthHeightL}={heightExpressionL}";
                mHeightExpressionR = $"{CopeLibrary.MidNotchComponentDepthHeightR}={heightExpressionR}";
                mRadiusExpressionL = $"{CopeLibrary.MidNotchComponentDepthRadiusL}={radiusExpressionL}";
                mRadiusExpressionR = $"{CopeLibrary.MidNotchComponentDepthRadiusR}={radiusExpressionR}";
            }
            else
            {
                mMidOriginExpression = $"{CopeLibrary.MidNotchComponentOrigin}={tmpWidthExpression}";
                mWidthExpression = $"{CopeLibrary.MidNotchComponentWidth}={widthExpression}";
                mHeightExpressionL = $"{CopeLibrary.MidNotchComponentHeightL}={heightExpressionL}";
                mHeightExpressionR = $"{CopeLibrary.MidNotchComponentHeightR}={heightExpressionR}";
                mRadiusExpressionL = $"{CopeLibrary.MidNotchComponentRadiusL}={radiusExpressionL}";
                mRadiusExpressionR = $"{CopeLibrary.MidNotchComponentRadiusR}={radiusExpressionR}";
            }

            // Keeps the text through the first '.'. With no '.' IndexOf gives -1, the prefix is
            // empty and the diagram entry becomes just "boundsEdge". The example gives
            // "-(vf_slot_find_orientation.".
            string widthValue = widthExpression.Substring(0, widthExpression.IndexOf(".") + 1); //Example "-(vf_slot_find_orientation.x)"
            string heightValueL = heightExpressionL.Substring(0, heightExpressionL.IndexOf(".") + 1);
            string heightValueR = heightExpressionR.Substring(0, heightExpressionR.IndexOf(".") + 1);

            // Removes every minus sign, so the example becomes "(vf_slot_find_orientation." and
            // its diagram value "(vf_slot_find_orientation.boundsEdge"; the opening parenthesis is
            // kept.
            widthValue = widthValue.Replace("-", "");
            heightValueL = heightValueL.Replace("-", "");
            heightValueR = heightValueR.Replace("-", "");

            // Entries are numbered 0 for width, 1 for left height and 2 for right height. The
            // width and height diagram arrays hold the same values under different name prefixes,
            // and neither depends on isDepthAxis.
            mDiagramWidthExpressions = new string[]
            {
                $"{CopeLibrary.NotchComponent_DiagramWidthExpression}0={widthValue}boundsEdge",
                $"{CopeLibrary.NotchComponent_DiagramWidthExpression}1={heightValueL}boundsEdge",
                $"{CopeLibrary.NotchComponent_DiagramWidthExpression}2={heightValueR}boundsEdge"
            };

            mDiagramHeightExpressions = new string[]
            {
                $"{CopeLibrary.NotchComponent_DiagramHeightExpression}0={widthValue}boundsEdge",
                $"{CopeLibrary.NotchComponent_DiagramHeightExpression}1={heightValueL}boundsEdge",
                $"{CopeLibrary.NotchComponent_DiagramHeightExpression}2={heightValueR}boundsEdge"
            };
        }
        public string MidOrigin => mMidOriginExpression;
        public string Width => mWidthExpression;
        public string HeightL => mHeightExpressionL;
        public string HeightR => mHeightExpressionR;
        public string RadiusL => mRadiusExpressionL;
        public string RadiusR => mRadiusExpressionR;
        /// <summary>
        /// Returns the stored array itself, so entries changed through it are seen by every later
        /// reader.
        /// </summary>
        public string[] diagramWidthExpressions => mDiagramWidthExpressions;
        public string[] diagramHeightExpressions => mDiagramHeightExpressions;
    }
    /// <summary>
    /// Square notch with one width, height and radius, and two diagram entries in each array.
    /// </summary>
    internal class NotchSquareComponents
    {
        private readonly string mWidthExpression;
        private readonly string mHeightExpression;
        private readonly string mRadiusExpression;
        private readonly string[] mDiagramWidthExpressions;
        private readonly string[] mDiagramHeightExpressions;
        private readonly bool mIsDepthAxis;

        private NotchSquareComponents() { }
        public NotchSquareComponents(string widthExpression, string heightExpression, string radiusExpression, bool isDepthAxis)
        {
            // Kept so that callers can tell which family of names the expressions use.
            mIsDepthAxis = isDepthAxis;
            if (isDepthAxis)
            {
                mWidthExpression = $"{CopeLibrary.NotchComponentDepthWidth}={widthExpression}";
                mHeightExpression = $"{CopeLibrary.NotchComponentDepthHeight}={heightExpression}";
                mRadiusExpression = $"{CopeLibrary.NotchComponentDepthRadius}={radiusExpression}";
            }
            else
            {
                mWidthExpression = $"{CopeLibrary.NotchComponentWidth}={widthExpression}";
                mHeightExpression = $"{CopeLibrary.NotchComponentHeight}={heightExpression}";
                mRadiusExpression = $"{CopeLibrary.NotchComponentRadius}={radiusExpression}";
            }

            // Same prefix cut as the mid notch. For the example the prefix is
            // "vf_slot_find_orientation." and the diagram value is
            // "vf_slot_find_orientation.boundsEdge", so everything after the first '.' is dropped.
            string widthValue = widthExpression.Substring(0, widthExpression.IndexOf(".") + 1); //Example "vf_slot_find_orientation.x-vf_notch_square_depth.origin.x"
            string heightValue = heightExpression.Substring(0, heightExpression.IndexOf(".") + 1);

            widthValue = widthValue.Replace("-", "");
            heightValue = heightValue.Replace("-", "");

            // Unlike the mid notch, the axis here also selects the diagram name prefixes:
            // NotchComponent_ names on the plain axis and NotchComponentDepth_ names on the depth
            // axis.
            if (!isDepthAxis)
            {
                mDiagramWidthExpressions = new string[2]
                {
                    $"{CopeLibrary.NotchComponent_DiagramWidthExpression}0={widthValue}boundsEdge",
                    $"{CopeLibrary.NotchComponent_DiagramWidthExpression}1={heightValue}boundsEdge"
                };

                mDiagramHeightExpressions = new string[2]
                {
                    $"{CopeLibrary.NotchComponent_DiagramHeightExpression}0={widthValue}boundsEdge",
                    $"{CopeLibrary.NotchComponent_DiagramHeightExpression}1={heightValue}boundsEdge"
                };
            }
            else
            {
                mDiagramWidthExpressions = new string[2]
                {
                    $"{CopeLibrary.NotchComponentDepth_DiagramWidthExpression}0={widthValue}boundsEdge",
                    $"{CopeLibrary.NotchComponentDepth_DiagramWidthExpression}1={heightValue}boundsEdge"
                };

                mDiagramHeightExpressions = new string[2]
                {
                    $"{CopeLibrary.NotchComponentDepth_DiagramHeightExpression}0={widthValue}boundsEdge",
                    $"{CopeLibrary.NotchComponentDepth_DiagramHeightExpression}1={heightValue}boundsEdge"
                };
            }
        }
        public bool IsDepthAxis => mIsDepthAxis;
        public string Width => mWidthExpression;
        public string Height => mHeightExpression;
        public string Radius => mRadiusExpression;
        public string[] diagramWidthExpressions => mDiagramWidthExpressions;
        public string[] diagramHeightExpressions => mDiagramHeightExpressions;
    }
}
