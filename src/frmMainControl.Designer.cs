namespace QuadeRio
{
    public partial class frmMainControl
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the controls and dialogs, lays them out and wires their events. The picture
        /// boxes stay blank.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bannerBox = new System.Windows.Forms.PictureBox();
            this.iconBox = new System.Windows.Forms.PictureBox();
            this.logoBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.infoLabel = new System.Windows.Forms.Label();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.browseButton = new System.Windows.Forms.Button();
            this.fileGrid = new System.Windows.Forms.DataGridView();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.outputTypeLabel = new System.Windows.Forms.Label();
            this.outputTypeCombo = new System.Windows.Forms.ComboBox();
            this.radioOption = new System.Windows.Forms.RadioButton();
            this.fileNameFormatCombo = new System.Windows.Forms.ComboBox();
            this.destinationTextBox = new System.Windows.Forms.TextBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.countLabel = new System.Windows.Forms.Label();
            this.timeLabel = new System.Windows.Forms.Label();
            this.mainProgressBar = new System.Windows.Forms.ProgressBar();
            this.progressLabel = new System.Windows.Forms.Label();
            this.archiveProgressBar = new System.Windows.Forms.ProgressBar();
            this.registerButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.sourceFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pstSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).BeginInit();
            this.optionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // iconBox
            // 
            this.iconBox.Location = new System.Drawing.Point(12, 8);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(48, 48);
            // 
            // titleLabel
            // 
            this.titleLabel.BackColor = System.Drawing.Color.White;
            this.titleLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(70, 8);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(550, 24);
            this.titleLabel.Text = "Convert MBOX files";
            // 
            // infoLabel
            // 
            this.infoLabel.BackColor = System.Drawing.Color.White;
            this.infoLabel.Location = new System.Drawing.Point(70, 36);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(550, 20);
            // 
            // bannerBox
            // 
            this.bannerBox.BackColor = System.Drawing.Color.White;
            this.bannerBox.Location = new System.Drawing.Point(0, 0);
            this.bannerBox.Name = "bannerBox";
            this.bannerBox.Size = new System.Drawing.Size(640, 64);
            // 
            // sourceLabel
            // 
            this.sourceLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sourceLabel.Location = new System.Drawing.Point(12, 76);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(518, 23);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(540, 75);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(88, 25);
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // fileGrid
            // 
            this.fileGrid.AllowUserToAddRows = false;
            this.fileGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.fileGrid.Columns.Add("fileColumn", "File");
            this.fileGrid.Location = new System.Drawing.Point(12, 108);
            this.fileGrid.Name = "fileGrid";
            this.fileGrid.ReadOnly = true;
            this.fileGrid.RowHeadersVisible = false;
            this.fileGrid.Size = new System.Drawing.Size(616, 216);
            // 
            // optionsGroup
            // 
            this.optionsGroup.Controls.Add(this.outputTypeLabel);
            this.optionsGroup.Controls.Add(this.outputTypeCombo);
            this.optionsGroup.Controls.Add(this.radioOption);
            this.optionsGroup.Controls.Add(this.fileNameFormatCombo);
            this.optionsGroup.Controls.Add(this.destinationTextBox);
            this.optionsGroup.Location = new System.Drawing.Point(12, 108);
            this.optionsGroup.Name = "optionsGroup";
            this.optionsGroup.Size = new System.Drawing.Size(616, 216);
            this.optionsGroup.Text = "Options";
            this.optionsGroup.Visible = false;
            // 
            // outputTypeLabel
            // 
            this.outputTypeLabel.Location = new System.Drawing.Point(12, 30);
            this.outputTypeLabel.Name = "outputTypeLabel";
            this.outputTypeLabel.Size = new System.Drawing.Size(110, 20);
            this.outputTypeLabel.Text = "Save as:";
            // 
            // outputTypeCombo
            // 
            this.outputTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputTypeCombo.Items.AddRange(new object[] {
            "PST", "MSG", "EML", "EMLX", "HTML", "MBOX", "PDF", "MHTML", "Image (TIFF)", "DOC", "RTF", "EML in tar.gz"});
            this.outputTypeCombo.Location = new System.Drawing.Point(130, 27);
            this.outputTypeCombo.Name = "outputTypeCombo";
            this.outputTypeCombo.Size = new System.Drawing.Size(200, 21);
            this.outputTypeCombo.SelectedIndexChanged += new System.EventHandler(this.outputTypeCombo_SelectedIndexChanged);
            // 
            // radioOption
            // 
            this.radioOption.Checked = true;
            this.radioOption.Location = new System.Drawing.Point(12, 66);
            this.radioOption.Name = "radioOption";
            this.radioOption.Size = new System.Drawing.Size(116, 20);
            this.radioOption.Text = "Name files by:";
            // 
            // fileNameFormatCombo
            // 
            this.fileNameFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileNameFormatCombo.Items.AddRange(new object[] {
            "Mailbox file name",
            "Subject_Day_Month_Year",
            "From_Subject_Year_Month_Day",
            "From_Subject_Day_Month_Year",
            "Day_Month_Year_From_Subject",
            "Year_Month_Day Hour_Minute_Second_From_Subject",
            "Year_Month_Day_HourMinute",
            "From_Year_Month_Day_HourMinute",
            "Month_Day_Year_Subject_From",
            "Year_Month_Day_From_Subject",
            "Message number"});
            this.fileNameFormatCombo.Location = new System.Drawing.Point(130, 65);
            this.fileNameFormatCombo.Name = "fileNameFormatCombo";
            this.fileNameFormatCombo.Size = new System.Drawing.Size(330, 21);
            this.fileNameFormatCombo.SelectedIndexChanged += new System.EventHandler(this.fileNameFormatCombo_SelectedIndexChanged);
            // 
            // destinationTextBox
            // 
            this.destinationTextBox.Location = new System.Drawing.Point(12, 110);
            this.destinationTextBox.Name = "destinationTextBox";
            this.destinationTextBox.Size = new System.Drawing.Size(590, 20);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 337);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(56, 20);
            this.statusLabel.Text = "Status:";
            // 
            // statusTextBox
            // 
            this.statusTextBox.Location = new System.Drawing.Point(70, 334);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(558, 20);
            // 
            // countLabel
            // 
            this.countLabel.Location = new System.Drawing.Point(12, 364);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(200, 20);
            // 
            // timeLabel
            // 
            this.timeLabel.Location = new System.Drawing.Point(428, 364);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new System.Drawing.Size(200, 20);
            this.timeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // mainProgressBar
            // 
            this.mainProgressBar.Location = new System.Drawing.Point(12, 386);
            this.mainProgressBar.Name = "mainProgressBar";
            this.mainProgressBar.Size = new System.Drawing.Size(616, 20);
            // 
            // progressLabel
            // 
            this.progressLabel.Location = new System.Drawing.Point(12, 414);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(616, 18);
            // 
            // archiveProgressBar
            // 
            this.archiveProgressBar.Location = new System.Drawing.Point(12, 434);
            this.archiveProgressBar.Maximum = 2;
            this.archiveProgressBar.Name = "archiveProgressBar";
            this.archiveProgressBar.Size = new System.Drawing.Size(616, 12);
            // 
            // logoBox
            // 
            this.logoBox.Location = new System.Drawing.Point(12, 458);
            this.logoBox.Name = "logoBox";
            this.logoBox.Size = new System.Drawing.Size(40, 40);
            // 
            // registerButton
            // 
            this.registerButton.Location = new System.Drawing.Point(240, 466);
            this.registerButton.Name = "registerButton";
            this.registerButton.Size = new System.Drawing.Size(88, 27);
            this.registerButton.Text = "Register";
            // 
            // convertButton
            // 
            this.convertButton.Location = new System.Drawing.Point(440, 466);
            this.convertButton.Name = "convertButton";
            this.convertButton.Size = new System.Drawing.Size(88, 27);
            this.convertButton.Click += new System.EventHandler(this.convertButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(540, 466);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 27);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // pstSaveDialog
            // 
            this.pstSaveDialog.DefaultExt = "pst";
            this.pstSaveDialog.Filter = "PST files (*.pst)|*.pst";
            // 
            // frmMainControl
            // 
            this.ClientSize = new System.Drawing.Size(640, 508);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.bannerBox);
            this.Controls.Add(this.sourceLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileGrid);
            this.Controls.Add(this.optionsGroup);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.statusTextBox);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.mainProgressBar);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.archiveProgressBar);
            this.Controls.Add(this.logoBox);
            this.Controls.Add(this.registerButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMainControl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.HandleFormShown);
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).EndInit();
            this.optionsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
