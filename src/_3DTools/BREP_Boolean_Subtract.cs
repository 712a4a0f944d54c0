/*
 * Subtracts a list of cut solids from a master solid by converting both into an external BREP
 * kernel's structures, calling its subtraction and rebuilding a BrepSolid from the result. Only
 * the first lump of each input is converted, and if that lump has any curved face the master is
 * returned untouched. A failure during conversion or subtraction is traced and also returns the
 * master. The rebuild shares one vertex list by index across the whole result and, within each
 * shell, shares one Edge object between the two coedges that use the same vertex pair.
 */
#region "Using"
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry.SolidModel;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using BREP_Conversion;
using System;
using System.Diagnostics;
#endregion
namespace TALLENEX.Applications.Cam._3DTools {
  /// <summary>
  /// Subtracts cut solids from a master solid through the LorviVia BREP kernel. Only planar solids
  /// with one lump are sent.
  /// </summary>
  public static class BREP_Boolean_Subtract {

    /// <summary>
    /// Returns either a new solid or the same master instance, so callers cannot assume a copy was
    /// made.
    /// </summary>
    public static BrepSolid PerformBREPSubtraction(BrepSolid master, List<BrepSolid> cutSolids) {

      //If the master has a curved surface then can't really do the boolean
      if (HasFirstLumpGotCurvedSurface(master)) {
        return master;
      } 

      // One curved cut is enough to skip the whole subtraction, because conversion accepts only
      // planar faces.
      foreach (BrepSolid solid in cutSolids) {
        if (HasFirstLumpGotCurvedSurface(solid)) {
          return master;
        }
      }

      LorviVia_BREP result;
      try {
        LorviVia_BREP master_LorviVia = ConvertToLorviViaBREP(master);

        List<LorviVia_BREP> cuts_LorviVia = new List<LorviVia_BREP>();
        foreach (BrepSolid brep in cutSolids) {
          LorviVia_BREP cut_LorviVia = ConvertToLorviViaBREP(brep);
          cuts_LorviVia.Add(cut_LorviVia);
        }

        result = BREPOperations.SubtractBREPFromBREP(master_LorviVia, cuts_LorviVia);
      } catch (Exception exception) {
        Trace.WriteLine("Exception occured when performing BRep cut operation: " + exception.Message);
        return master;
      }

      BrepSolid solid2 = new BrepSolid();
      

      // Kernel edges refer to vertices by index into this list, so brepVertices must keep the same
      // order for CreateCoEdge lookups.
      List<LorviVia_BREP_Vector3> vertexPositions = result.VertexPositions();

      List<Vertex> brepVertices = new List<Vertex>();

      foreach (var vertexPosition in vertexPositions) {
        Vector3 position = new Vector3(vertexPosition.X(), vertexPosition.Y(), vertexPosition.Z());
        Vertex vertex = new Vertex(position);
        brepVertices.Add(vertex);
      }

      List<Lump> lumps = new List<Lump>();

      List<LorviVia_BREP_Lump> resultLumps = result.Lumps();
      for (int lumpIndex = 0; lumpIndex < resultLumps.Count(); lumpIndex++ ) {
        solid2.AddLump(CreateLump(resultLumps[lumpIndex], brepVertices)); 
      }

      return solid2;
    }

    /// <summary>
    /// Inspects only LumpList[0], which matches what ConvertToLorviViaBREP sends. The solid must
    /// have at least one lump, or the index throws.
    /// </summary>
    public static bool HasFirstLumpGotCurvedSurface(BrepSolid solid) {
      foreach (Shell shell in solid.LumpList[0].ShellList) {
        foreach (Face face in shell.FaceList) {
          if (face.HasCurvedSurface) {
            return true;
          }
        }
      }
      return false;
    }


    #region "BREP Conversion"
    /// <summary>
    /// Builds a Lump by converting each kernel shell in order, passing on the shared vertex list.
    /// </summary>
    private static Lump CreateLump(LorviVia_BREP_Lump convert, List<Vertex> occBRepVertices) {
      List<LorviVia_BREP_Shell> shellsConvert = convert.Shells();
      List<Shell> shells = new List<Shell>();
      for (int shellIndex = 0; shellIndex < shellsConvert.Count; shellIndex++) {
        shells.Add(CreateShell(shellsConvert[shellIndex], occBRepVertices));
      }
      return new Lump(shells.ToArray());
    }

    /// <summary>
    /// A new edge table is started for every shell, so edge sharing happens only between faces of
    /// the same shell.
    /// </summary>
    private static Shell CreateShell(LorviVia_BREP_Shell convert, List<Vertex> occBRepVertices) {
      List<LorviVia_BREP_Face> facesConvert = convert.Faces();
      List<Face> faces = new List<Face>();

      List<Tuple<int, int, Edge>> edges = new List<Tuple<int, int, Edge>>();

      for (int faceIndex = 0; faceIndex < facesConvert.Count; faceIndex++) {
        faces.Add(CreateFace(facesConvert[faceIndex], ref edges, occBRepVertices));
      }
      return new Shell(faces.ToArray());
    }


    /// <summary>
    /// Rebuilds the plane from the kernel normal and distance and converts each loop. The face must
    /// have at least one loop whose first coedge exists, since loops[0] is read.
    /// </summary>
    private static Face CreateFace(LorviVia_BREP_Face convert, 
                                   ref List<Tuple<int, int, Edge>> edges,  
                                   List<Vertex> occBRepVertices) {
      List<LorviVia_BREP_Loop> loopsConvert = convert.Loops();
      int nLoops = loopsConvert.Count;
      List<Loop> loops = new List<Loop>();
      for (int loopIndex = 0; loopIndex < nLoops; loopIndex++) {
        loops.Add(CreateLoop(loopsConvert[loopIndex], ref edges, occBRepVertices));
      }

      LorviVia_BREP_Surface surface = convert.GetSurface();
      double normalX = surface.NormalX();
      double normalY = surface.NormalY();
      double normalZ = surface.NormalZ();
      double distance = surface.Distance();

      Vector3 normal = new Vector3(normalX, normalY, normalZ);
      Plane plane = new Plane(normal, distance);

      Vector3 firstPointInFirstLoop = loops[0].CoedgeList[0].StartVertex.Position;

      //Make sure the outer loop of the face is coincedent (in the plane) with the face surface
      int coincedentOuterLoopIndex = -1;
      // Tests the first vertex of loop 0 against every other loop with tolerance 0.001. The first
      // loop that contains it is treated as the outer boundary, and the search stops there.
      for( int loopIndex = 1; coincedentOuterLoopIndex < 0 && loopIndex < nLoops; loopIndex++) {
        if( Functions.PointOnPolygon(firstPointInFirstLoop, loops[loopIndex].GetLoopFacets(), 0.001, normal) ) {
          coincedentOuterLoopIndex = loopIndex;
        }
      }

      //and if need to, exchange the inner and outer loops
      if (coincedentOuterLoopIndex > 0) {
        // The outer loop is moved into slot 0, and the old first loop takes its place among the
        // inner loops.
        Loop tempLoop = loops[0];
        loops[0] = loops[coincedentOuterLoopIndex];
        loops[coincedentOuterLoopIndex] = tempLoop;
      }

      return new Face(plane, loops.ToArray());
    }

    private static Loop CreateLoop(LorviVia_BREP_Loop convert,
                                   ref List<Tuple<int, int, Edge>> edges, 
                                   List<Vertex> occBRepVertices) {

      List<LorviVia_BREP_CoEdge> coEdgesConvert = convert.CoEdges();
      List<Coedge> coEdges = new List<Coedge>();

      for (int coEdgeIndex = 0; 
           coEdgeIndex < coEdgesConvert.Count();
           coEdgeIndex++) {
        coEdges.Add(CreateCoEdge(coEdgesConvert[coEdgeIndex], ref edges, occBRepVertices));
      }
      return new Loop(coEdges.ToArray());
    }

    /// <summary>
    /// Searches the shell's edge table linearly for the same vertex pair in either order. Example:
    /// a coedge from 3 to 7 creates Edge(3,7). A later coedge from 7 to 3 reuses that edge with
    /// Direction.Reversed.
    /// </summary>
    private static Coedge CreateCoEdge(LorviVia_BREP_CoEdge convert, 
                                       ref List<Tuple<int, int,  Edge>> edges,
                                       List<Vertex> occBRepVertices) {
      Edge edge = null;

      LorviVia_BREP_Edge eEdge = convert.Edge();
      int eStart = eEdge.StartVertexIndex();
      int eEnd = eEdge.EndVertexIndex();
      bool reves = false;

      for (int i = 0; edge == null && i < edges.Count; i++) {
        Tuple<int, int, Edge> found = edges[i];
        int fStart = found.Item1;
        int fEnd = found.Item2;
       if (fStart == eStart && fEnd == eEnd) {
          edge = found.Item3;
        } else if (fStart == eEnd && fEnd == eStart) {
          edge = found.Item3;
          reves = true;
        }
      }

      //Not found yet.. create a new edge
      if (edge == null) {
        // Vertex indices come from the kernel and must lie within occBRepVertices, or this index
        // throws.
        edge = new Edge(occBRepVertices[eStart], occBRepVertices[eEnd]);
        Tuple<int, int, Edge> newEdge = new Tuple<int, int, Edge>(eStart, eEnd, edge);
        edges.Add(newEdge);
      }

      Coedge.Direction direction = reves ? Coedge.Direction.Reversed : Coedge.Direction.Forward;
      return new Coedge(null, edge, direction);
    }

    private static Vector3 ConvertToVector3(LorviVia_BREP_Vector3 vector) {
      return new Vector3(vector.X(), vector.Y(), vector.Z());
    }

    private static Vertex ConvertToVertex(LorviVia_BREP_Vector3 vector) {
      return new Vertex(new Vector3(vector.X(), vector.Y(), vector.Z()));
    }


    /// <summary>
    /// Only the first lump is copied into the kernel solid; any further lumps are not sent.
    /// </summary>
    private static LorviVia_BREP ConvertToLorviViaBREP(BrepSolid brep) {
      LorviVia_BREP LorviViaBRep = new LorviVia_BREP();
      LorviViaBRep.AddLump(ConvertToLorviViaBrepLump(brep.LumpList[0]));
      return LorviViaBRep;
    }

    private static LorviVia_BREP_Lump ConvertToLorviViaBrepLump(Lump lump) {
      LorviVia_BREP_Lump LorviVia_lump = new LorviVia_BREP_Lump();
      foreach (Shell shell in lump.ShellList) {
        LorviVia_lump.AddShell(ConvertToLorviViaBrepShell(shell));
      }
      return LorviVia_lump;
    }

    private static LorviVia_BREP_Shell ConvertToLorviViaBrepShell(Shell shell) {
      LorviVia_BREP_Shell LorviVia_shell = new LorviVia_BREP_Shell();
      foreach (Face face in shell.FaceList) {
        LorviVia_shell.AddFace(ConvertToLorviViaBrepFace(face));
      }
      return LorviVia_shell;
    }

    /// <summary>
    /// Throws for any non-planar face. PerformBREPSubtraction catches this and returns the master
    /// unchanged.
    /// </summary>
    private static LorviVia_BREP_Face ConvertToLorviViaBrepFace(Face face) {
      Plane surface = face.Surface as Plane;
      if (surface == null) {
        throw new Exception("Cannot yet deal with curved surfaces.");
      }

      Vector3 normal = surface.Normal;
      // The plane is passed to the kernel as single-precision floats, while loop vertices are
      // passed as doubles.
      LorviVia_BREP_Surface LorviVia_surface = new LorviVia_BREP_Surface((float)normal.X, (float)normal.Y, (float)normal.Z, (float)surface.Distance); 
      List<LorviVia_BREP_Loop> LorviVia_loops = new List<LorviVia_BREP_Loop>();

      foreach (Loop loop in face.LoopList) {
        LorviVia_BREP_Loop LorviVia_loop = ConvertToLorviViaBrepLoop(loop);
        LorviVia_loops.Add(LorviVia_loop);
      }

      return new LorviVia_BREP_Face(LorviVia_surface, LorviVia_loops);
    }

    /// <summary>
    /// Each coedge gets its own new kernel edge built from vertex positions, with no sharing. The
    /// boolean flag is true only for Forward orientation.
    /// </summary>
    private static LorviVia_BREP_Loop ConvertToLorviViaBrepLoop(Loop loop) {
      LorviVia_BREP_Loop LorviVia_loop = new LorviVia_BREP_Loop();
      foreach (Coedge coedge in loop.CoedgeList) {
        //Create A BREP edge
        Vector3 startVertex = coedge.StartVertex.Position;
        Vector3 endVertex = coedge.EndVertex.Position;

        // The check for a zero-length edge runs only in debug builds.
        System.Diagnostics.Debug.Assert(endVertex != startVertex);

        LorviVia_BREP_Vector3 LorviVia_startVertex = new LorviVia_BREP_Vector3(startVertex.X, startVertex.Y, startVertex.Z);
        LorviVia_BREP_Vector3 LorviVia_endVertex = new LorviVia_BREP_Vector3(endVertex.X, endVertex.Y, endVertex.Z);
        //Make the BREP coedge
        LorviVia_BREP_CoEdge LorviVia_coedge = new LorviVia_BREP_CoEdge(new LorviVia_BREP_Edge(LorviVia_startVertex, LorviVia_endVertex), coedge.Orientation == Coedge.Direction.Forward);
        //Add it to the LorviVia_cadloop
        LorviVia_loop.AddCoEdge(LorviVia_coedge);
      }
      return LorviVia_loop;
    }
    #endregion.
  }
}
