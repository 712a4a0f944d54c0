using System;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using Graphics3D = TALLENEX.Shared.Graphics3D;


namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// Shows the dimensioning in 3D
    /// </summary>
    public class DSTVFaceMeasurement
    {

        // ======================
        // ======= ENUM =========
        // ======================

        public enum MeasurementType
        {
            Length,
            Thickness,
            Radius,
        }

        // =========================
        // ===== PROPERTIES ========
        // =========================

        /// <summary>position for the line start</summary>
        private Vector3 mDrawLineStartPos;
        /// <summary>position for the line end</summary>
        private Vector3 mDrawLineEndPos;
        /// <summary>position of the text</summary>
        private Vector3 mDrawTextPos;
        /// <summary>text shown next to the dimension</summary>
        private string mText;
        /// <summary>scale in the x and y axis</summary>
        private Matrix4 mScale;
        /// <summary>type of dimension</summary>
        private MeasurementType mType;
        /// <summary>break for the drawing of the line</summary>
        private double mThicknessBreak;
        /// <summary>camera used by the view</summary>
        private Camera mCamera;

        // =====================
        // ==== CONSTRUCT ======
        // =====================

        /// <summary>
        /// Main constructor for measurement. It will init the position and scale for the
        /// drawing of the dimension to work in 3D
        /// </summary>
        /// <param name="type"></param>
        /// <param name="origin"></param>
        /// <param name="camera"></param>
        /// <param name="scale"></param>
        /// <param name="rotation"></param>
        /// <param name="text"></param>
        /// <param name="value"></param>
        /// <param name="circleRotation"></param>
        public DSTVFaceMeasurement(MeasurementType type, Vector3 origin, Camera camera,
            Matrix4 scale, Matrix4 rotation, string text, double value, double circleRotation = 0)
        {
            mType = type;
            mText = text;
            mScale = scale;
            mCamera = camera;
            // A type not listed here leaves every position at its default, so only the three
            // listed types draw anything useful.
            switch (mType)
            {
                case MeasurementType.Thickness:
                    InitThickness(origin, scale, rotation, value);
                    break;
                case MeasurementType.Length:
                    InitLength(origin, scale, rotation, value);
                    break;
                case MeasurementType.Radius:
                    InitRadius(origin, scale, rotation, value, circleRotation);
                    break;
            }
        }

        /// <summary>
        /// Init all the position and drawing parameter for the thickness measurement
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="scale"></param>
        /// <param name="rotation"></param>
        /// <param name="thickness"></param>
        private void InitThickness(Vector3 origin, Matrix4 scale, Matrix4 rotation, double thickness)
        {
            // The half-thickness is added after scaling, so it stays in model units while the
            // 30-unit extension past each face shrinks or grows with the view scale. Example:
            // thickness 10, scale 1 gives a half-span of 35, so the line runs 70 long centred on
            // origin.
            Vector3 direction = (new Vector3(30, 0, 0) * scale + new Vector3(thickness / 2, 0, 0)) * rotation;
            mDrawLineStartPos = origin - direction;
            mDrawLineEndPos = origin + direction;
            mThicknessBreak = thickness;
            // The text is shifted along y by 16 per character, so longer labels move further to
            // keep clear of the line start.
            mDrawTextPos = origin - direction - new Vector3(24, 24 - 16 * mText.Length, 0) * rotation * scale;
        }

        /// <summary>
        /// Init all the position and drawing parameter for the length measurement
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="scale"></param>
        /// <param name="rotation"></param>
        /// <param name="length"></param>
        private void InitLength(Vector3 origin, Matrix4 scale, Matrix4 rotation, double length)
        {

            Vector3 lengthVector = new Vector3(length, 0, 0) * rotation;
            // The offset is in view units, so the dimension line sits a constant 20 scaled units
            // below the measured edge.
            Vector3 offset = new Vector3(0, 20, 0) * scale * rotation;

            // The line is centred on origin, spanning half the length either side, so origin is
            // expected to be the midpoint of the edge.
            mDrawLineStartPos = origin - lengthVector / 2 - offset;
            mDrawLineEndPos = origin + lengthVector / 2 - offset;
            mDrawTextPos = origin - offset - new Vector3(-4, 24, 0) * scale * rotation;

        }

        /// <summary>
        /// Init all the position and drawing parameter for the radius measurement
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="scale"></param>
        /// <param name="rotation"></param>
        /// <param name="length"></param>
        /// <param name="circleRotation"></param>
        private void InitRadius(Vector3 origin, Matrix4 scale, Matrix4 rotation, double length, double circleRotation)
        {
            // circleRotation is a multiple of pi, not an angle in radians or degrees: 0.5 places
            // the point at the top of the circle, 1 on the left. The result always has z = 0,
            // whatever origin.Z is, and the rotation matrix is not applied to this point.
            mDrawLineStartPos = new Vector3(origin.X + length * Math.Cos(Math.PI * circleRotation),
                origin.Y + length * Math.Sin(Math.PI * circleRotation), 0);

            // The leader goes 25 right and 25 down from the point on the circle, in scaled view
            // units, so its on-screen length stays constant while the radius point itself is in
            // model units.
            mDrawLineEndPos = mDrawLineStartPos + new Vector3(25, -25, 0) * scale * rotation;
            mDrawTextPos = mDrawLineEndPos + new Vector3(20, -15, 0) * scale * rotation;
        }

        // =====================
        // ==== METHODS ========
        // =====================

        /// <summary>
        /// Draw the dimentioning for all mode
        /// </summary>
        public void Draw()
        {
            // Depth is read but not written while the dimension draws, so lines and text lie over
            // the part without changing the depth buffer.
            Graphics3D.Render.Impl.DisableDepthStencilState(RenderConst.DepthStencilState.DepthReadOnlyNoStencil);
            // The line is drawn before the text, so the label is drawn over the line where they
            // overlap.
            DrawLine();
            DrawText();
        }

        /// <summary>
        /// Redirect to the right draw for the line depending on the type of dimension
        /// </summary>
        private void DrawLine()
        {
            switch (mType)
            {
                case MeasurementType.Length:
                    DrawLineForLength();
                    break;
                case MeasurementType.Thickness:
                    DrawLineForThickness();
                    break;
                case MeasurementType.Radius:
                    DrawLineForRadius();
                    break;
            }
        }

        /// <summary>
        /// Draw line in black and in its correct location for the length measurement
        /// </summary>
        private void DrawLineForLength()
        {
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            Graphics3D.Render.Impl.DrawLineWithArrowHead(mDrawLineStartPos, mDrawLineEndPos,
                Graphics3D.Render.ArrowHeadStyle.Both, Graphics3D.Render.ArrowHeadStyle.Both,
                System.Drawing.Color.Black, 1, 10);
        }

        /// <summary>
        /// Draw line in black and in its correct location for the thickness measurement
        /// </summary>
        private void DrawLineForThickness()
        {
            Vector3 direction = mDrawLineEndPos - mDrawLineStartPos;
            direction.Normalize();
            double length = (mDrawLineEndPos - mDrawLineStartPos).Length();
            // Only the x and y diagonal entries of the scale matrix are read, so any z scale or
            // off-diagonal terms have no effect on arrow size.
            double scale = Math.Max(mScale.Column1[0], mScale.Column2[1]);

            // Each arm ends where the part face starts: (length - thickness) / 2 from its outer
            // point. With length 70 and thickness 10 each arm is 30 long, leaving the thickness
            // itself as the gap between the arrow tips.
            Vector3 lineEnd = mDrawLineStartPos + direction * ((length - mThicknessBreak) / 2);
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            Graphics3D.Render.Impl.DrawLine3d(mDrawLineStartPos, lineEnd);
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            // The arrowhead points inward toward the face; its base is set back 15 units and its
            // size is 12 units, both times the larger scale axis so arrows keep the same on-screen
            // size.
            Graphics3D.Render.Impl.DrawArrowHead(lineEnd - (direction * 15) * scale, lineEnd, 12 * scale);

            Vector3 lineStart = mDrawLineEndPos - direction * ((length - mThicknessBreak) / 2);

            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            Graphics3D.Render.Impl.DrawLine3d(lineStart, mDrawLineEndPos);
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            Graphics3D.Render.Impl.DrawArrowHead(lineStart + (direction * 15) * scale, lineStart, 12 * scale);
        }

        /// <summary>
        /// Draw line in black and in its correct location for the radius measurement
        /// </summary>
        private void DrawLineForRadius()
        {
            double scale = Math.Max(mScale.Column1[0], mScale.Column2[1]);
            // Direction points from the leader end toward the circle, so the single arrowhead sits
            // on the circle and points at it.
            Vector3 direction = mDrawLineStartPos - mDrawLineEndPos;
            direction.Normalize();
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);

            Graphics3D.Render.Impl.DrawLine3d(mDrawLineStartPos, mDrawLineEndPos);
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            Graphics3D.Render.Impl.DrawArrowHead(mDrawLineStartPos - (direction * 15) * scale, mDrawLineStartPos, 12 * scale);
        }

        /// <summary>
        /// Draw text in black and in correct location for all measurements
        /// </summary>
        private void DrawText()
        {
            Graphics3D.Render.Impl.SetColor(System.Drawing.Color.Black);
            // The glyph size is 30 by 30 scaled by the view, so label size follows zoom like the
            // offsets used for placement.
            Vector3 test = new Vector3(30, 30, 0) * mScale;
            Graphics3D.Render.Impl.DrawVectorTextUsingScale(mText, System.Drawing.Color.Black, new Vector2(test.X, test.Y),
                mDrawTextPos, new Vector3(1, 0, 0), new Vector3(0, 1, 0));
        }
    }
}
