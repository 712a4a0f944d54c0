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
        /// Draws the body of the page inside <see cref="PrintPageEventArgs.MarginBounds"/>. The
        /// document itself has no body of its own; derived documents draw theirs and call this
        /// base last.
        /// </summary>
        protected virtual void OnPrintPageBody(PrintPageEventArgs e)
        {
        }
    }
}
