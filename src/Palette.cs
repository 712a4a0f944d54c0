using System.Drawing;
using System.Drawing.Drawing2D;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The colours and brushes the 2D and 3D views draw the piece and its features with. Pens are
    /// made from the colours by the callers (and disposed by them); the brushes are shared and
    /// live as long as the program, so callers must not dispose them.
    /// </summary>
    public static class Palette
    {
        #region Piece

        /// <summary>
        /// The outline of the piece's faces.
        /// </summary>
        public static readonly Color PieceEdge = Color.Black;

        /// <summary>
        /// Outline edges that carry a bevel, so they stand out from the plain edges.
        /// </summary>
        public static readonly Color PieceEdgeBevelled = Color.FromArgb(0, 0, 160);

        /// <summary>
        /// The fill of the piece's plates in the 3D diagrams.
        /// </summary>
        public static readonly Color PieceFill = Color.FromArgb(200, 200, 205);

        /// <summary>
        /// The band between a bevelled edge and its inner contour: a light hatch of the bevel
        /// colour, so the outline drawn over it stays readable.
        /// </summary>
        public static readonly Brush BevelBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(120, PieceEdgeBevelled), Color.Transparent);

        /// <summary>
        /// The outline of material that a cut takes away.
        /// </summary>
        public static readonly Color RemovedMaterialEdges = Color.FromArgb(200, 40, 40);

        /// <summary>
        /// The fill of material that a cut takes away.
        /// </summary>
        public static readonly Color RemovedMaterialFill = Color.FromArgb(255, 170, 170);

        #endregion

        #region Scribes

        /// <summary>
        /// Scribe lines and scribe text that are not selected.
        /// </summary>
        public static readonly Color Scribe = Color.FromArgb(0, 128, 0);

        /// <summary>
        /// Scribe text that is not selected.
        /// </summary>
        public static readonly Brush ScribeBrush = new SolidBrush(Scribe);

        #endregion

        #region Selection states

        /// <summary>
        /// Selected features; the cope editor's grid and diagrams use it for the edited cope.
        /// </summary>
        public static readonly Color Selected = Color.Red;

        /// <summary>
        /// The fill of selected holes and text.
        /// </summary>
        public static readonly Brush SelectedBrush = new SolidBrush(Selected);

        /// <summary>
        /// Features that can be picked and are not selected.
        /// </summary>
        public static readonly Color Selectable = Color.FromArgb(0, 0, 255);

        /// <summary>
        /// The fill of holes that can be picked and are not selected.
        /// </summary>
        public static readonly Brush SelectableBrush = new SolidBrush(Color.FromArgb(96, Selectable));

        /// <summary>
        /// Holes of the face behind, seen through this one, that can be picked.
        /// </summary>
        public static readonly Color SelectableRearFace = Color.FromArgb(120, 120, 220);

        /// <summary>
        /// The fill of holes of the face behind that can be picked.
        /// </summary>
        public static readonly Brush SelectableRearFaceBrush = new SolidBrush(Color.FromArgb(48, SelectableRearFace));

        /// <summary>
        /// Features that are shown but cannot be picked.
        /// </summary>
        public static readonly Color NotSelectable = Color.Gray;

        /// <summary>
        /// The fill of features that are shown but cannot be picked.
        /// </summary>
        public static readonly Brush NotSelectableBrush = new SolidBrush(Color.FromArgb(96, NotSelectable));

        /// <summary>
        /// Features selected only as part of a wider selection: holes picked with their group, and
        /// the arrays of a hole group that are not being edited.
        /// </summary>
        public static readonly Color PartialSelected = Color.FromArgb(255, 140, 0);

        /// <summary>
        /// The fill of partly selected holes.
        /// </summary>
        public static readonly Brush PartialSelectedBrush = new SolidBrush(Color.FromArgb(128, PartialSelected));

        /// <summary>
        /// Highlights: clashing holes, the array being edited and the cope variable being edited.
        /// </summary>
        public static readonly Color HiLighted = Color.Magenta;

        /// <summary>
        /// The fill of highlighted holes.
        /// </summary>
        public static readonly Brush HiLightedBrush = new SolidBrush(Color.FromArgb(128, HiLighted));

        /// <summary>
        /// The labels of copes that can be picked.
        /// </summary>
        public static readonly Color SelectableCopeLabel = Color.FromArgb(0, 0, 139);

        /// <summary>
        /// The text of the labels of copes that can be picked.
        /// </summary>
        public static readonly Brush SelectableBrushCopeLabel = new SolidBrush(SelectableCopeLabel);

        #endregion
    }
}
