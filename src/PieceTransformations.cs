namespace TALLENEX.Applications.Cam
{
    using System;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// Transforms between a piece's own space and the world of the 3D views.
    /// </summary>
    public static class PieceTransformations
    {
        /// <summary>
        /// Turns a piece from its own space (X across the section depth, Y across its width, Z
        /// along its length) into the Z-up world of the 3D views: a quarter turn about X, so the
        /// front web face looks up (+Y goes to +Z) and the length runs along -Y. The measure tool
        /// takes world picks back into piece space with Matrix3.EulerAnglesXYZ(-pi / 2, 0, 0),
        /// the inverse of this turn.
        /// </summary>
        public static Matrix4 StandardPieceRotation
        {
            get
            {
                return Matrix4.RotationAboutAxis(Vector3.Zero, Vector3.XAxis, Math.PI / 2.0);
            }
        }
    }
}
