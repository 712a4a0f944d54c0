// Stand-in for the 3D renderer's backgrounds (TALLENEX.Shared.Graphics3D): Background and the plain
// SolidBackground, which fills the view with one colour.
namespace TALLENEX.Shared.Graphics3D
{
    using System.Drawing;

    /// <summary>
    /// What a view shows behind the scene, drawn first in each frame.
    /// </summary>
    public abstract class Background
    {
        /// <summary>
        /// Draws the background over the whole of the view.
        /// </summary>
        public abstract void Draw(View3DControl view);
    }

    /// <summary>
    /// A background of one colour.
    /// </summary>
    public class SolidBackground : Background
    {
        private Color mColor;

        public SolidBackground(Color color)
        {
            mColor = color;
        }

        public override void Draw(View3DControl view)
        {
            Render.Impl.FillView(view, mColor);
        }
    }
}
