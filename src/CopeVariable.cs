/*
 * Holds the numeric value of one cope variable and links it to the edge geometry of the cope it
 * belongs to. A CopeVariablePattern supplies the name, the default value, the diagram component
 * names and an optional list of bounds component names. A CopeParameters set supplies the edge
 * components, the side and the cope. The constructor binds the variable to the parameters through
 * MapToCope and records which faces its diagram components lie on. Those faces decide the coping
 * face, which feeds the side-origin bounds. The bounds and label-intersection methods look up
 * component names in the parameters, clone each associated edge and reverse it where the cope's
 * edges run reversed. SetValue records the variable as the last one modified and then clamps the
 * value to GetMinMaxValues while the static BoundsCheckEnabled flag is set.
 */
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// One value of a cope, described by its pattern and bound to one CopeParameters set.
    /// BoundsCheckEnabled is static, so clearing it turns off clamping in SetValue for every
    /// instance at once.
    /// </summary>
    public class CopeVariable
    {
        //-----------------------------------------------
        // SECTION: Static Data Members
        //-----------------------------------------------
        public static bool BoundsCheckEnabled = true;

        //-----------------------------------------------
        // SECTION: Private Data Members
        //-----------------------------------------------
        private double mValue;
        /// <summary>
        /// Set only by MapToCope, and replaced whenever MapToCope is called again. Every
        /// EdgeComponents lookup below goes through it.
        /// </summary>
        private CopeParameters mCopeParameters;
        /// <summary>
        /// Distinct face types of the diagram components, built once in the constructor. A later
        /// MapToCope call does not rebuild this list.
        /// </summary>
        private List<FaceType> mAllAssociatedFaces;
        private CopeVariablePattern mPattern;

        //-----------------------------------------------
        // SECTION: Constructors
        //-----------------------------------------------
        private CopeVariable() {}

        /// <summary>
        /// Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public CopeVariable( CopeVariablePattern pattern, CopeParameters copeParams )
        {
            mPattern = pattern;
            // The default is stored directly rather than through SetValue, so it is not clamped
            // and LastModifiedVariable is left untouched.
            mValue = pattern.DefaultValue;
            // Runs before the face loop, so mCopeParameters and every edge component are bound to
            // copeParams before anything reads them.
            MapToCope( copeParams );

            mAllAssociatedFaces = new List<FaceType>();

            // With no diagram components the face list stays empty. Every Changes property is then
            // false and GetCopingFace returns Unknown.
            if( mPattern.DiagramComponents != null )
            {
                foreach( string componentName in mPattern.DiagramComponents )
                {
                    // The Dictionary indexer throws KeyNotFoundException when a pattern names a
                    // component that is missing from the parameters.
                    CopeEdgeComponent component = copeParams.EdgeComponents[ componentName ];
                    // Duplicates are skipped. For example, components on WebFront, WebFront and
                    // TopFlange give the list [WebFront, TopFlange].
                    if( !mAllAssociatedFaces.Contains( component.FaceType ) )
                        mAllAssociatedFaces.Add( component.FaceType );
                }
            }
        }

        //-----------------------------------------------
        // SECTION: Public Interface
        //-----------------------------------------------
        //
        //----------------
        // Get and Set
        //
        public double Value
        {
            // Read-only here; changes go through SetValue.
            get { return mValue; }
        }

        public CopeVariablePattern Pattern
        {
            get { return mPattern; }
        }

        public Dictionary<string, CopeEdgeComponent> EdgeComponents
        {
            get { return mCopeParameters.EdgeComponents; }
        }

        public CopeEdgeComponent PrimaryEdgeComponent
        {
            // Uses the first diagram component name, so this fails when the pattern has no diagram
            // components.
            get { return EdgeComponents[ Pattern.DiagramComponents[ 0 ] ]; }
        }

        public CopeSide CopeSide
        {
            get { return mCopeParameters.CopeSide; }
        }

        public Cope Cope
        {
            get { return mCopeParameters.Cope; }
        }

        public CopeParameters CopeParameters
        {
            get { return mCopeParameters; }
        }

        public string Name
        {
            get { return mPattern.Name; }
        }

        public List<FaceType> AllAssociatedFaces
        {
            get { return mAllAssociatedFaces; }
        }

        public bool ChangesWeb
        {
            // True if any diagram component lies on either side of the web.
            get { return AllAssociatedFaces.Contains( FaceType.WebFront ) || AllAssociatedFaces.Contains( FaceType.WebRear ); }
        }

        public bool ChangesWebFront
        {
            get { return AllAssociatedFaces.Contains( FaceType.WebFront ); }
        }

        public bool ChangesWebRear
        {
            get { return AllAssociatedFaces.Contains( FaceType.WebRear ); }
        }

        public bool ChangesFlange
        {
            // True if any diagram component lies on either flange.
            get { return AllAssociatedFaces.Contains( FaceType.TopFlange ) || AllAssociatedFaces.Contains( FaceType.BotFlange ); }
        }

        public bool ChangesTopFlange
        {
            get { return AllAssociatedFaces.Contains( FaceType.TopFlange ); }
        }

        public bool ChangesBotFlange
        {
            get { return AllAssociatedFaces.Contains( FaceType.BotFlange ); }
        }

        /// <summary>
        /// Rebinds this variable and then calls MapToCope on every edge component of the new set,
        /// so the components refer to the same parameters as the variable.
        /// </summary>
        public void MapToCope( CopeParameters copeParameters )
        {
            mCopeParameters = copeParameters;

            foreach( CopeEdgeComponent component in copeParameters.EdgeComponents.Values )
                component.MapToCope( mCopeParameters );
        }

        /// <summary>
        /// Web faces take priority over flange faces, WebFront over WebRear, and BotFlange over
        /// TopFlange. For example, faces [TopFlange, WebRear] give WebRear, and [TopFlange,
        /// BotFlange] give BotFlange. An empty list gives Unknown.
        /// </summary>
        public FaceType GetCopingFace()
        {
            FaceType copingFace = FaceType.Unknown;

            if( ChangesFlange && !ChangesWeb )
            {
                if( ChangesBotFlange )
                {
                    copingFace = FaceType.BotFlange;
                }
                else
                {
                    copingFace = FaceType.TopFlange;
                }
            }
            else if( ChangesWeb )
            {
                if( ChangesWebFront )
                {
                    copingFace = FaceType.WebFront;
                }
                else
                {
                    copingFace = FaceType.WebRear;
                }
            }

            return copingFace;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive. A null name returns false instead of being
        /// compared.
        /// </summary>
        public bool NameIs( string name )
        {
            if( name == null )
                return false;
            return string.Compare( mPattern.Name, name, StringComparison.Ordinal ) == 0;
        }

        /// <summary>
        /// Passes this variable's own parameters to Cope.GetVariable, so the lookup stays within
        /// the same parameter set.
        /// </summary>
        public bool GetCoVariable( string variableName, out CopeVariable coVar )
        {
            return Cope.GetVariable( mCopeParameters, variableName, out coVar );
        }

        /// <summary>
        /// bounds[0] receives the minimum corner and bounds[1] the maximum corner. Both stay at
        /// zero when there are no parameters or no component yields an edge.
        /// </summary>
        public void GetDiagramComponentBounds( out Vector2[] bounds )
        {
            bounds = new Vector2[ 2 ];
            bounds[ 0 ] = bounds[ 1 ] = Vector2.Zero;

            if( mCopeParameters != null )
            {
                // Explicit bounds components are used when the pattern lists them. Otherwise the
                // union of the diagram edges is used.
                if( mPattern.BoundsComponents != null )
                {
                    //-----------------------------------------------
                    // Mechanism by which Bounds are explicitly defined
                    //-----------------------------------------------
                    bool initX = true, initY = true;
                    // initX and initY are tracked separately: the first contribution on an axis
                    // sets it, and later ones only widen it.
                    foreach( string componentName in mPattern.BoundsComponents )
                    {
                        CopeEdgeComponent component = mCopeParameters.EdgeComponents[ componentName ];

                        // Components without an associated edge are skipped. Reverse below acts on
                        // the result of Clone, not on the edge FindAssociatedEdge returned.
                        Edge2D edge = component.FindAssociatedEdge( false )?.Clone();
                        if( edge != null )
                        {
                            CopeEdgeComponent.Component componentType = component.ComponentType;
                            // Swapping the start/end type cancels the reversal. For an edge A→B
                            // with Bounds_StartX, the reversed edge runs B→A, the type becomes
                            // Bounds_EndX, and EndVertex is A again.
                            if( Cope.CopeEdgesReversed( component.FaceType, CopeSide ) )
                            {
                                edge.Reverse();
                                if( componentType == CopeEdgeComponent.Component.Bounds_StartX )
                                    componentType = CopeEdgeComponent.Component.Bounds_EndX;
                                else if( componentType == CopeEdgeComponent.Component.Bounds_EndX )
                                    componentType = CopeEdgeComponent.Component.Bounds_StartX;
                                else if( componentType == CopeEdgeComponent.Component.Bounds_StartY )
                                    componentType = CopeEdgeComponent.Component.Bounds_EndY;
                                else if( componentType == CopeEdgeComponent.Component.Bounds_EndY )
                                    componentType = CopeEdgeComponent.Component.Bounds_StartY;
                            }

                            // A whole edge widens both axes by its bounding box.
                            if( componentType == CopeEdgeComponent.Component.Bounds_Edge )
                            {
                                Vector2[] copeEdgeBounds = edge.GetBounds();
                                // Example: an edge spanning X 10..40, followed by a StartX point
                                // at 55, gives an X range of 10..55.
                                bounds[ 0 ].X = initX ? copeEdgeBounds[ 0 ].X : Math.Min( bounds[ 0 ].X, copeEdgeBounds[ 0 ].X );
                                bounds[ 1 ].X = initX ? copeEdgeBounds[ 1 ].X : Math.Max( bounds[ 1 ].X, copeEdgeBounds[ 1 ].X );
                                bounds[ 0 ].Y = initY ? copeEdgeBounds[ 0 ].Y : Math.Min( bounds[ 0 ].Y, copeEdgeBounds[ 0 ].Y );
                                bounds[ 1 ].Y = initY ? copeEdgeBounds[ 1 ].Y : Math.Max( bounds[ 1 ].Y, copeEdgeBounds[ 1 ].Y );
                                initX = initY = false;
                            }
                            else if( componentType == CopeEdgeComponent.Component.Bounds_StartX || componentType == CopeEdgeComponent.Component.Bounds_EndX )
                            {
                                // Only the X axis is touched, so Y stays at zero unless another
                                // component sets it.
                                Vector2 pos = componentType == CopeEdgeComponent.Component.Bounds_StartX ? edge.StartVertex.Position : edge.EndVertex.Position;
                                bounds[ 0 ].X = initX ? pos.X : Math.Min( bounds[ 0 ].X, pos.X );
                                bounds[ 1 ].X = initX ? pos.X : Math.Max( bounds[ 1 ].X, pos.X );
                                initX = false;
                            }
                            else if( componentType == CopeEdgeComponent.Component.Bounds_StartY || componentType == CopeEdgeComponent.Component.Bounds_EndY )
                            {
                                Vector2 pos = componentType == CopeEdgeComponent.Component.Bounds_StartY ? edge.StartVertex.Position : edge.EndVertex.Position;
                                bounds[ 0 ].Y = initY ? pos.Y : Math.Min( bounds[ 0 ].Y, pos.Y );
                                bounds[ 1 ].Y = initY ? pos.Y : Math.Max( bounds[ 1 ].Y, pos.Y );
                                initY = false;
                            }
                            else if( componentType == CopeEdgeComponent.Component.Bounds_ArcCentreX )
                            {
                                // Arc centre types are ignored when the edge is not an ArcEdge2D.
                                ArcEdge2D arc = edge as ArcEdge2D;
                                if( arc != null )
                                {
                                    Vector2 pos = arc.Centre;
                                    bounds[ 0 ].X = initX ? pos.X : Math.Min( bounds[ 0 ].X, pos.X );
                                    bounds[ 1 ].X = initX ? pos.X : Math.Max( bounds[ 1 ].X, pos.X );
                                    initX = false;
                                }
                            }
                            else if( componentType == CopeEdgeComponent.Component.Bounds_ArcCentreY )
                            {
                                ArcEdge2D arc = edge as ArcEdge2D;
                                if( arc != null )
                                {
                                    Vector2 pos = arc.Centre;
                                    bounds[ 0 ].Y = initY ? pos.Y : Math.Min( bounds[ 0 ].Y, pos.Y );
                                    bounds[ 1 ].Y = initY ? pos.Y : Math.Max( bounds[ 1 ].Y, pos.Y );
                                    initY = false;
                                }
                            }
                            else if( componentType == CopeEdgeComponent.Component.Bounds_SideOrigin )
                            {
                                // A Left or Right side contributes the X of the side origin. Any
                                // other side contributes its Y.
                                if( CopeSide == CopeSide.Left || CopeSide == CopeSide.Right )
                                {
                                    double sideX = Cope.SideOrigin( CopeSide, GetCopingFace() ).X;
                                    bounds[ 0 ].X = initX ? sideX : Math.Min( bounds[ 0 ].X, sideX );
                                    bounds[ 1 ].X = initX ? sideX : Math.Max( bounds[ 1 ].X, sideX );
                                    initX = false;
                                }
                                else
                                {
                                    double sideY = Cope.SideOrigin( CopeSide, GetCopingFace() ).Y;
                                    bounds[ 0 ].Y = initY ? sideY : Math.Min( bounds[ 0 ].Y, sideY );
                                    bounds[ 1 ].Y = initY ? sideY : Math.Max( bounds[ 1 ].Y, sideY );
                                    initY = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //-----------------------------------------------
                    // Mechanism by which Bounds are determined by diagram edges
                    // They are just considered to be the sum of all the diagram edges
                    //-----------------------------------------------
                    bool init = true;
                    // This loop has no null check on DiagramComponents, unlike the constructor.
                    foreach( string component in mPattern.DiagramComponents )
                    {
                        CopeEdgeComponent copeComponent = mCopeParameters.EdgeComponents[ component ];
                        Edge2D diagramEdge = copeComponent.FindAssociatedEdge( false )?.Clone();
                        if( diagramEdge != null )
                        {
                            // MidOrigin overwrites whatever has accumulated so far. X runs from 0
                            // to the midpoint of the edge's X range, and Y copies the edge's Y
                            // range. For example, X 100..300 gives 0..200.
                            if( copeComponent.ComponentType == CopeEdgeComponent.Component.MidOrigin )
                            {
                                Vector2[] edgeBounds = diagramEdge.GetBounds();
                                double halfLength = (edgeBounds[ 0 ].X + edgeBounds[ 1 ].X) * 0.5;
                                bounds[ 0 ].X = 0; bounds[ 1 ].X = halfLength;
                                bounds[ 0 ].Y = edgeBounds[ 0 ].Y; bounds[ 1 ].Y = edgeBounds[ 1 ].Y;
                            }
                            else
                            {
                                // The edge is reversed before GetBounds, matching the explicit
                                // mode.
                                if( Cope.CopeEdgesReversed( copeComponent.FaceType, CopeSide ) )
                                {
                                    diagramEdge.Reverse();
                                }

                                Vector2[] edgeBounds = diagramEdge.GetBounds();
                                bounds[ 0 ].X = init ? edgeBounds[ 0 ].X : Math.Min( bounds[ 0 ].X, edgeBounds[ 0 ].X );
                                bounds[ 1 ].X = init ? edgeBounds[ 1 ].X : Math.Max( bounds[ 1 ].X, edgeBounds[ 1 ].X );
                                bounds[ 0 ].Y = init ? edgeBounds[ 0 ].Y : Math.Min( bounds[ 0 ].Y, edgeBounds[ 0 ].Y );
                                bounds[ 1 ].Y = init ? edgeBounds[ 1 ].Y : Math.Max( bounds[ 1 ].Y, edgeBounds[ 1 ].Y );
                            }

                            // Cleared after any edge is found, including a MidOrigin one, so later
                            // edges merge with the MidOrigin box.
                            init = false;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Casts a ray from labelEndPos along labelVector and tests it against the grown edge. If
        /// the ray misses, it tests the matching sides of the edge's bounding box, shifted by
        /// boundsAdjust. nearestIntersectDistance is shared by reference across calls and is only
        /// lowered. The method returns true only when this call found a nearer point.
        /// </summary>
        private bool NearestIntersect2D( ref double nearestIntersectDistance, Edge2D clonedEdge,
                                      Vector2 componentAxis, Vector2 labelEndPos, Vector2 labelVector, Vector2[ ] boundsAdjust,
                                      out Vector2 intersectionPos )
        {
            bool found = false;
            intersectionPos = new Vector2( 0, 0 );

            Vector2[] intersection;
            double intersectionEpsilon = 0.1;
            // The growth scales with the piece; for example, a length of 6000 gives 0.6.
            double copeMinCopeDepth = Cope.PieceView.PieceLength / 10000;

            Bevel2D labelBevel = new Bevel2D( 0, 0, false );
            // The ray's far end lies 100000 times labelVector from the start, so its reach depends
            // on the vector's magnitude.
            Edge2D labelLine = new Edge2D( new Vertex2D( labelEndPos ), new Vertex2D( labelEndPos + ( labelVector * 100000 ) ), labelBevel, labelBevel );

            // GrowBy changes the edge it is given, which is why callers pass clones.
            clonedEdge.GrowBy( copeMinCopeDepth );

            if( labelLine.IntersectsWith( clonedEdge, out intersection, intersectionEpsilon ) )
            {
                // With one hit that point is used. Otherwise the nearer of the first two points to
                // labelEndPos is used.
                if( intersection.Length == 1 )
                {
                    Vector2 pt = intersection[ 0 ];
                    double dist = ( pt - labelEndPos ).Length();
                    if( dist < nearestIntersectDistance )
                    {
                        nearestIntersectDistance = dist;
                        intersectionPos = pt;
                        found = true;
                    }
                }
                else
                {
                    Vector2 pt = ( ( intersection[ 0 ] - labelEndPos ).Length() < ( intersection[ 1 ] - labelEndPos ).Length() ) ? intersection[ 0 ] : intersection[ 1 ];
                    double dist = ( pt - labelEndPos ).Length();
                    if( dist < nearestIntersectDistance )
                    {
                        nearestIntersectDistance = dist;
                        intersectionPos = pt;
                        found = true;
                    }
                }
            }
            else
            {
                // Fallback when the ray misses the edge itself: intersect with the sides of the
                // edge's bounding box instead.
                Vector2[] edgeBounds = clonedEdge.GetBounds();

                // boundsAdjust[0] shifts the minimum corner and boundsAdjust[1] the maximum, so
                // the array needs at least two elements.
                edgeBounds[ 0 ] += boundsAdjust[ 0 ];
                edgeBounds[ 1 ] += boundsAdjust[ 1 ];

                // A nonzero X axis tests the two horizontal sides at the minimum and maximum Y.
                // The Y test below can also run, so both pairs may be tried.
                if( componentAxis.X != 0 )
                {
                    //-----------------------------------------------
                    // Construct two edges for the horizontal sides (ie top and bottom) of the bounds
                    // The intersection test has to be done twice, once with each side
                    // ... doing with the bounds box would be simpler, but TALLENEX.Shared.Geometry2D doesn't currently support intersects with lines
                    //-----------------------------------------------
                    Edge2D edgeTop = new Edge2D( new Vertex2D( new Vector2( edgeBounds[ 0 ].X, edgeBounds[ 0 ].Y ) ), new Vertex2D( new Vector2( edgeBounds[ 1 ].X, edgeBounds[ 0 ].Y ) ), labelBevel, labelBevel );
                    Edge2D edgeBot = new Edge2D( new Vertex2D( new Vector2( edgeBounds[ 0 ].X, edgeBounds[ 1 ].Y ) ), new Vertex2D( new Vector2( edgeBounds[ 1 ].X, edgeBounds[ 1 ].Y ) ), labelBevel, labelBevel );

                    if( labelLine.IntersectsWith( edgeTop, out intersection, intersectionEpsilon ) )
                    {
                        if( intersection.Length == 1 )
                        {
                            Vector2 pt = intersection[ 0 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                        else
                        {
                            Vector2 pt = ( ( intersection[ 0 ] - labelEndPos ).Length() < ( intersection[ 1 ] - labelEndPos ).Length() ) ? intersection[ 0 ] : intersection[ 1 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                    }

                    // The same nearest-point rule as above, applied to the side at maximum Y.
                    if( labelLine.IntersectsWith( edgeBot, out intersection, intersectionEpsilon ) )
                    {
                        if( intersection.Length == 1 )
                        {
                            Vector2 pt = intersection[ 0 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                        else
                        {
                            Vector2 pt = ( ( intersection[ 0 ] - labelEndPos ).Length() < ( intersection[ 1 ] - labelEndPos ).Length() ) ? intersection[ 0 ] : intersection[ 1 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                    }
                }

                // A nonzero Y axis tests the two vertical sides at the minimum and maximum X.
                if( componentAxis.Y != 0 )
                {
                    //-----------------------------------------------
                    // Construct two edges for the vertical sides (ie left and right) of the bounds
                    // The intersection test has to be done twice, once with each side
                    // ... doing with the bounds box would be simpler, but TALLENEX.Shared.Geometry2D doesn't currently support intersects with lines
                    //-----------------------------------------------
                    Edge2D edgeLeft = new Edge2D( new Vertex2D( new Vector2( edgeBounds[ 0 ].X, edgeBounds[ 0 ].Y ) ), new Vertex2D( new Vector2( edgeBounds[ 0 ].X, edgeBounds[ 1 ].Y ) ), labelBevel, labelBevel );
                    Edge2D edgeRight = new Edge2D( new Vertex2D( new Vector2( edgeBounds[ 1 ].X, edgeBounds[ 0 ].Y ) ), new Vertex2D( new Vector2( edgeBounds[ 1 ].X, edgeBounds[ 1 ].Y ) ), labelBevel, labelBevel );

                    if( labelLine.IntersectsWith( edgeLeft, out intersection, intersectionEpsilon ) )
                    {
                        if( intersection.Length == 1 )
                        {
                            Vector2 pt = intersection[ 0 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                        else
                        {
                            Vector2 pt = ( ( intersection[ 0 ] - labelEndPos ).Length() < ( intersection[ 1 ] - labelEndPos ).Length() ) ? intersection[ 0 ] : intersection[ 1 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                    }

                    // The same nearest-point rule, applied to the side at maximum X.
                    if( labelLine.IntersectsWith( edgeRight, out intersection, intersectionEpsilon ) )
                    {
                        if( intersection.Length == 1 )
                        {
                            Vector2 pt = intersection[ 0 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                        else
                        {
                            Vector2 pt = ( ( intersection[ 0 ] - labelEndPos ).Length() < ( intersection[ 1 ] - labelEndPos ).Length() ) ? intersection[ 0 ] : intersection[ 1 ];
                            double dist = ( pt - labelEndPos ).Length();
                            if( dist < nearestIntersectDistance )
                            {
                                nearestIntersectDistance = dist;
                                intersectionPos = pt;
                                found = true;
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// The fallback position is labelEndPos with each coordinate along a nonzero labelVector
        /// component taken from defaultPos. For example, labelVector (0,1), labelEndPos (5,7) and
        /// defaultPos (3,2) give (5,2). Any intersection found replaces it. The ray itself is still
        /// cast from labelEndPos.
        /// </summary>
        public Vector2 FindNearestIntersectionOfLabelEndWithComponents( Vector2 componentAxis, Vector2 labelEndPos, Vector2 defaultPos, Vector2 labelVector, Vector2[ ] boundsAdjust )
        {
            Vector2 labelEndSlidePos = labelEndPos;

            // The label end is taken from defaultPos along the label direction,
            // which keeps the label position stable rather than shifting by small but visually noticeable amounts
            if( labelVector.Y != 0 ) labelEndSlidePos.Y = defaultPos.Y;
            if( labelVector.X != 0 ) labelEndSlidePos.X = defaultPos.X;

            if( mCopeParameters != null )
            {
                // One distance is shared across diagram and bounds components, so the single
                // nearest hit among all of them wins.
                double nearestDist = double.MaxValue;

                // Each edge is cloned and reversed the same way as in GetDiagramComponentBounds
                // before testing.
                foreach( string componentName in mPattern.DiagramComponents )
                {
                    CopeEdgeComponent component = mCopeParameters.EdgeComponents[ componentName ];

                    Edge2D edge = component.FindAssociatedEdge( false )?.Clone();
                    if( edge != null )
                    {
                        if( Cope.CopeEdgesReversed( component.FaceType, CopeSide ) )
                        {
                            edge.Reverse();
                        }

                        Vector2 intersection;
                        if( NearestIntersect2D( ref nearestDist, edge, componentAxis, labelEndPos, labelVector, boundsAdjust, out intersection ) )
                        {
                            labelEndSlidePos = intersection;
                        }
                    }
                }

                // Bounds components are tested after the diagram ones and replace the result only
                // if they are nearer.
                if( mPattern.BoundsComponents != null )
                {
                    foreach( string componentName in mPattern.BoundsComponents )
                    {
                        CopeEdgeComponent component = mCopeParameters.EdgeComponents[ componentName ];

                        Edge2D edge = component.FindAssociatedEdge( false )?.Clone();
                        if( edge != null )
                        {
                            if( Cope.CopeEdgesReversed( component.FaceType, CopeSide ) )
                            {
                                edge.Reverse();
                            }

                            Vector2 intersection;
                            if( NearestIntersect2D( ref nearestDist, edge, componentAxis, labelEndPos, labelVector, boundsAdjust, out intersection ) )
                            {
                                labelEndSlidePos = intersection;
                            }
                        }
                    }
                }
            }

            return labelEndSlidePos;
        }

        /// <summary>
        /// min starts at 0. With a MidOrigin primary component, max stays at the piece length.
        /// Otherwise, a flanged piece uses the larger of the top flange and web profile heights,
        /// ignoring length, and an unflanged piece uses the larger of the length and the web
        /// height. Returns true only when parameters are bound.
        /// </summary>
        public bool GetMinMaxValues( out double min, out double max )
        {
            bool copeBoundsValid = false;
            PieceView pieceView = Cope.PieceView;

            min = 0; max = pieceView.PieceLength;

            // The empty branch keeps max at the piece length for MidOrigin.
            if( PrimaryEdgeComponent.ComponentType == CopeEdgeComponent.Component.MidOrigin )
            {
            }
            else
            {
                if( pieceView.HasFlanges() )
                    max = Math.Max( pieceView.GetProfileView( FaceType.TopFlange ).ProfileSize.Y, pieceView.GetProfileView( FaceType.WebFront ).ProfileSize.Y );
                else
                    max = Math.Max( max, pieceView.GetProfileView( FaceType.WebFront ).ProfileSize.Y );
            }

            if( mCopeParameters != null )
            {
                copeBoundsValid = true;
                if( mPattern.CopePattern.DelegateVariableBounds != null )
                {
                    // The cope pattern's delegate receives this variable and may change min and
                    // max in place.
                    mPattern.CopePattern.DelegateVariableBounds( this, ref min, ref max );
                }
            }

            return copeBoundsValid;
        }

        /// <summary>
        /// Writes through the other variable's Cope.SetVariable with its own parameters and name.
        /// For example, with this at 50, another at 30 becomes 50 and another at 60 is left alone.
        /// </summary>
        public void EnsureOtherVariableIsNotLessThanThis( CopeVariable other )
        {
            if( other.Value < Value )
            {
                other.Cope.SetVariable( other.CopeParameters, other.Name, Value );
            }
        }

        /// <summary>
        /// Mirror of the method above. For example, with this at 50, another at 60 becomes 50.
        /// </summary>
        public void EnsureOtherVariableIsNotGreaterThanThis( CopeVariable other )
        {
            if( other.Value > Value )
            {
                other.Cope.SetVariable( other.CopeParameters, other.Name, Value );
            }
        }

        /// <summary>
        /// The variable is marked as last modified before clamping, even if the value ends up
        /// unchanged.
        /// </summary>
        public void SetValue( double value )
        {
            mCopeParameters.LastModifiedVariable = this;

            if( BoundsCheckEnabled )
            {
                double min, max;
                // No clamping happens when GetMinMaxValues returns false. For example, with min 0
                // and max 300, an input of 350 becomes 300 and -5 becomes 0.
                if( GetMinMaxValues( out min, out max ) )
                {
                    // If min exceeds max, max wins: min 10, max 5 and value 7 give 10, then 5.
                    if( value < min ) value = min;
                    if( value > max ) value = max;
                }
            }

            mValue = value;
        }
    }
}
