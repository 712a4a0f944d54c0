// Stand-in for the 3D renderer's lights (TALLENEX.Shared.Graphics3D): Light and DirectionalLight,
// which a lighting rig is made of. The stand-in keeps their settings; it does no lighting.
namespace TALLENEX.Shared.Graphics3D
{
    using System.Drawing;

    /// <summary>
    /// A light of a lighting rig.
    /// </summary>
    public abstract class Light
    {
    }

    /// <summary>
    /// A light from far away in one direction, given as a pitch and a yaw in degrees.
    /// </summary>
    public class DirectionalLight : Light
    {
        internal DirectionalLight()
        {
            DiffuseColor = Color.White;
            SpecularColor = Color.White;
        }

        public double Pitch { get; set; }

        public double Yaw { get; set; }

        public Color DiffuseColor { get; set; }

        public Color SpecularColor { get; set; }

        public bool CastShadows { get; set; }

        public bool LensFlare { get; set; }
    }
}
