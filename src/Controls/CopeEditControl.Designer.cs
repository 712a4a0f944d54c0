namespace TALLENEX.Applications.Cam.Controls
{
    partial class CopeEditControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            this.mCopeTypeComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mUltraGrid = new TALLENEX.Shared.Controls.ACUltraGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mRatholeNotch = new System.Windows.Forms.CheckBox();
            this.mView3DGroupBox = new TALLENEX.Shared.Controls.ACUltraGroupBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.mBatchActionGroupBox = new TALLENEX.Shared.Controls.ACUltraGroupBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.mBatchActionEditButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mBatchActionRunButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mCopeTypeComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUltraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mView3DGroupBox)).BeginInit();
            this.mView3DGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBatchActionGroupBox)).BeginInit();
            this.mBatchActionGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCopeTypeComboEditor
            // 
            this.mCopeTypeComboEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mCopeTypeComboEditor.AutoSize = false;
            this.mCopeTypeComboEditor.BindingColumnName = null;
            this.mCopeTypeComboEditor.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.mCopeTypeComboEditor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.mCopeTypeComboEditor.Location = new System.Drawing.Point(3, 3);
            this.mCopeTypeComboEditor.Name = "mCopeTypeComboEditor";
            this.mCopeTypeComboEditor.Size = new System.Drawing.Size(280, 17);
            this.mCopeTypeComboEditor.TabIndex = 2;
            this.mCopeTypeComboEditor.ValueChanged += new System.EventHandler(this.mCopeTypeComboEditor_ValueChanged);
            // 
            // mUltraGrid
            // 
            this.mUltraGrid.AllowRightClickRowSelection = true;
            this.mUltraGrid.BindingColumnName = null;
            appearance1.BackColor = System.Drawing.Color.White;
            this.mUltraGrid.DisplayLayout.Appearance = appearance1;
            this.mUltraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeadersVisible = false;
            this.mUltraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.mUltraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mUltraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.mUltraGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mUltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.mUltraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mUltraGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mUltraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.mUltraGrid.DisplayLayout.MaxBandDepth = 1;
            this.mUltraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mUltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mUltraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(205)))), ((int)(((byte)(78)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(117)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.FontData.Name = "Segoe UI";
            appearance6.FontData.SizeInPoints = 8.25F;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.mUltraGrid.DisplayLayout.Override.ActiveCellColumnHeaderAppearance = appearance6;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(205)))), ((int)(((byte)(78)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(117)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.mUltraGrid.DisplayLayout.Override.ActiveCellRowSelectorAppearance = appearance7;
            this.mUltraGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.mUltraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.mUltraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.mUltraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            this.mUltraGrid.DisplayLayout.Override.CardAreaAppearance = appearance8;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mUltraGrid.DisplayLayout.Override.CellAppearance = appearance9;
            this.mUltraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.mUltraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.mUltraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance11.FontData.Name = "Segoe UI";
            appearance11.FontData.SizeInPoints = 8.25F;
            appearance11.ForeColor = System.Drawing.Color.Black;
            this.mUltraGrid.DisplayLayout.Override.HeaderAppearance = appearance11;
            this.mUltraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mUltraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.mUltraGrid.DisplayLayout.Override.HotTrackHeaderAppearance = appearance6;
            this.mUltraGrid.DisplayLayout.Override.HotTrackRowSelectorAppearance = appearance7;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.mUltraGrid.DisplayLayout.Override.RowAppearance = appearance12;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            this.mUltraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance13;
            this.mUltraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ExtendFirstColumn;
            this.mUltraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.mUltraGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.mUltraGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.mUltraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLight;
            this.mUltraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance15.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(165)))), ((int)(((byte)(211)))));
            scrollBarLook1.Appearance = appearance15;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance16.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(215)))), ((int)(((byte)(255)))));
            scrollBarLook1.ButtonAppearance = appearance16;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance17.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(165)))), ((int)(((byte)(211)))));
            scrollBarLook1.ThumbAppearance = appearance17;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(205)))), ((int)(((byte)(255)))));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(205)))), ((int)(((byte)(255)))));
            scrollBarLook1.TrackAppearance = appearance18;
            scrollBarLook1.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mUltraGrid.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.mUltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mUltraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mUltraGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.mUltraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mUltraGrid.EnableEventHandlers = true;
            this.mUltraGrid.ExcludeColumns = null;
            this.mUltraGrid.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mUltraGrid.GridAutoResize = false;
            this.mUltraGrid.GridTranslate = true;
            this.mUltraGrid.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.mUltraGrid.InchesDisplayStyle = TALLENEX.Shared.Utility.InchDisplayStyle.Decimal;
            this.mUltraGrid.Location = new System.Drawing.Point(0, 0);
            this.mUltraGrid.Name = "mUltraGrid";
            this.mUltraGrid.Size = new System.Drawing.Size(286, 268);
            this.mUltraGrid.TabIndex = 3;
            this.mUltraGrid.Text = "acUltraGrid1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 26);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mRatholeNotch);
            this.splitContainer1.Panel1.Controls.Add(this.mUltraGrid);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.mView3DGroupBox);
            this.splitContainer1.Panel2.Controls.Add(this.mBatchActionGroupBox);
            this.splitContainer1.Size = new System.Drawing.Size(286, 554);
            this.splitContainer1.SplitterDistance = 268;
            this.splitContainer1.TabIndex = 4;
            // 
            // mRatholeNotch
            // 
            this.mRatholeNotch.BackColor = System.Drawing.Color.White;
            this.mRatholeNotch.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mRatholeNotch.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mRatholeNotch.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.mRatholeNotch.Location = new System.Drawing.Point(0, 244);
            this.mRatholeNotch.Name = "mRatholeNotch";
            this.mRatholeNotch.Size = new System.Drawing.Size(286, 24);
            this.mRatholeNotch.TabIndex = 4;
            this.mRatholeNotch.Text = "checkBox3";
            this.mRatholeNotch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mRatholeNotch.UseVisualStyleBackColor = false;
            this.mRatholeNotch.CheckedChanged += new System.EventHandler(this.RatholeNotch_CheckedChanged);
            this.mRatholeNotch.CheckStateChanged += new System.EventHandler(this.RatholeNotch_CheckedStateChanged);
            // 
            // mView3DGroupBox
            // 
            this.mView3DGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance19.BackColor = System.Drawing.Color.Transparent;
            appearance19.BackColor2 = System.Drawing.Color.Transparent;
            this.mView3DGroupBox.Appearance = appearance19;
            this.mView3DGroupBox.Controls.Add(this.splitContainer3);
            this.mView3DGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            appearance20.BackColor = System.Drawing.Color.White;
            this.mView3DGroupBox.HeaderAppearance = appearance20;
            this.mView3DGroupBox.Location = new System.Drawing.Point(0, 187);
            this.mView3DGroupBox.Name = "mView3DGroupBox";
            this.mView3DGroupBox.Size = new System.Drawing.Size(286, 48);
            this.mView3DGroupBox.TabIndex = 6;
            this.mView3DGroupBox.Text = "acUltraGroupBox2";
            this.mView3DGroupBox.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(3, 19);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.checkBox1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.checkBox2);
            this.splitContainer3.Size = new System.Drawing.Size(280, 26);
            this.splitContainer3.SplitterDistance = 133;
            this.splitContainer3.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(133, 26);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox2.Location = new System.Drawing.Point(0, 0);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(143, 26);
            this.checkBox2.TabIndex = 3;
            this.checkBox2.Text = "checkBox2";
            this.checkBox2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged_1);
            // 
            // mBatchActionGroupBox
            // 
            this.mBatchActionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance21.BackColor = System.Drawing.Color.Transparent;
            appearance21.BackColor2 = System.Drawing.Color.Transparent;
            this.mBatchActionGroupBox.Appearance = appearance21;
            this.mBatchActionGroupBox.Controls.Add(this.splitContainer2);
            this.mBatchActionGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            appearance22.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mBatchActionGroupBox.HeaderAppearance = appearance22;
            this.mBatchActionGroupBox.Location = new System.Drawing.Point(0, 231);
            this.mBatchActionGroupBox.Name = "mBatchActionGroupBox";
            this.mBatchActionGroupBox.Size = new System.Drawing.Size(286, 48);
            this.mBatchActionGroupBox.TabIndex = 5;
            this.mBatchActionGroupBox.Text = "acUltraGroupBox1";
            this.mBatchActionGroupBox.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            this.mBatchActionGroupBox.WrapText = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 19);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel1.Controls.Add(this.mBatchActionEditButton);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel2.Controls.Add(this.mBatchActionRunButton);
            this.splitContainer2.Size = new System.Drawing.Size(280, 26);
            this.splitContainer2.SplitterDistance = 132;
            this.splitContainer2.TabIndex = 0;
            // 
            // mBatchActionEditButton
            // 
            this.mBatchActionEditButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBatchActionEditButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mBatchActionEditButton.Location = new System.Drawing.Point(0, 0);
            this.mBatchActionEditButton.Name = "mBatchActionEditButton";
            this.mBatchActionEditButton.Size = new System.Drawing.Size(132, 26);
            this.mBatchActionEditButton.TabIndex = 0;
            this.mBatchActionEditButton.Text = "acUltraButton1";
            this.mBatchActionEditButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mBatchActionEditButton.Click += new System.EventHandler(this.mBatchActionEditButton_Click);
            // 
            // mBatchActionRunButton
            // 
            this.mBatchActionRunButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBatchActionRunButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mBatchActionRunButton.Location = new System.Drawing.Point(0, 0);
            this.mBatchActionRunButton.Name = "mBatchActionRunButton";
            this.mBatchActionRunButton.Size = new System.Drawing.Size(144, 26);
            this.mBatchActionRunButton.TabIndex = 0;
            this.mBatchActionRunButton.Text = "acUltraButton2";
            this.mBatchActionRunButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mBatchActionRunButton.Click += new System.EventHandler(this.mBatchActionRunButton_Click);
            // 
            // CopeEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.mCopeTypeComboEditor);
            this.Name = "CopeEditControl";
            this.Size = new System.Drawing.Size(286, 580);
            ((System.ComponentModel.ISupportInitialize)(this.mCopeTypeComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUltraGrid)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mView3DGroupBox)).EndInit();
            this.mView3DGroupBox.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mBatchActionGroupBox)).EndInit();
            this.mBatchActionGroupBox.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TALLENEX.Shared.Controls.ACUltraComboEditor mCopeTypeComboEditor;
        private TALLENEX.Shared.Controls.ACUltraGrid mUltraGrid;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox mRatholeNotch;
        private TALLENEX.Shared.Controls.ACUltraGroupBox mBatchActionGroupBox;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private TALLENEX.Shared.Controls.ACUltraButton mBatchActionEditButton;
        private TALLENEX.Shared.Controls.ACUltraButton mBatchActionRunButton;
        private TALLENEX.Shared.Controls.ACUltraGroupBox mView3DGroupBox;
        private System.Windows.Forms.SplitContainer splitContainer3;
    }
}
