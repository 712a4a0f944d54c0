/*
 * Builds the dimension annotations shown on a DSTV profile's cross-section and draws them. The
 * constructor stores the scale matrix and camera, then picks one Initialise method from the
 * header's shape. Each Initialise method reads sizes from the header, works out where each
 * annotation sits in a frame centred on the section, and appends a DSTVFaceMeasurement to
 * mMeasurements. Draw then renders that list in the order it was filled. The list is built only at
 * construction, so a changed header needs a new instance.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.DSTV;

namespace TALLENEX.Applications.Cam.Controls {
   public class DSTVFaceMeasurements {
      #region Declarations
      
      /// <summary>
      /// Scale matrix passed to every measurement; the L, M and B shape methods also multiply their
      /// fixed 20-unit outward offsets by it.
      /// </summary>
      private Matrix4 mScale;
      /// <summary>
      /// Camera handed unchanged to each measurement.
      /// </summary>
      private Camera mCamera;
      /// <summary>
      /// Filled once by the constructor; Draw walks it in the order the Initialise methods added
      /// entries.
      /// </summary>
      private List<DSTVFaceMeasurement> mMeasurements = new List<DSTVFaceMeasurement>();
      #endregion

      #region Constructors
      /// <summary>
      /// mScale and mCamera must be set before the switch because every Initialise method reads
      /// them. A shape with no case leaves the list empty, so Draw then draws nothing.
      /// </summary>
      public DSTVFaceMeasurements(DstvData camData, Matrix4 scale, Camera camera) {
         mScale = scale;
         mCamera = camera;
         switch (camData.Header.Shape) {
            case DstvUtility.Shape.IBeam:
               InitialiseIBeam(camData);
               break;
            case DstvUtility.Shape.BBeam:
               InitialiseBBeam(camData);
               break;
            case DstvUtility.Shape.LBeam:
               InitialiseLBeam(camData);
               break;
            case DstvUtility.Shape.MBeam:
               InitialiseMBeam(camData);
               break;
            case DstvUtility.Shape.RoundBeam:
               InitialiseROBeam(camData);
               break;
            case DstvUtility.Shape.RectBeam:
               InitialiseRUBeam(camData);
               break;
            case DstvUtility.Shape.TBeam:
               InitialiseTBeam(camData);
               break;
            case DstvUtility.Shape.UBeam:
               InitialiseUBeam(camData);
               break;
         }
      }

      private void InitialiseIBeam(DstvData camData) {
         DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.FlangeWidth, 0);
         mMeasurements.Add(b);
         DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(camData.Header.FlangeWidth / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "h", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(h);
         DSTVFaceMeasurement tw = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(0, 0, 0), mCamera, mScale, Matrix4.Identity, "tw", camData.Header.WebThickness, 0);
         mMeasurements.Add(tw);
         DSTVFaceMeasurement tf = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-(camData.Header.FlangeWidth / 4), camData.Header.ProfileHeight / 2 - camData.Header.FlangeThickness / 2, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "tf", camData.Header.FlangeThickness, 0);
         mMeasurements.Add(tf);
         DSTVFaceMeasurement r = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Radius, new Vector3(camData.Header.WebThickness / 2 + camData.Header.RootRadius, camData.Header.ProfileHeight / 2 - camData.Header.FlangeThickness - camData.Header.RootRadius, 0), mCamera, mScale, Matrix4.Identity, "r", camData.Header.RootRadius, 0.75);
         mMeasurements.Add(r);
      }

      private void InitialiseUBeam(DstvData camData) {
         DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.FlangeWidth, 0);
         mMeasurements.Add(b);
         DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(camData.Header.FlangeWidth / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "h", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(h);
         DSTVFaceMeasurement tw = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness / 2, 0, 0), mCamera, mScale, Matrix4.Identity, "tw", camData.Header.WebThickness, 0);
         mMeasurements.Add(tw);
         DSTVFaceMeasurement tf = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(0, camData.Header.ProfileHeight / 2 - camData.Header.FlangeThickness / 2, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "tf", camData.Header.FlangeThickness, 0);
         mMeasurements.Add(tf);
         DSTVFaceMeasurement r = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Radius, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness + camData.Header.RootRadius, -camData.Header.ProfileHeight / 2 + camData.Header.FlangeThickness + camData.Header.RootRadius, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "r", camData.Header.RootRadius, 1.25);
         mMeasurements.Add(r);
      }

      /// <summary>
      /// Four annotations, with h on the left edge pushed a further 20 units out through mScale and
      /// turned three quarter turns, and a single thickness t taken from WebThickness and turned a
      /// half turn. The r point uses WebThickness for both legs, so with b 100, h 100, t 10, r 12
      /// it lands at (-50 + 10 + 12, -50 + 10 + 12) = (-28, -28).
      /// </summary>
      private void InitialiseLBeam(DstvData camData) {
         DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.FlangeWidth, 0);
         mMeasurements.Add(b);
         DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(-camData.Header.FlangeWidth / 2, 0, 0) - new Vector3(20, 0, 0) * mScale, mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "h", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(h);
         DSTVFaceMeasurement t = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI), "t", camData.Header.WebThickness, 0);
         mMeasurements.Add(t);
         DSTVFaceMeasurement r = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Radius, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness + camData.Header.RootRadius, -camData.Header.ProfileHeight / 2 + camData.Header.WebThickness + camData.Header.RootRadius, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "r", camData.Header.RootRadius, 1.25);
         mMeasurements.Add(r);
      }

      /// <summary>
      /// Identical construction to InitialiseLBeam: the same four labels, positions, rotations and
      /// header fields.
      /// </summary>
      private void InitialiseMBeam(DstvData camData) {
         DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.FlangeWidth, 0);
         mMeasurements.Add(b);
         DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(-camData.Header.FlangeWidth / 2, 0, 0) - new Vector3(20, 0, 0) * mScale, mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "h", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(h);
         DSTVFaceMeasurement t = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI), "t", camData.Header.WebThickness, 0);
         mMeasurements.Add(t);
         DSTVFaceMeasurement r = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Radius, new Vector3(-camData.Header.FlangeWidth / 2 + camData.Header.WebThickness + camData.Header.RootRadius, -camData.Header.ProfileHeight / 2 + camData.Header.WebThickness + camData.Header.RootRadius, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "r", camData.Header.RootRadius, 1.25);
         mMeasurements.Add(r);
      }

      /// <summary>
      /// Two annotations for a round section: d across the bottom, using ProfileHeight as both its
      /// position and its value, and t on the left wall at x = -d/2 + t/2, turned a half turn.
      /// </summary>
      private void InitialiseROBeam(DstvData camData) {
         DSTVFaceMeasurement d = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "d", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(d);
         DSTVFaceMeasurement t = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-camData.Header.ProfileHeight / 2 + camData.Header.WebThickness / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI), "t", camData.Header.WebThickness, 0);
         mMeasurements.Add(t);
      }

      /// <summary>
      /// Only the d annotation is created, with the same placement as in InitialiseROBeam; no
      /// thickness is shown.
      /// </summary>
      private void InitialiseRUBeam(DstvData camData) {
         DSTVFaceMeasurement d = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.ProfileHeight / 2, 0), mCamera, mScale, Matrix4.Identity, "d", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(d);
      }

      /// <summary>
      /// Each of the two annotations switches form on a ratio threshold of 11.5. When the ratio is
      /// met, the annotation is built as a Thickness type and shifted a further 20 units outward
      /// through mScale; otherwise it is a Length type at the edge itself. Here b is placed at y =
      /// -WebThickness/2 with ProfileHeight as its value, and h at x = -ProfileHeight/2 with
      /// WebThickness as its value. Example: ProfileHeight 240 and WebThickness 10 give 240 / 10 =
      /// 24, so h takes the Thickness form, while b, with 10 / 240, takes the Length form.
      /// </summary>
      private void InitialiseBBeam(DstvData camData) {
         if (camData.Header.WebThickness / camData.Header.ProfileHeight >= 11.5) {
            DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(0, -camData.Header.WebThickness / 2, 0) - new Vector3(0, 20, 0) * mScale, mCamera, mScale, Matrix4.Identity, "b", camData.Header.ProfileHeight, 0);
            mMeasurements.Add(b);
         } else {
            DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.WebThickness / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.ProfileHeight, 0);
            mMeasurements.Add(b);
         }
         if (camData.Header.ProfileHeight / camData.Header.WebThickness >= 11.5) {
            DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-camData.Header.ProfileHeight / 2, 0, 0) - new Vector3(20, 0, 0) * mScale, mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "h", camData.Header.WebThickness, 0);
            mMeasurements.Add(h);
         } else {
            DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(-camData.Header.ProfileHeight / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "h", camData.Header.WebThickness, 0);
            mMeasurements.Add(h);
         }
      }

      /// <summary>
      /// Mirrors InitialiseIBeam with ProfileHeight and FlangeWidth swapped, and FlangeThickness
      /// and WebThickness swapped, in both positions and values, while keeping the same labels,
      /// rotations and 0.75 last argument.
      /// </summary>
      private void InitialiseTBeam(DstvData camData) {
         DSTVFaceMeasurement b = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(0, -camData.Header.FlangeWidth / 2, 0), mCamera, mScale, Matrix4.Identity, "b", camData.Header.ProfileHeight, 0);
         mMeasurements.Add(b);
         DSTVFaceMeasurement h = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Length, new Vector3(camData.Header.ProfileHeight / 2, 0, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, Math.PI / 2), "h", camData.Header.FlangeWidth, 0);
         mMeasurements.Add(h);
         DSTVFaceMeasurement tw = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(0, 0, 0), mCamera, mScale, Matrix4.Identity, "tw", camData.Header.FlangeThickness, 0);
         mMeasurements.Add(tw);
         DSTVFaceMeasurement tf = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Thickness, new Vector3(-(camData.Header.ProfileHeight / 4), camData.Header.FlangeWidth / 2 - camData.Header.WebThickness / 2, 0), mCamera, mScale, Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.ZAxis, 3 * Math.PI / 2), "tf", camData.Header.WebThickness, 0);
         mMeasurements.Add(tf);
         DSTVFaceMeasurement r = new DSTVFaceMeasurement(DSTVFaceMeasurement.MeasurementType.Radius, new Vector3(camData.Header.FlangeThickness / 2 + camData.Header.RootRadius, camData.Header.FlangeWidth / 2 - camData.Header.WebThickness - camData.Header.RootRadius, 0), mCamera, mScale, Matrix4.Identity, "r", camData.Header.RootRadius, 0.75);
         mMeasurements.Add(r);
      }
      #endregion
      /// <summary>
      /// Draws each measurement in list order; with an empty list it does nothing.
      /// </summary>
      public void Draw() {
         foreach (DSTVFaceMeasurement dstvMeasurement in mMeasurements) {
            dstvMeasurement.Draw();
         }
      }
   }
}
