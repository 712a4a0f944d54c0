namespace TALLENEX.Shared.Controls.Forms
{
    using System.Drawing.Printing;

    /// <summary>
    /// A shell's print preview, which the hosted windows show their documents in.
    /// </summary>
    public interface IPrintPreviewInterface
    {
        /// <summary>
        /// Shows the document in the shell's print preview.
        /// </summary>
        /// <param name="document">The document to preview.</param>
        void ShowPrintPreview(PrintDocument document);
    }
}
