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
        
        public ArrayList srcMboxFiles = new ArrayList();
        
        public string GlobalFolderName = String.Empty;
        
        public bool blCompress;
        public bool blChilkatSuccess;
        public Chilkat.Gzip gzip;
        #endregion
        
        private void PadTitleText()
        {
            // Pads the caption with leading spaces so the title appears roughly centred in the
            // title bar. The text is trimmed first, so calling this again replaces the old padding
            // instead of adding to it.
            Graphics g = this.CreateGraphics();
            float x = this.Width / 2;
            
            
            SizeF sizeTitle = g.MeasureString(this.Text.Trim(), this.Font);
            double TitleSize = (x - sizeTitle.Width / 2);
            SizeF spaceCharSize = g.MeasureString(" ", this.Font);
            double spaceChar = spaceCharSize.Width;
            string strSpace = " ";
            // The number of spaces is chosen so their total width is about half the form width
            // minus half the title width. For example, a 600 px form, a 200 px title and 4 px
            // spaces give a 200 px target, which is the starting space plus 49 more, 50 in all.
            for (double i = 0; (i + spaceChar) < TitleSize; i += spaceChar)
            {
                strSpace += " ";
            }
            this.Text = strSpace + this.Text.Trim();
        }
        
        private ArrayList pendingFolders = new ArrayList();
        
        private int nextFolderId = 1;
        
        private ArrayList processedFiles = new ArrayList();
        
        public frmMainControl()
        {
            InitializeComponent();
            
            FormClosing += new FormClosingEventHandler(frmMainControl_FormClosing);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        
        Aspose.Email.Formats.Mbox.MboxrdStorageWriter mboxWriter = null;
        private SautinSoft.UseOffice officeConverter;
        public List<string> ListSelectedPath = null;
        public string strApplicationTitle;
        public string strMessageBoxCaption;
        private string outputFolderName;
        public bool blDemo = false;
        private bool cancelRequested = false;
        private Thread worker;
        private string statusText;
        private int exportFormat = 0;
        private int progressCount = 0;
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
        private System.Windows.Forms.ProgressBar secondProgressBar;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.DataGridView fileGrid;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.PictureBox logoBox;
        private System.Windows.Forms.PictureBox bannerBox;
        private System.Windows.Forms.Button registerButton;
        private System.Windows.Forms.ComboBox formatCombo;
        private System.Windows.Forms.ComboBox folderCombo;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.Button convertButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.PictureBox iconBox;
        private System.Windows.Forms.Button cancelButton;
        
        private void HandleFormShown(object sender, System.EventArgs e)
        {
            // Reset the controls and defaults before the wizard starts, so every showing begins
            // from the same state.
            bool success = ResetUiState();
            BeginWizard();
        }
        private bool ResetUiState()
        {
            if(blDemo)
                registerButton.Visible = false;
            else
            {
                registerButton.Visible = true;
                logoBox.Enabled = false;
            }
            
            exportFormat = 0;
            formatCombo.SelectedIndex = 0;
            folderCombo.SelectedIndex = 0;
            progressCount = 0;
            formatCombo.Enabled = false;
            
            destinationTextBox.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            
            pstSaveDialog.InitialDirectory = destinationTextBox.Text;
            
            
            pstNamePrefix = "";
            
            DateTime DT = DateTime.Now;
            // The timestamp makes the default PST name differ between runs. "hh" is the 12-hour
            // clock hour.
            string DateString = DT.ToString("yyyyMMddhhmmss");
            
            string yearString = "Your MBOX Archive Folder (" + DateString;
            pstSaveDialog.FileName = yearString;
            destinationTextBox.Text = destinationTextBox.Text + "\\" + yearString + ".pst";
            return true;
            
        }
        /// <summary>
        /// Builds an item name from the message according to exportFormat. Values outside 0 to 10
        /// return an empty string.
        /// </summary>
        private string BuildFileName(Aspose.Email.Mail.MailMessage msg, int MsgCountId, string tmpmboxfileName)
        {
            string UniquePSTName = string.Empty;
            string strSubject = string.Empty;
            string strFrom = string.Empty;
            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinute = string.Empty;
            string strSecond = string.Empty;

            // Each field is read in its own try block, so a missing or failing Subject, From or
            // Date leaves only that part empty instead of losing the whole name.
            try
            {
                if (msg.Subject.ToString().Length > 0)
                {
                    strSubject = msg.Subject.ToString();
                    strSubject = strSubject.Trim();
                    // Characters that Windows does not allow in file names, plus tab and newline,
                    // become underscores.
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
            // Date parts are not zero-padded, so month 3 gives "3" and not "03".
            try
            {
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

            if (exportFormat == 0)
            {
                string MboxFileNameLocal = String.Empty;
                // Format 0 uses the mbox file name without its directory and extension, so
                // "C:\Mail\inbox.mbox" gives "inbox". A path with no backslash leaves the name
                // empty.
                int lastSlashPos = tmpmboxfileName.LastIndexOf('\\');
                if (lastSlashPos != -1)
                {
                    MboxFileNameLocal = tmpmboxfileName.Substring(lastSlashPos + 1);
                    lastSlashPos = MboxFileNameLocal.ToString().LastIndexOf('.');
                    if (lastSlashPos != -1)
                        MboxFileNameLocal = MboxFileNameLocal.ToString().Substring(0, lastSlashPos);
                }
                
                
                UniquePSTName = MboxFileNameLocal;
                
            }
            else if (exportFormat == 1)
            {
                UniquePSTName = strSubject + "_" + strDay + "_" + strMonth + "_" + strYear;
            }
            else if (exportFormat == 2)
            {
                UniquePSTName = strFrom + "_" + strSubject + "_" + strYear + "_" + strMonth + "_" + strDay;
            }
            else if (exportFormat == 3)
            {
                UniquePSTName = strFrom + "_" + strSubject + "_" + strDay + "_" + strMonth + "_" + strYear;
            }
            else if (exportFormat == 4)
            {
                UniquePSTName = strDay + "_" + strMonth + "_" + strYear + "_" + strFrom + "_" + strSubject;
            }
            else if (exportFormat == 5)
            {
                UniquePSTName = strYear + "_" + strMonth + "_" + strDay + " " + strHour + "_" + strMinute + "_" + strSecond + "_" + strFrom + "_" + strSubject;
            }
            else if (exportFormat == 6)
            {
                // Hour and minute are joined with no separator, so 9:05 gives "95" and 19:05 gives
                // "195".
                UniquePSTName = strYear + "_" + strMonth + "_" + strDay + "_" + strHour + strMinute;
            }
            else if (exportFormat == 7)
            {
                UniquePSTName = strFrom + "_" + strYear + "_" + strMonth + "_" + strDay + "_" + strHour + strMinute;
            }
            else if (exportFormat == 8)
            {
                UniquePSTName = strMonth + "_" + strDay + "_" + strYear + "_" + strSubject + "_" + strFrom;
            }
            else if (exportFormat == 9)
            {
                UniquePSTName = strYear + "_" + strMonth + "_" + strDay + "_" + strFrom + "_" + strSubject;
            }
            else if (exportFormat == 10)
            {
                UniquePSTName = MsgCountId.ToString();
            }
            return UniquePSTName;
        }
        
        /// <summary>
        /// Writes every listed mbox file into one Unicode PST at the destination path, rebuilding
        /// each file's source subfolders under a root folder. Cancellation is checked only before
        /// each file.
        /// </summary>
        private void ConvertMboxToPst()
        {
            try
            {
                Aspose.Email.Outlook.Pst.PersonalStorage pst = Aspose.Email.Outlook.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim(), Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode);
                pst.Store.ChangeDisplayName(pstSaveDialog.FileName);
                int sourceLength = strSourceDirectory.Length;
                int fileIndex = 0;
                while (fileIndex < srcMboxFiles.Count)
                {
                    if (cancelRequested)
                        break;
                    // The demo handles only indices 0 to 24, which is the first 25 files.
                    if (blDemo && fileIndex >= 25)
                        break;
                    
                    Aspose.Email.Outlook.Pst.FolderInfo folder = null;
                    string rootFolderName = string.Empty;
                    // The root folder is named after the last segment of the source directory.
                    // This runs for every file. When creating it throws, the predefined Inbox
                    // folder is used as the root instead.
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
                        folder = pst.CreatePredefinedFolder(Bootstrap.LocalizedText.GetString(81), Aspose.Email.Outlook.Pst.StandardIpmFolder.Inbox);
                    }
                    
                    // Each entry must start with strSourceDirectory followed by one separator. For
                    // example, a source of "C:\Mail" and a file "C:\Mail\Work\Old\a.mbox" leave
                    // "Work\Old\a.mbox".
                    string relativePath = srcMboxFiles[fileIndex].ToString().Substring(sourceLength + 1);
                    slashPos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (slashPos != -1)
                    {
                        // Each leading directory segment becomes a PST subfolder, and an existing
                        // one is reused. This way files from the same source folder share one PST
                        // folder and the loop stops at the file name. Using the example above, it
                        // creates or reuses "Work" and then "Old".
                        slashPos = relativePath.IndexOf('\\');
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
                    
                    ReadFolderStructure(fileIndex, 0, folder, "", srcMboxFiles[fileIndex].ToString(), "");
                    fileIndex++;
                }
                // The PST is disposed before the report and before the output is opened, on both
                // the completed and the cancelled path.
                pst.Dispose();
                
                string message;
                if (cancelRequested)
                    message = Bootstrap.LocalizedText.GetString(92);
                else
                    message = Bootstrap.LocalizedText.GetString(131);
                message += string.Concat(Bootstrap.LocalizedText.GetString(200), destinationTextBox.Text.Trim());
                
                string outputDirectory = string.Empty;
                // Keep everything up to and including the last backslash, so "C:\Out\a.pst" gives
                // "C:\Out\".
                int lastSlashPos = destinationTextBox.Text.LastIndexOf('\\');
                if (lastSlashPos != -1)
                {
                    outputDirectory = destinationTextBox.Text.Substring(0);
                    outputDirectory = outputDirectory.Remove(lastSlashPos + 1);
                }
                RestoreControls();
                TopMostMessageBox.Show(message, strMessageBoxCaption);
                if (blDemo)
                {
                    message = Bootstrap.LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }
                if (System.IO.Directory.Exists(outputDirectory))
                    Process.Start(Bootstrap.LocalizedText.GetString(493), outputDirectory);
                // A failure to open the result file is ignored, so the wizard still finishes
                // normally.
                try
                {
                    Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                RestoreControls();
            }
        }
        
        /// <summary>
        /// Checks the gzip header and, when it matches, unpacks the file into a fixed temp file.
        /// Errors are swallowed and true is returned on every path.
        /// </summary>
        private bool DecompressIfGzipped(string NewMboxFilePath)
        {

            try
            {
                // Cleared first so the result from a previous file is not carried over.
                blCompress = false;
                if (blChilkatSuccess)
                {
                    byte[] tmpByte = null;
                    System.IO.FileStream fs = new System.IO.FileStream(NewMboxFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader r = new System.IO.BinaryReader(fs);
                    long fileLength = new System.IO.FileInfo(NewMboxFilePath).Length;
                    // ReadBytes may return fewer than 10 bytes, but at least 5 guarantees that
                    // indexes 0 to 2 exist.
                    if (fileLength >= 5)
                    {
                        tmpByte = r.ReadBytes(10);
                        

                        // These are the gzip magic bytes 1F 8B followed by compression method 8
                        // (deflate).
                        if (tmpByte[0] == 0x1f && tmpByte[1] == 0x8b && tmpByte[2] == 8)
                            blCompress = true;
                    }
                    fs.Close();
                    if (blCompress)
                    {
                        // Every call uses the same temp file name. Deleting any old copy first
                        // means the output holds only the current file.
                        string uncompFileSelected = System.IO.Path.GetTempPath();
                        uncompFileSelected += "DELETE_LATER.mbx";
                        if (System.IO.File.Exists(uncompFileSelected))
                            System.IO.File.Delete(uncompFileSelected);
                        bool success = gzip.UncompressFile(NewMboxFilePath, uncompFileSelected);
                        

                    }
                    
                }
            }
            catch
            {
            }
            return true;
        }
    }
}
