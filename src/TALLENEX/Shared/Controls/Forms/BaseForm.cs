namespace TALLENEX.Shared.Controls.Forms
{
    using System.Windows.Forms;

    /// <summary>
    /// Base of the dialogs and windows of the applications. A form made from it is a dialog
    /// unless it says otherwise: no minimize or maximize box, and no button on the taskbar.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
