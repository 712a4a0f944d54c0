namespace TALLENEX.Shared.Controls.Forms
{
    using System.Drawing;
    using System.Windows.Forms;
    using TALLENEX.Shared.StruCad;

    /// <summary>
    /// The About box: the application's name over a list of details (its assemblies with their
    /// versions and build dates), centred on the window that opened it.
    /// </summary>
    public class AboutForm : BaseForm
    {
        #region Private member variables

        private readonly Label mApplicationNameLabel;
        private readonly ListView mDetailsListView;
        private readonly Button mOKButton;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the box for the given window, which it is shown over.
        /// </summary>
        /// <param name="owner">The window that opens the box.</param>
        public AboutForm(IWin32Window owner)
        {
            Owner = owner as Form;
            StartPosition = Owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(460, 320);
            Padding = new Padding(12);

            mApplicationNameLabel = new Label();
            mApplicationNameLabel.Dock = DockStyle.Top;
            mApplicationNameLabel.Height = 36;
            mApplicationNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            mApplicationNameLabel.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);

            mDetailsListView = new ListView();
            mDetailsListView.Dock = DockStyle.Fill;
            mDetailsListView.View = View.Details;
            mDetailsListView.FullRowSelect = true;
            mDetailsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            mDetailsListView.Columns.Add(StruCadSystemStrings.AboutComponentCaption, 180);
            mDetailsListView.Columns.Add(StruCadSystemStrings.AboutVersionCaption, 240);

            mOKButton = new Button();
            mOKButton.Text = StruCadSystemStrings.OKCaption;
            mOKButton.DialogResult = DialogResult.OK;
            mOKButton.Size = new Size(75, 23);
            mOKButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            Panel buttonPanel = new Panel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Height = 35;
            buttonPanel.Controls.Add(mOKButton);
            mOKButton.Location = new Point(buttonPanel.Width - mOKButton.Width, 12);

            Controls.Add(mDetailsListView);
            Controls.Add(buttonPanel);
            Controls.Add(mApplicationNameLabel);

            AcceptButton = mOKButton;
            CancelButton = mOKButton;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The caption of the box.
        /// </summary>
        public string TitleText
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// The application's name, shown above the details.
        /// </summary>
        public string ApplicationNameText
        {
            get { return mApplicationNameLabel.Text; }
            set { mApplicationNameLabel.Text = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a line to the details, e.g. an assembly's name with its version and build date.
        /// </summary>
        /// <param name="name">The text of the first column.</param>
        /// <param name="value">The text of the second column.</param>
        public void AddDetailsData(string name, string value)
        {
            mDetailsListView.Items.Add(new ListViewItem(new[] { name, value }));
        }

        #endregion
    }
}
