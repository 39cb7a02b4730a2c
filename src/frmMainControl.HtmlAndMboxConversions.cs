using System;
using System.Windows.Forms;
using System.IO;
using NReco.PdfGenerator;
using iTextSharp;
using System.Runtime.CompilerServices;
using Aspose.Email.Formats.Mbox;
namespace QuadeRio
{
    /// <summary>
    /// This form is the main control form.
    /// It keeps all the processing and user controls and gives us the most visibility into the progress.
    /// </summary>
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// This function exports the user's Mbox file(s) to one Mbox file per folder and releases
        /// the shared Mbox writer when done.
        /// </summary>
        private void ConvertMboxToMbox()
        {
            try
            {
                // Each file path is assumed to start with the source directory plus one separator.
                // Cutting this many characters plus one leaves the path relative to it. A shorter
                // path throws and ends the run in the outer catch.
                int nSourceDirLength = strSourceDirectory.Length;
                int i = 0;

                while (i < srcMboxFiles.Count)
                {
                    // Cancel is checked only between files, so a file already started is finished
                    // first.
                    if (cancelRequested == true)
                        break;

                    //if Demo Mode is on
                    if (blDemo)
                    {
                        // Indices 0 to 24 are processed, so exactly 25 files. The rest are skipped
                        // silently and the summary still reports success.
                        if (i >= 25) //there is a limit of 25 files in demo mode
                            break;
                    }

                    //get source directory path
                    string strSrcDirectoryToAdd = string.Empty;
                    string strWorkingDirectory = string.Empty;
                    // Output goes under a folder named after the last segment of the source
                    // directory. For example, C:\Mail\Inbox becomes <destination>\Inbox.
                    int nLastSlashLocationMbox = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (nLastSlashLocationMbox != -1)
                    {
                        strWorkingDirectory = strSourceDirectory.ToString().Substring(nLastSlashLocationMbox + 1);
                        strSrcDirectoryToAdd = strWorkingDirectory;

                        //create folder named after source directory, if it does not exist. This folder will hold the resultant files.
                        try
                        {
                            // A failure to create this folder is ignored, and the path is still
                            // used below.
                            strSrcDirectoryToAdd = destinationTextBox.Text + '\\' + strSrcDirectoryToAdd;
                            if (!Directory.Exists(strSrcDirectoryToAdd))
                                Directory.CreateDirectory(strSrcDirectoryToAdd);
                        }
                        catch
                        {
                        }
                    }
                    else
                        strSrcDirectoryToAdd = destinationTextBox.Text;//do not create folder named after source directory. Path belongs to the resultant files only.

                    //get the sub folders after the source directory
                    string strSrcSubfilesToAdd = srcMboxFiles[i].ToString().Substring(nSourceDirLength + 1);

                    //create directory structure
                    nLastSlashLocationMbox = strSourceDirectory.ToString().LastIndexOf('\\');
                    // If the source directory has no backslash, the subfolder layout is not
                    // recreated and every file goes straight into the destination.
                    if (nLastSlashLocationMbox != -1)
                    {
                        // Repeats once for each folder level left in the relative path. For
                        // example, 2020\Work\a.mbox creates Inbox\2020, then Inbox\2020\Work, and
                        // leaves a.mbox.
                        while (nLastSlashLocationMbox != -1)
                        {
                            //create sub folders if not already created. They will contain the resultant files
                            nLastSlashLocationMbox = strSrcSubfilesToAdd.IndexOf('\\');
                            if (nLastSlashLocationMbox == -1)
                                break;

                            string strDirAdd = strSrcSubfilesToAdd.Substring(0, nLastSlashLocationMbox);
                            if (!Directory.Exists(strSrcDirectoryToAdd + '\\' + strDirAdd))
                            {
                                strSrcDirectoryToAdd = strSrcDirectoryToAdd + '\\' + strDirAdd;
                                Directory.CreateDirectory(strSrcDirectoryToAdd);
                            }
                            else
                                strSrcDirectoryToAdd = strSrcDirectoryToAdd + '\\' + strDirAdd;

                            // Drops the folder just handled and its separator, so the next pass
                            // finds the next level.
                            strSrcSubfilesToAdd = strSrcSubfilesToAdd.Remove(0, nLastSlashLocationMbox + 1);

                        }//end of while
                    }//end of if																

                    // This passes 4 where ConvertMboxToHtml passes 3. Apart from the writer release
                    // below, the two methods are otherwise identical.
                    this.ConvertMboxFile(i, 4, null, strSrcDirectoryToAdd, srcMboxFiles[i].ToString(), "");

                    i++;
                }//end of while

                // The shared writer is released once, after every file, including after a cancel.
                // After an exception in the loop, the catch below releases it.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    // Cleared so that a later null check does not dispose it again.
                    mboxWriter = null;
                }
                string message;

                if (cancelRequested)
                    message = "Conversion Interrupted by User";
                else
                    message = "Total Conversion Successful. ";

                message += ("Folder Created in the directory - " + destinationTextBox.Text.Trim());

                // The destination is captured before CompleteProcessing, so the Explorer launch below
                // uses this run's destination whatever the reset changes.
                string strOutputDir = destinationTextBox.Text;
                //reset variables before returning 
                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                //message for demo user
                if (blDemo)
                {
                    message = "7. Please Buy Full Version To Use All The Features....";
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // Explorer is opened only when the destination exists.
                if (Directory.Exists(strOutputDir))
                    System.Diagnostics.Process.Start("explorer.exe", strOutputDir);

                // A failure to open the root folder is swallowed so that it does not reach the
                // outer error box after a completed run.
                try
                {
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception Ex)
            {
                // Any exception ends the run. The remaining files, the summary and CompleteProcessing
                // are all skipped.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// This function exports the user's Mbox file(s) as HTML or MHTML.
        /// </summary>
        private void ConvertMboxToHtml()
        {
            try
            {
                // Each file path must start with the source directory plus a separator, otherwise
                // the substring below throws.
                int nSourceDirLength = strSourceDirectory.Length;
                int i = 0;

                while (i < srcMboxFiles.Count)
                {
                    if (cancelRequested == true)
                        break;

                    //if Demo Mode is on
                    if (blDemo)
                    {
                        // As in ConvertMboxToMbox, only indices 0 to 24 are converted in
                        // demo mode.
                        if (i >= 25) //there is a limit of 25 files in demo mode
                            break;
                    }

                    //get source directory path
                    string strSrcDirectoryToAdd = string.Empty;
                    string strWorkingDirectory = string.Empty;
                    int nLastSlashLocationMbox = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (nLastSlashLocationMbox != -1)
                    {
                        strWorkingDirectory = strSourceDirectory.ToString().Substring(nLastSlashLocationMbox + 1);
                        strSrcDirectoryToAdd = strWorkingDirectory;

                        //create folder named after source directory, if it does not exist. This folder will hold the resultant files.
                        try
                        {
                            strSrcDirectoryToAdd = destinationTextBox.Text + '\\' + strSrcDirectoryToAdd;
                            if (!Directory.Exists(strSrcDirectoryToAdd))
                                Directory.CreateDirectory(strSrcDirectoryToAdd);
                        }
                        catch
                        {
                        }
                    }
                    else
                        strSrcDirectoryToAdd = destinationTextBox.Text;//do not create folder named after source directory. Path belongs to the resultant files only.

                    //get the sub folders after the source directory
                    string strSrcSubfilesToAdd = srcMboxFiles[i].ToString().Substring(nSourceDirLength + 1);

                    //create directory structure
                    nLastSlashLocationMbox = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (nLastSlashLocationMbox != -1)
                    {
                        while (nLastSlashLocationMbox != -1)
                        {
                            //create sub folders if not already created. They will contain the resultant files
                            nLastSlashLocationMbox = strSrcSubfilesToAdd.IndexOf('\\');
                            if (nLastSlashLocationMbox == -1)
                                break;

                            string strDirAdd = strSrcSubfilesToAdd.Substring(0, nLastSlashLocationMbox);
                            if (!Directory.Exists(strSrcDirectoryToAdd + '\\' + strDirAdd))
                            {
                                strSrcDirectoryToAdd = strSrcDirectoryToAdd + '\\' + strDirAdd;
                                Directory.CreateDirectory(strSrcDirectoryToAdd);
                            }
                            else
                                strSrcDirectoryToAdd = strSrcDirectoryToAdd + '\\' + strDirAdd;

                            strSrcSubfilesToAdd = strSrcSubfilesToAdd.Remove(0, nLastSlashLocationMbox + 1);

                        }//end of while
                    }//end of if																

                    // This passes 3, and there is no shared writer to release afterwards.
                    this.ConvertMboxFile(i, 3, null, strSrcDirectoryToAdd, srcMboxFiles[i].ToString(), "");

                    i++;
                }//end of while

                string message;

                if (cancelRequested)
                    message = "Conversion Interrupted by User";
                else
                    message = "Total Conversion Successful. ";

                message += ("Folder Created in the directory - " + destinationTextBox.Text.Trim());

                // Captured before CompleteProcessing so that Explorer opens this run's destination.
                string strOutputDir = destinationTextBox.Text;
                //reset variables before returning 
                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                //message for demo user
                if (blDemo)
                {
                    message = "7. Please Buy Full Version To Use All The Features....";
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                //open output directory in explorer
                if (Directory.Exists(strOutputDir))
                    System.Diagnostics.Process.Start("explorer.exe", strOutputDir);

                try
                {
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception Ex)
            {
                // Any exception stops the remaining files and skips the summary and
                // CompleteProcessing.
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            }
        }
    }
}
