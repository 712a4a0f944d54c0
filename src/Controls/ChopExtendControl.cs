using System;
using System.Drawing;
using System.Windows.Forms;
using TALLENEX.Shared.Controls.BaseControls;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// The pane of the chop/extend tool: the direction (along the piece or across it), the
    /// origin, distance and shift-features setting of each end, and whether the origins are
    /// locked to the centre. It shows the active ChopExtendTool's values (FetchValuesFromTool,
    /// which the tool calls whenever its sliders move) and writes what the user types or picks
    /// back to the tool's properties, whose setters rebuild the piece and refit the view.
    /// Lengths are shown and read in the CamControl's units. Typed lengths are held to the bounds
    /// the tool gives; text that is not a length puts the tool's value back.
    /// </summary>
    public class ChopExtendControl : BaseControl
    {
        /// <summary>
        /// The height of a row of the pane, in pixels.
        /// </summary>
        private const int RowHeight = 27;

        #region Fields

        /// <summary>
        /// The camcontrol that this control belongs to.
        /// </summary>
        private CamControl mCamControl;

        /// <summary>
        /// Set while values are written into the controls, so their change events do not send
        /// them back to the tool.
        /// </summary>
        private bool mUpdating = false;

        private TableLayoutPanel mLayoutPanel;
        private Label mDirectionLabel;
        private ComboBox mDirectionComboBox;
        private CheckBox mLockOriginsCheckBox;
        private GroupBox mLeftGroupBox;
        private TextBox mLeftOriginTextBox;
        private TextBox mLeftDistanceTextBox;
        private CheckBox mShiftLeftCheckBox;
        private GroupBox mRightGroupBox;
        private TextBox mRightOriginTextBox;
        private TextBox mRightDistanceTextBox;
        private CheckBox mShiftRightCheckBox;
        private Label mLengthLabel;

        #endregion

        #region Constructors

        public ChopExtendControl()
        {
            InitializeComponent();
            FetchValuesFromTool();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the CamControl whose ChopExtendTool the pane edits.
        /// </summary>
        public CamControl CamControl
        {
            get { return mCamControl; }
            set { mCamControl = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the active tool's values. With no ChopExtendTool active the inputs are emptied
        /// and switched off.
        /// </summary>
        public void FetchValuesFromTool()
        {
            // The tool calls back here while it applies a value set from this pane, so the flag
            // is restored rather than cleared.
            bool wasUpdating = mUpdating;
            mUpdating = true;
            try
            {
                ChopExtendTool tool = GetTool();
                mLayoutPanel.Enabled = tool != null;
                if (tool == null)
                {
                    mDirectionComboBox.SelectedIndex = -1;
                    mLockOriginsCheckBox.Checked = false;
                    mShiftLeftCheckBox.Checked = false;
                    mShiftRightCheckBox.Checked = false;
                    mLeftOriginTextBox.Text = string.Empty;
                    mLeftDistanceTextBox.Text = string.Empty;
                    mRightOriginTextBox.Text = string.Empty;
                    mRightDistanceTextBox.Text = string.Empty;
                    mLengthLabel.Text = string.Empty;
                    return;
                }

                mDirectionComboBox.SelectedIndex = (tool.Direction == ChopExtendDirection.X) ? 0 : 1;
                mLockOriginsCheckBox.Checked = tool.LockOriginsToCentre;
                mShiftLeftCheckBox.Checked = tool.ShiftLeftFeatures;
                mShiftRightCheckBox.Checked = tool.ShiftRightFeatures;

                mLeftOriginTextBox.Text = FormatLength(tool.ExtendLeftOrigin);
                mLeftDistanceTextBox.Text = FormatLength(tool.ExtendLeft);
                mRightOriginTextBox.Text = FormatLength(tool.ExtendRightOrigin);
                mRightDistanceTextBox.Text = FormatLength(tool.ExtendRight);

                // Locked origins sit at the centre and cannot be typed.
                mLeftOriginTextBox.ReadOnly = tool.LockOriginsToCentre;
                mRightOriginTextBox.ReadOnly = tool.LockOriginsToCentre;

                // An origin inside a cope is drawn out of bounds by the tool; the pane marks it
                // the same way.
                mLeftOriginTextBox.ForeColor = tool.LeftOriginIsInCopeArea ? Palette.Selected : SystemColors.WindowText;
                mRightOriginTextBox.ForeColor = tool.RightOriginIsInCopeArea ? Palette.Selected : SystemColors.WindowText;

                // The resulting size along the axis: the centre is half the unaltered size.
                double length = tool.CentrePosOfUnalteredPiece * 2.0 + tool.ExtendLeft + tool.ExtendRight;
                string caption = (tool.Direction == ChopExtendDirection.X) ? StruCadSystemStrings.PieceLengthCaption : StruCadSystemStrings.WidthCaption;
                mLengthLabel.Text = caption + ": " + FormatLength(length);
            }
            finally
            {
                mUpdating = wasUpdating;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The active tool of the CamControl when it is a ChopExtendTool, else null.
        /// </summary>
        private ChopExtendTool GetTool()
        {
            return (mCamControl == null) ? null : mCamControl.ActiveUserTool as ChopExtendTool;
        }

        private string FormatLength(double millimetres)
        {
            return ((Length)millimetres).ToString(mCamControl);
        }

        /// <summary>
        /// Reads the length typed in a box, held to [min, max]. False when the box still shows
        /// current (so a Return or a leave without an edit changes nothing, not even by the
        /// rounding of the shown value) or when its text is not a length.
        /// </summary>
        private bool TryReadEditedLength(TextBox textBox, double current, double min, double max, out double value)
        {
            value = current;
            if (textBox.Text == FormatLength(current))
                return false;

            Length length;
            if (!Length.TryParse(textBox.Text, mCamControl, out length))
                return false;
            value = Math.Max(min, Math.Min(max, length.Millimeters));
            return true;
        }

        /// <summary>
        /// Sends the value typed in a length box to the tool, then shows the tool's values again
        /// (the value as held to its bounds, or the old value when the text is not a length).
        /// </summary>
        private void CommitLengthBox(TextBox textBox)
        {
            if (mUpdating)
                return;
            ChopExtendTool tool = GetTool();
            if (tool == null)
                return;

            double min, max, value;
            if (textBox == mLeftOriginTextBox)
            {
                tool.GetExtendLeftOriginBounds(out min, out max);
                if (!tool.LockOriginsToCentre && TryReadEditedLength(textBox, tool.ExtendLeftOrigin, min, max, out value))
                    tool.ExtendLeftOrigin = value;
            }
            else if (textBox == mRightOriginTextBox)
            {
                tool.GetExtendRightOriginBounds(out min, out max);
                if (!tool.LockOriginsToCentre && TryReadEditedLength(textBox, tool.ExtendRightOrigin, min, max, out value))
                    tool.ExtendRightOrigin = value;
            }
            else if (textBox == mLeftDistanceTextBox)
            {
                tool.GetExtendLeftBounds(out min, out max);
                if (TryReadEditedLength(textBox, tool.ExtendLeft, min, max, out value))
                    tool.ExtendLeft = value;
            }
            else if (textBox == mRightDistanceTextBox)
            {
                tool.GetExtendRightBounds(out min, out max);
                if (TryReadEditedLength(textBox, tool.ExtendRight, min, max, out value))
                    tool.ExtendRight = value;
            }
            FetchValuesFromTool();
        }

        private TextBox CreateLengthBox(string name)
        {
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Dock = DockStyle.Fill;
            textBox.KeyDown += new KeyEventHandler(LengthBox_KeyDown);
            textBox.Leave += new EventHandler(LengthBox_Leave);
            return textBox;
        }

        /// <summary>
        /// A group of one end: its origin, its distance and whether the features beyond the
        /// origin shift with it.
        /// </summary>
        private GroupBox CreateEndGroup(string name, string caption, TextBox originTextBox, TextBox distanceTextBox, CheckBox shiftCheckBox)
        {
            // Fixed row heights: three rows of one text box each, under the group's caption.
            GroupBox groupBox = new GroupBox();
            groupBox.Name = name;
            groupBox.Text = caption;
            groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox.Height = 3 * RowHeight + 24;

            TableLayoutPanel panel = new TableLayoutPanel();
            panel.Dock = DockStyle.Fill;
            panel.ColumnCount = 2;
            panel.RowCount = 3;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            for (int i = 0; i < 3; i++)
            {
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, RowHeight));
            }

            panel.Controls.Add(CreateLabel(CamViewerStrings.ChopExtendOriginCaption), 0, 0);
            panel.Controls.Add(originTextBox, 1, 0);
            panel.Controls.Add(CreateLabel(CamViewerStrings.ChopExtendDistanceCaption), 0, 1);
            panel.Controls.Add(distanceTextBox, 1, 1);
            shiftCheckBox.Text = CamViewerStrings.ChopExtendShiftFeaturesCaption;
            shiftCheckBox.AutoSize = true;
            panel.Controls.Add(shiftCheckBox, 0, 2);
            panel.SetColumnSpan(shiftCheckBox, 2);

            groupBox.Controls.Add(panel);
            return groupBox;
        }

        private static Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            return label;
        }

        private void InitializeComponent()
        {
            this.mLayoutPanel = new TableLayoutPanel();
            this.mDirectionLabel = CreateLabel(CamViewerStrings.ChopExtendDirectionCaption);
            this.mDirectionComboBox = new ComboBox();
            this.mLockOriginsCheckBox = new CheckBox();
            this.mLeftOriginTextBox = CreateLengthBox("mLeftOriginTextBox");
            this.mLeftDistanceTextBox = CreateLengthBox("mLeftDistanceTextBox");
            this.mShiftLeftCheckBox = new CheckBox();
            this.mRightOriginTextBox = CreateLengthBox("mRightOriginTextBox");
            this.mRightDistanceTextBox = CreateLengthBox("mRightDistanceTextBox");
            this.mShiftRightCheckBox = new CheckBox();
            this.mLengthLabel = CreateLabel(string.Empty);
            this.mLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mDirectionComboBox
            // 
            this.mDirectionComboBox.Name = "mDirectionComboBox";
            this.mDirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mDirectionComboBox.Dock = DockStyle.Fill;
            // Index 0 is along the piece (X) and 1 across it (Y).
            this.mDirectionComboBox.Items.Add(CamViewerStrings.XValueCaption);
            this.mDirectionComboBox.Items.Add(CamViewerStrings.YValueCaption);
            this.mDirectionComboBox.SelectedIndexChanged += new EventHandler(this.DirectionComboBox_SelectedIndexChanged);
            // 
            // mLockOriginsCheckBox
            // 
            this.mLockOriginsCheckBox.Name = "mLockOriginsCheckBox";
            this.mLockOriginsCheckBox.Text = CamViewerStrings.ChopExtendLockOriginsCaption;
            this.mLockOriginsCheckBox.AutoSize = true;
            this.mLockOriginsCheckBox.CheckedChanged += new EventHandler(this.LockOriginsCheckBox_CheckedChanged);
            // 
            // mShiftLeftCheckBox, mShiftRightCheckBox
            // 
            this.mShiftLeftCheckBox.Name = "mShiftLeftCheckBox";
            this.mShiftLeftCheckBox.CheckedChanged += new EventHandler(this.ShiftCheckBox_CheckedChanged);
            this.mShiftRightCheckBox.Name = "mShiftRightCheckBox";
            this.mShiftRightCheckBox.CheckedChanged += new EventHandler(this.ShiftCheckBox_CheckedChanged);
            // 
            // mLeftGroupBox, mRightGroupBox
            // 
            this.mLeftGroupBox = CreateEndGroup("mLeftGroupBox", StruCadSystemStrings.ExtendLeftCaption, this.mLeftOriginTextBox, this.mLeftDistanceTextBox, this.mShiftLeftCheckBox);
            this.mRightGroupBox = CreateEndGroup("mRightGroupBox", StruCadSystemStrings.ExtendRightCaption, this.mRightOriginTextBox, this.mRightDistanceTextBox, this.mShiftRightCheckBox);
            // 
            // mLayoutPanel
            // 
            this.mLayoutPanel.Name = "mLayoutPanel";
            this.mLayoutPanel.Dock = DockStyle.Top;
            this.mLayoutPanel.Padding = new Padding(3);
            this.mLayoutPanel.ColumnCount = 2;
            this.mLayoutPanel.RowCount = 5;
            this.mLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.mLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, RowHeight));
            this.mLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, RowHeight));
            this.mLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, this.mLeftGroupBox.Height + 6));
            this.mLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, this.mRightGroupBox.Height + 6));
            this.mLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, RowHeight));
            this.mLayoutPanel.Height = 3 * RowHeight + this.mLeftGroupBox.Height + this.mRightGroupBox.Height + 12 + 6;
            this.mLayoutPanel.Controls.Add(this.mDirectionLabel, 0, 0);
            this.mLayoutPanel.Controls.Add(this.mDirectionComboBox, 1, 0);
            this.mLayoutPanel.Controls.Add(this.mLockOriginsCheckBox, 0, 1);
            this.mLayoutPanel.SetColumnSpan(this.mLockOriginsCheckBox, 2);
            this.mLayoutPanel.Controls.Add(this.mLeftGroupBox, 0, 2);
            this.mLayoutPanel.SetColumnSpan(this.mLeftGroupBox, 2);
            this.mLayoutPanel.Controls.Add(this.mRightGroupBox, 0, 3);
            this.mLayoutPanel.SetColumnSpan(this.mRightGroupBox, 2);
            this.mLayoutPanel.Controls.Add(this.mLengthLabel, 0, 4);
            this.mLayoutPanel.SetColumnSpan(this.mLengthLabel, 2);
            // 
            // ChopExtendControl
            // 
            this.Controls.Add(this.mLayoutPanel);
            this.Name = "ChopExtendControl";
            this.Size = new Size(250, 484);
            this.mLayoutPanel.ResumeLayout(false);
            this.mLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A new direction discards both extensions, and the tool puts the origins at the centre
        /// of the new axis.
        /// </summary>
        private void DirectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdating || mDirectionComboBox.SelectedIndex < 0)
                return;
            ChopExtendTool tool = GetTool();
            if (tool == null)
                return;

            ChopExtendDirection direction = (mDirectionComboBox.SelectedIndex == 0) ? ChopExtendDirection.X : ChopExtendDirection.Y;
            if (direction != tool.Direction)
            {
                tool.Direction = direction;
            }
            FetchValuesFromTool();
        }

        private void LockOriginsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mUpdating)
                return;
            ChopExtendTool tool = GetTool();
            if (tool == null)
                return;

            tool.LockOriginsToCentre = mLockOriginsCheckBox.Checked;
            FetchValuesFromTool();
        }

        private void ShiftCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mUpdating)
                return;
            ChopExtendTool tool = GetTool();
            if (tool == null)
                return;

            if (sender == mShiftLeftCheckBox)
                tool.ShiftLeftFeatures = mShiftLeftCheckBox.Checked;
            else
                tool.ShiftRightFeatures = mShiftRightCheckBox.Checked;
            FetchValuesFromTool();
        }

        /// <summary>
        /// Return sends the typed length to the tool; Escape shows the tool's value again.
        /// </summary>
        private void LengthBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CommitLengthBox((TextBox)sender);
                ((TextBox)sender).SelectAll();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                FetchValuesFromTool();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void LengthBox_Leave(object sender, EventArgs e)
        {
            CommitLengthBox((TextBox)sender);
        }

        #endregion
    }
}
