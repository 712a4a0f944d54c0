// Stand-in for the 3D renderer's FontManager (TALLENEX.Shared.Graphics3D): the text alignments
// that text drawing takes.
namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// Fonts for 3D text; the alignments of text about its position.
    /// </summary>
    public static class FontManager
    {
        public enum HorizontalAlignment
        {
            Left,
            Centre,
            Right
        }

        public enum VerticalAlignment
        {
            Top,
            Centre
        }
    }
}
