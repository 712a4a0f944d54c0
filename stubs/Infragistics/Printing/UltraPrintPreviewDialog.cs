// Stand-in for the Infragistics control UltraPrintPreviewDialog (namespace
// Infragistics.Win.Printing): a dialog that previews a print document. Written from the callers
// in this project; only the members they use (Document, ShowDialog).
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Printing
{
    /// <summary>
    /// A print preview dialog of a comfortable size, centred on its owner.
    /// </summary>
    public class UltraPrintPreviewDialog : PrintPreviewDialog
    {
        public UltraPrintPreviewDialog()
        {
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
