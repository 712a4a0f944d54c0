namespace TALLENEX.Shared.Controls.Forms
{
    /// <summary>
    /// A shell window that hosts application windows (see <see cref="BaseRibbonForm.ShellForm"/>)
    /// and offers them its services.
    /// </summary>
    public interface IShellInterface
    {
        /// <summary>
        /// Gets the shell's service of the given interface, e.g. <see cref="IPrintPreviewInterface"/>.
        /// </summary>
        /// <typeparam name="T">The interface of the service.</typeparam>
        /// <returns>The service.</returns>
        T GetApplicationInterface<T>() where T : class;
    }
}
