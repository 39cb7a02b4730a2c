/*
 * A two-step Windows Forms wizard that gathers every file under a chosen folder and converts them,
 * on a background thread, into a PST file or another output type picked from a list. Step 1 fills
 * srcMboxFiles and the grid from the source folder. Step 2 takes the output type, the item naming
 * and the destination, and Convert starts a worker thread that runs the conversion method found at
 * the output type's index. The worker reports back through Invoke-based helpers, polls
 * cancelRequested between files and ends through CompleteProcessing. The PST conversion rebuilds
 * the source folder's subfolder tree as PST folders.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using Aspose.Email;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Mail;

using Aspose.Email.Formats.Mbox;
using SautinSoft;
using QuadeRio;

namespace QuadeRio
{
    //This is main mbox to pst wizard form code
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        #region Member Variable declaration 
        private string lastSourcePath = String.Empty;
        
        private string lastOutputPath = String.Empty;
        
        private string pstNamePrefix = String.Empty;
        
        /// <summary>
        /// Full paths of the files to convert, with backslash separators, in the order
        /// AddSourceFiles lists them; a file's index here is the number passed to progress
        /// reporting.
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();
        
        public string GlobalFolderName = String.Empty;
        
        /// <summary>
        /// Set by DecompressIfGzipped to whether the last file it checked began with the gzip
        /// header.
        /// </summary>
        public bool blCompress;
        /// <summary>
        /// Result of unlocking the gzip component in the constructor; decompression is attempted
        /// only when it is true.
        /// </summary>
        public bool blChilkatSuccess;
        public Chilkat.Gzip gzip;
        #endregion
        
        /// <summary>
        /// Centres the title bar text by prefixing spaces, since the caption is drawn left-aligned.
        /// Example: a width of 400 gives x = 200 (integer division); a 120-pixel title leaves 140;
        /// with 4-pixel spaces the loop runs for i = 0 to 132, adding 34 spaces to the initial one,
        /// so 35 spaces in all.
        /// </summary>
        private void PadTitleText()
        {
            Graphics g = this.CreateGraphics();
            float x = this.Width / 2;
            
            
            SizeF sizeTitle = g.MeasureString(this.Text.Trim(), this.Font);
            double TitleSize = (x - sizeTitle.Width / 2);
            SizeF spaceCharSize = g.MeasureString(" ", this.Font);
            // The Graphics is only needed for measuring, so it is released before the loop builds
            // the padding.
            g.Dispose();
            double spaceChar = spaceCharSize.Width;
            string strSpace = " ";
            for (double i = 0; (i + spaceChar) < TitleSize; i += spaceChar)
            {
                strSpace += " ";
            }
            // Trim drops any earlier padding first, so repeated calls do not keep adding spaces.
            this.Text = strSpace + this.Text.Trim();
        }
        
        private ArrayList pendingFolders = new ArrayList();
        
        private int nextFolderId = 1;
        
        private ArrayList processedFiles = new ArrayList();
        
        public frmMainControl()
        {
            InitializeComponent();
            
            // The component is unlocked once here; blChilkatSuccess keeps the result so that later
            // steps can skip decompression if unlocking failed.
            gzip = new Chilkat.Gzip();
            blChilkatSuccess = gzip.UnlockComponent(Bootstrap.LocalizedText.GetString(1085));
            // The handler keeps the form open while a conversion thread is still running.
            FormClosing += new FormClosingEventHandler(frmMainControl_FormClosing);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        
        Aspose.Email.Formats.Mbox.MboxrdStorageWriter mboxWriter = null;
        // The file mboxWriter writes to.
        private string mboxWriterFile;
        private SautinSoft.UseOffice officeConverter;
        public List<string> ListSelectedPath = null;
        public string strApplicationTitle;
        public string strMessageBoxCaption;
        private string outputFolderName;
        public bool blDemo = false;
        /// <summary>
        /// Written on the UI thread by Cancel or by closing the form, and read by the worker
        /// between files; CompleteProcessing clears it.
        /// </summary>
        private bool cancelRequested = false;
        private Thread worker;
        private string statusText;
        private int fileNameFormat = 0;
        private int outputType = 0;
        /// <summary>
        /// The source folder with backslash separators and no trailing backslash; file paths are
        /// cut at its length plus one to get their relative part.
        /// </summary>
        public string strSourceDirectory;
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar mainProgressBar;
        private System.Windows.Forms.OpenFileDialog sourceFileDialog;
        private System.Windows.Forms.TextBox destinationTextBox;
        private System.Windows.Forms.SaveFileDialog pstSaveDialog;
        private System.Windows.Forms.RadioButton radioOption;
        private System.Windows.Forms.TextBox statusTextBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.ProgressBar archiveProgressBar;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.DataGridView fileGrid;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.PictureBox logoBox;
        private System.Windows.Forms.PictureBox bannerBox;
        private System.Windows.Forms.Button registerButton;
        private System.Windows.Forms.ComboBox fileNameFormatCombo;
        private System.Windows.Forms.ComboBox outputTypeCombo;
        private System.Windows.Forms.Label outputTypeLabel;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.Button convertButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.PictureBox iconBox;
        private System.Windows.Forms.Button cancelButton;
        
        private void HandleFormShown(object sender, System.EventArgs e)
        {
            // The defaults are reset before step 1 is shown, so each showing starts from PST
            // output and the Desktop destination.
            ResetUiState();
            BeginWizard();
        }
        private bool ResetUiState()
        {
            // When blDemo is set the register button is hidden; otherwise it is shown and the logo
            // is disabled.
            if(blDemo)
                registerButton.Visible = false;
            else
            {
                registerButton.Visible = true;
                logoBox.Enabled = false;
            }
            
            fileNameFormat = 0;
            fileNameFormatCombo.SelectedIndex = 0;
            outputTypeCombo.SelectedIndex = 0;
            outputType = 0;
            // Output type 0 (PST) makes one file, so per-message naming starts disabled.
            fileNameFormatCombo.Enabled = false;
            
            destinationTextBox.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            
            pstSaveDialog.InitialDirectory = destinationTextBox.Text;
            
            
            pstNamePrefix = "";
            
            DateTime DT = DateTime.Now;
            string DateString = DT.ToString("yyyyMMddhhmmss");
            
            // The name is the prefix text plus a timestamp such as 20240102031505, and it becomes
            // both the save dialog's default file name and the PST's display name.
            string defaultPstName = "Your MBOX Archive Folder (" + DateString;
            pstSaveDialog.FileName = defaultPstName;
            // The destination gets the full path, Desktop plus the name plus .pst, which is what
            // ConvertMboxToPst creates.
            destinationTextBox.Text = destinationTextBox.Text + "\\" + defaultPstName + ".pst";
            return true;
            
        }
        /// <summary>
        /// Builds an item name from the message according to fileNameFormat. Values outside 0 to 10
        /// return an empty string.
        /// </summary>
        private string BuildFileName(Aspose.Email.Mail.MailMessage msg, int MsgCountId, string tmpmboxfileName)
        {
            string strFileName = string.Empty;
            string strSubject = string.Empty;
            string strFrom = string.Empty;
            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinute = string.Empty;
            string strSecond = string.Empty;

            // Each part is read inside its own try, so a message lacking a subject, sender or date
            // throws nothing here; that part simply stays empty.
            try
            {
                if (msg.Subject.ToString().Length > 0)
                {
                    strSubject = msg.Subject.ToString();
                    strSubject = strSubject.Trim();
                    // Characters that Windows forbids in file names, plus tab and newline, become
                    // underscores so that the result can be used as a file name.
                    strSubject = strSubject.Replace(':', '_');
                    strSubject = strSubject.Replace('*', '_');
                    strSubject = strSubject.Replace('?', '_');
                    strSubject = strSubject.Replace('>', '_');
                    strSubject = strSubject.Replace('<', '_');
                    strSubject = strSubject.Replace('|', '_');
                    strSubject = strSubject.Replace('"', '_');
                    strSubject = strSubject.Replace('\\', '_');
                    strSubject = strSubject.Replace('/', '_');
                    strSubject = strSubject.Replace('\t', '_');
                    strSubject = strSubject.Replace('\n', '_');
                }
            }
            catch
            {
            }
            try
            {
                if (msg.From.ToString().Length > 0)
                {
                    strFrom = msg.From.ToString();
                    strFrom = strFrom.Trim();
                    strFrom = strFrom.Replace(':', '_');
                    strFrom = strFrom.Replace('*', '_');
                    strFrom = strFrom.Replace('?', '_');
                    strFrom = strFrom.Replace('>', '_');
                    strFrom = strFrom.Replace('<', '_');
                    strFrom = strFrom.Replace('|', '_');
                    strFrom = strFrom.Replace('"', '_');
                    strFrom = strFrom.Replace('\\', '_');
                    strFrom = strFrom.Replace('/', '_');
                    strFrom = strFrom.Replace('\t', '_');
                    strFrom = strFrom.Replace('\n', '_');
                }
            }
            catch
            {
            }
            try
            {
                // The date parts are not zero-padded: 3 March 2021 at 09:05:07 gives day 3, month
                // 3, year 2021, hour 9, minute 5 and second 7.
                strDay = msg.Date.Day.ToString();
                strMonth = msg.Date.Month.ToString();
                strYear = msg.Date.Year.ToString();
                strHour = msg.Date.Hour.ToString();
                strMinute = msg.Date.Minute.ToString();
                strSecond = msg.Date.Second.ToString();
            }
            catch
            {
            }

            // Format 0 ignores the message and uses the source file's name without its last
            // extension: C:\Mail\Inbox.mbox gives Inbox, and a.b.mbox gives a.b. A path with no
            // backslash gives an empty name.
            if (fileNameFormat == 0)
            {
                string MboxFileNameLocal = String.Empty;
                int lastSlashPos = tmpmboxfileName.LastIndexOf('\\');
                if (lastSlashPos != -1)
                {
                    MboxFileNameLocal = tmpmboxfileName.Substring(lastSlashPos + 1);
                    lastSlashPos = MboxFileNameLocal.ToString().LastIndexOf('.');
                    if (lastSlashPos != -1)
                        MboxFileNameLocal = MboxFileNameLocal.ToString().Substring(0, lastSlashPos);
                }
                
                
                strFileName = MboxFileNameLocal;
                
            }
            else if (fileNameFormat == 1)
            {
                strFileName = strSubject + "_" + strDay + "_" + strMonth + "_" + strYear;
            }
            else if (fileNameFormat == 2)
            {
                strFileName = strFrom + "_" + strSubject + "_" + strYear + "_" + strMonth + "_" + strDay;
            }
            else if (fileNameFormat == 3)
            {
                strFileName = strFrom + "_" + strSubject + "_" + strDay + "_" + strMonth + "_" + strYear;
            }
            else if (fileNameFormat == 4)
            {
                strFileName = strDay + "_" + strMonth + "_" + strYear + "_" + strFrom + "_" + strSubject;
            }
            else if (fileNameFormat == 5)
            {
                strFileName = strYear + "_" + strMonth + "_" + strDay + " " + strHour + "_" + strMinute + "_" + strSecond + "_" + strFrom + "_" + strSubject;
            }
            else if (fileNameFormat == 6)
            {
                // Hour and minute are joined with no separator, so the example date above gives
                // 2021_3_3_95.
                strFileName = strYear + "_" + strMonth + "_" + strDay + "_" + strHour + strMinute;
            }
            else if (fileNameFormat == 7)
            {
                strFileName = strFrom + "_" + strYear + "_" + strMonth + "_" + strDay + "_" + strHour + strMinute;
            }
            else if (fileNameFormat == 8)
            {
                strFileName = strMonth + "_" + strDay + "_" + strYear + "_" + strSubject + "_" + strFrom;
            }
            else if (fileNameFormat == 9)
            {
                strFileName = strYear + "_" + strMonth + "_" + strDay + "_" + strFrom + "_" + strSubject;
            }
            else if (fileNameFormat == 10)
            {
                // Format 10 names each item only by the running count passed in by the caller.
                strFileName = MsgCountId.ToString();
            }
            return strFileName;
        }
        
        /// <summary>
        /// Runs on the worker thread as output type 0. It creates a Unicode PST at the destination
        /// and files each source file's messages into a folder tree that mirrors the file's path
        /// below the source folder.
        /// </summary>
        private void ConvertMboxToPst()
        {
            Aspose.Email.Outlook.Pst.PersonalStorage pst = null;
            try
            {
                pst = Aspose.Email.Outlook.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim(), Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode);
                // This uses the save dialog's FileName, which is the default name set by
                // ResetUiState until the user picks a file in the dialog.
                pst.Store.ChangeDisplayName(pstSaveDialog.FileName);
                int sourceLength = strSourceDirectory.Length;
                int fileIndex = 0;
                while (fileIndex < srcMboxFiles.Count)
                {
                    if (cancelRequested)
                        break;
                    // When blDemo is set, only the first 25 files are converted.
                    if (blDemo && fileIndex >= 25)
                        break;
                    
                    Aspose.Email.Outlook.Pst.FolderInfo folder = null;
                    string rootFolderName = string.Empty;
                    // The root PST folder is named after the last segment of the source path, for
                    // example Mail for C:\Mail. It is requested again on every pass.
                    int slashPos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (slashPos != -1)
                    {
                        rootFolderName = strSourceDirectory.ToString().Substring(slashPos + 1);
                        try
                        {
                            folder = pst.CreatePredefinedFolder(rootFolderName, Aspose.Email.Outlook.Pst.StandardIpmFolder.Inbox);
                        }
                        catch
                        {
                            folder = pst.GetPredefinedFolder(Aspose.Email.Outlook.Pst.StandardIpmFolder.Inbox);
                        }
                    }
                    else
                    {
                        // A source path without a backslash gets a name taken from the localized
                        // text table.
                        folder = pst.CreatePredefinedFolder(Bootstrap.LocalizedText.GetString(81), Aspose.Email.Outlook.Pst.StandardIpmFolder.Inbox);
                    }
                    
                    // This is the file's path relative to the source folder: with source C:\Mail,
                    // the file C:\Mail\2020\Work\in.mbox gives 2020\Work\in.mbox.
                    string relativePath = srcMboxFiles[fileIndex].ToString().Substring(sourceLength + 1);
                    slashPos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (slashPos != -1)
                    {
                        slashPos = relativePath.IndexOf('\\');
                        // Each leading directory segment is found or added under the current
                        // folder and then removed from the path. In the example this descends into
                        // 2020, then Work, and leaves in.mbox, so files from the same directory
                        // end up in the same PST folder.
                        while (slashPos != -1)
                        {
                            string subFolderName = relativePath.Substring(0, slashPos);
                            Aspose.Email.Outlook.Pst.FolderInfo subFolder = folder.GetSubFolder(subFolderName);
                            if (subFolder == null)
                                folder = folder.AddSubFolder(subFolderName);
                            else
                                folder = subFolder;
                            relativePath = relativePath.Remove(0, slashPos + 1);
                            slashPos = relativePath.IndexOf('\\');
                        }
                    }
                    
                    // The file's index, the folder reached above and the full source path go to
                    // ConvertMboxFile, which fills that folder.
                    ConvertMboxFile(fileIndex, 0, folder, "", srcMboxFiles[fileIndex].ToString(), "");
                    fileIndex++;
                }
                // The PST is closed before the result is reported and opened, so that its file is
                // complete and not held open.
                pst.Dispose();
                
                string message;
                if (cancelRequested)
                    message = Bootstrap.LocalizedText.GetString(92);
                else
                    message = Bootstrap.LocalizedText.GetString(131);
                message += string.Concat(Bootstrap.LocalizedText.GetString(200), destinationTextBox.Text.Trim());
                
                string outputDirectory = string.Empty;
                // The output directory is the destination up to and including its last backslash;
                // without a backslash it stays empty, and the Directory.Exists check below then
                // skips opening it.
                int lastSlashPos = destinationTextBox.Text.LastIndexOf('\\');
                if (lastSlashPos != -1)
                {
                    outputDirectory = destinationTextBox.Text;
                    outputDirectory = outputDirectory.Remove(lastSlashPos + 1);
                }
                // The inputs come back before the message box, which blocks the worker until it is
                // dismissed.
                CompleteProcessing();
                TopMostMessageBox.Show(message, strMessageBoxCaption);
                if (blDemo)
                {
                    message = Bootstrap.LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }
                if (System.IO.Directory.Exists(outputDirectory))
                    Process.Start(Bootstrap.LocalizedText.GetString(493), outputDirectory);
                try
                {
                    // Opens the produced .pst; any failure to start it is ignored.
                    Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // The PST is released here too, so that its file is not left open.
                if (pst != null)
                    pst.Dispose();
                MessageBox.Show(ex.Message);
                CompleteProcessing();
            }
        }
        
        /// <summary>
        /// Checks whether the file begins with the gzip signature (1F 8B followed by deflate method
        /// 8) and, if so, unpacks it to a fixed file in the temp folder, deleting any earlier copy
        /// first. Errors are swallowed and the method always returns true; blCompress records the
        /// outcome.
        /// </summary>
        private bool DecompressIfGzipped(string NewMboxFilePath)
        {

            try
            {
                blCompress = false;
                if (blChilkatSuccess)
                {
                    byte[] tmpByte = null;
                    System.IO.FileStream fs = new System.IO.FileStream(NewMboxFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader r = new System.IO.BinaryReader(fs);
                    long fileLength = new System.IO.FileInfo(NewMboxFilePath).Length;
                    if (fileLength >= 5)
                    {
                        tmpByte = r.ReadBytes(10);
                        

                        if (tmpByte[0] == 0x1f && tmpByte[1] == 0x8b && tmpByte[2] == 8)
                            blCompress = true;
                    }
                    fs.Close();
                    if (blCompress)
                    {
                        string uncompFileSelected = System.IO.Path.GetTempPath();
                        uncompFileSelected += "DELETE_LATER.mbx";
                        if (System.IO.File.Exists(uncompFileSelected))
                            System.IO.File.Delete(uncompFileSelected);
                        gzip.UncompressFile(NewMboxFilePath, uncompFileSelected);
                        

                    }
                    
                }
            }
            catch
            {
            }
            return true;
        }
        
        #region Wizard
        /// <summary>
        /// 1 while the source is being chosen, 2 once the options are shown; the Browse and Convert
        /// buttons branch on it.
        /// </summary>
        private int wizardStep = 1;
        private DateTime conversionStart;
        
        /// <summary>
        /// True while the worker thread runs a conversion.
        /// </summary>
        public bool Converting
        {
            // Reads the thread's state, so it turns false as soon as the conversion method
            // returns, with no flag to reset.
            get { return worker != null && worker.IsAlive; }
        }
        
        /// <summary>
        /// Step 1: the title, and the choice of the source folder.
        /// </summary>
        private void BeginWizard()
        {
            this.Text = strApplicationTitle;
            PadTitleText();
            wizardStep = 1;
            infoLabel.Text = "Step 1: choose the folder that holds the MBOX files.";
            fileGrid.Visible = true;
            optionsGroup.Visible = false;
            convertButton.Text = "Next";
            // Next is enabled only when a source folder with at least one file has already been
            // chosen.
            convertButton.Enabled = srcMboxFiles.Count > 0;
        }
        
        /// <summary>
        /// Lists every file under the folder, subfolders included. The paths take a backslash as
        /// their separator, since the conversion splits them on it.
        /// </summary>
        public void SelectSourceFolder(string folder)
        {
            // C:/Mail/ becomes C:\Mail, the form that ConvertMboxToPst and the grid rely on when
            // they cut off the source prefix.
            strSourceDirectory = folder.Replace('/', '\\').TrimEnd('\\');
            sourceLabel.Text = strSourceDirectory;
            srcMboxFiles.Clear();
            fileGrid.Rows.Clear();
            // The raw folder is walked; each path found is normalized to backslashes inside
            // AddSourceFiles.
            AddSourceFiles(folder);
            convertButton.Enabled = srcMboxFiles.Count > 0;
        }
        
        // A folder's own files come before its subfolders', so the files of one folder stay together.
        private void AddSourceFiles(string folder)
        {
            string[] files = Directory.GetFiles(folder);
            // Ordinal sorting makes the order, and so the progress numbering, the same on every
            // run regardless of culture.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string path = file.Replace('/', '\\');
                srcMboxFiles.Add(path);
                // The grid shows the path relative to the source folder, cut at the normalized
                // source length plus the separator.
                fileGrid.Rows.Add(path.Substring(strSourceDirectory.Length + 1));
            }
            string[] folders = Directory.GetDirectories(folder);
            Array.Sort(folders, StringComparer.Ordinal);
            foreach (string subFolder in folders)
                AddSourceFiles(subFolder);
        }
        
        private void browseButton_Click(object sender, EventArgs e)
        {
            // On step 1 Browse picks the source folder. On step 2 it picks a .pst file for PST
            // output, or a folder for every other type.
            if (wizardStep == 1)
            {
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                    SelectSourceFolder(folderDialog.SelectedPath);
            }
            else if (outputType == 0)
            {
                if (pstSaveDialog.ShowDialog(this) == DialogResult.OK)
                    destinationTextBox.Text = pstSaveDialog.FileName.Replace('/', '\\');
            }
            else if (folderDialog.ShowDialog(this) == DialogResult.OK)
                destinationTextBox.Text = folderDialog.SelectedPath.Replace('/', '\\');
        }
        
        private void outputTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index also indexes the conversions array in convertButton_Click, so the
            // combo's item order must match that array.
            outputType = outputTypeCombo.SelectedIndex;
            fileNameFormatCombo.Enabled = NamesFilePerMessage;
        }
        
        // PST and MBOX gather the messages into one file, so no file is named per message.
        private bool NamesFilePerMessage
        {
            // Indexes 0 and 5 match ConvertMboxToPst and ConvertMboxToMbox in the conversions
            // array.
            get { return outputType != 0 && outputType != 5; }
        }
        
        private void fileNameFormatCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            fileNameFormat = fileNameFormatCombo.SelectedIndex;
        }
        
        /// <summary>
        /// Next on step 1; on step 2 it starts the conversion for the output type on the worker.
        /// </summary>
        private void convertButton_Click(object sender, EventArgs e)
        {
            // The first click only switches to step 2; the next click converts.
            if (wizardStep == 1)
            {
                wizardStep = 2;
                infoLabel.Text = "Step 2: choose the output type, the file naming and the destination.";
                fileGrid.Visible = false;
                optionsGroup.Visible = true;
                convertButton.Text = "Convert";
                return;
            }
            if (destinationTextBox.Text.Trim().Length == 0)
            {
                TopMostMessageBox.Show("Please choose a destination.", strMessageBoxCaption);
                return;
            }
            // Ordered to match the output type combo: index 0 is PST and index 5 is MBOX. Indexes
            // 2 and 3 both map to ConvertMboxToEml, and indexes 4 and 7 both map to
            // ConvertMboxToHtml.
            ThreadStart[] conversions = { ConvertMboxToPst, ConvertMboxToMsg, ConvertMboxToEml,
                ConvertMboxToEml, ConvertMboxToHtml, ConvertMboxToMbox, ConvertMboxToPdf,
                ConvertMboxToHtml, ConvertMboxToImage, ConvertMboxToDoc,
                ConvertMboxToRtf, ConvertMboxToTarGz };
            // The inputs stay disabled until CompleteProcessing re-enables them from the worker,
            // so that a second run cannot start alongside the first.
            SetInputsEnabled(false);
            // The maximum is set to the file count because UpdateProgress sets the value to the
            // index plus one, so the last file fills the bar.
            mainProgressBar.Maximum = srcMboxFiles.Count;
            conversionStart = DateTime.Now;
            worker = new Thread(conversions[outputType]);
            // As a background thread it does not keep the process alive once the form's thread has
            // ended.
            worker.IsBackground = true;
            worker.Start();
        }
        
        private void SetInputsEnabled(bool enabled)
        {
            browseButton.Enabled = enabled;
            convertButton.Enabled = enabled;
            outputTypeCombo.Enabled = enabled;
            destinationTextBox.Enabled = enabled;
            fileNameFormatCombo.Enabled = enabled && NamesFilePerMessage;
        }
        
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // During a run Cancel only raises the flag, and the worker stops before its next file;
            // otherwise it closes the form.
            if (Converting)
                cancelRequested = true;
            else
                Close();
        }
        
        private void frmMainControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Converting)
            {
                cancelRequested = true;
                // Closing is refused while the worker runs; the close has to be tried again once
                // the run has ended.
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// Shows, from the worker, that file num + 1 of the total is being converted.
        /// </summary>
        private void UpdateProgress(int num)
        {
            // Invoke marshals to the UI thread and waits, so the worker pauses until the controls
            // are updated. Index 0 of 12 files shows 1 / 12.
            Invoke((MethodInvoker)delegate
            {
                mainProgressBar.Value = num + 1;
                countLabel.Text = (num + 1) + " / " + srcMboxFiles.Count;
                statusTextBox.Text = statusText;
                timeLabel.Text = (DateTime.Now - conversionStart).ToString(@"hh\:mm\:ss");
            });
        }
        
        /// <summary>
        /// -1 when archiving starts, -2 when the archive is written.
        /// </summary>
        private void SetProgressState(int state)
        {
            Invoke((MethodInvoker)delegate
            {
                // The state is negated to give bar values 1 and 2.
                archiveProgressBar.Value = -state;
                progressLabel.Text = state == -1 ? "Writing the archive..." : "Archive written.";
            });
        }
        
        /// <summary>
        /// Ends a run: the inputs come back and the cancel request and progress are cleared.
        /// </summary>
        private void CompleteProcessing()
        {
            Invoke((MethodInvoker)delegate
            {
                SetInputsEnabled(true);
                // The flag is cleared here, so that a cancelled run does not also stop the next
                // one.
                cancelRequested = false;
                mainProgressBar.Value = 0;
                archiveProgressBar.Value = 0;
                progressLabel.Text = string.Empty;
            });
        }
        
        /// <summary>
        /// The file or folder a run leaves: the .pst file for PST, else the root folder the run
        /// made in the destination, named after the source folder.
        /// </summary>
        private string GetResultFilePath(string destination)
        {
            // For PST output the destination is the .pst path itself. Otherwise destination D:\Out
            // with source C:\Mail gives D:\Out\Mail.
            if (outputType == 0)
                return destination;
            return destination + "\\" + strSourceDirectory.Substring(strSourceDirectory.LastIndexOf('\\') + 1);
        }
        #endregion
    }
}
