/*
 * Returns the matrix's first element, its x scale factor when no rotation or shear is applied.
 */
using System.Drawing.Drawing2D;

namespace TALLENEX.Applications.Cam.Controls {
   public static class MatrixExtensions {
      public static double ExtractScale(this Matrix matrix) {
         return matrix.Elements[0];
      }
   }
}
