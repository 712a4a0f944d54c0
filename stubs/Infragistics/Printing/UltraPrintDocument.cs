// Stand-in for the Infragistics control UltraPrintDocument (namespace Infragistics.Win.Printing):
// a PrintDocument that hands each page's body, the area inside the margins, to a virtual method.
// Written from the callers in this project; only the members they use.
using System.Drawing.Printing;

namespace Infragistics.Win.Printing
{
    /// <summary>
    /// A print document whose derived classes draw each page's body in
    /// <see cref="OnPrintPageBody"/>; the body is the page's margin bounds.
    /// </summary>
    public class UltraPrintDocument : PrintDocument
    {
        /// <summary>
        /// Raises <see cref="PrintDocument.PrintPage"/>, then has the page's body drawn. One page
        /// is printed unless a handler or the body asks for more through
        /// <see cref="PrintPageEventArgs.HasMorePages"/>.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (!e.Cancel)
            {
                OnPrintPageBody(e);
            }
        }

        /// <summary>
        /// Mono's preview controller makes each page image the paper's size as it stands, which
        /// would draw a landscape page on an upright image and cut it off: for a preview, a
        /// landscape page is given as the paper turned instead.
        /// </summary>
        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {
            base.OnQueryPageSettings(e);
            if (e.PageSettings.Landscape && PrintController != null && PrintController.IsPreview)
            {
                PageSettings turned = (PageSettings)e.PageSettings.Clone();
                PaperSize paper = turned.PaperSize;
                turned.PaperSize = new PaperSize(paper.PaperName, paper.Height, paper.Width);
                turned.Landscape = false;
                e.PageSettings = turned;
            }
        }

        /// <summary>
        /// Draws the body of the page inside <see cref="PrintPageEventArgs.MarginBounds"/>. The
        /// document itself has no body of its own; derived documents draw theirs and call this
        /// base last.
        /// </summary>
        protected virtual void OnPrintPageBody(PrintPageEventArgs e)
        {
        }
    }
}
