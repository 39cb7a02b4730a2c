/*
 * Converts every mailbox path in srcMboxFiles, each of which must lie below strSourceDirectory,
 * into output under the folder typed in destinationTextBox, one method per output kind, differing
 * mainly in the mode number passed to ConvertMboxFile. Each method rebuilds the file's subfolder
 * path under the destination plus the last segment of the source root, then converts the file
 * there, checking cancelRequested and the blDemo limit of 25 before each mailbox. After the loop
 * each one calls CompleteProcessing, shows a localized summary and opens the output folder and
 * result file. The DOC and RTF runs bracket the loop with officeConverter.InitWord and CloseWord.
 * The tar run also packs the destination into one archive and deletes the converted folder.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Bootstrap;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Converts each mailbox with mode 2, mirroring its folder below strSourceDirectory under
        /// the destination, then calls CompleteProcessing, reports the result and opens the output.
        /// Any exception that escapes ends the run at the catch at the end, which shows only the
        /// message and skips CompleteProcessing and the summary.
        /// </summary>
        private void ConvertMboxToEml()
        {
            try
            {
                // Root length used below to cut each file path down to the part after the root and
                // its separator; every entry must be at least one character longer than the root,
                // or Substring throws and the outer catch ends the whole run.
                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count;  i++)
                {
                    // Checked before each mailbox, so a cancel takes effect between files, not
                    // inside one. && binds tighter than ||, so the limit of 25 (indices 0 to 24)
                    // applies only when blDemo is set.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    // File name without its last extension, e.g. "C:\Mail\Inbox\a.b.mbox" gives
                    // "a.b"; with no backslash in the path it stays empty.
                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[ i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;
                    
                    // Output root is the destination plus the last segment of the source root,
                    // e.g. source "C:\Mail\Inbox" and destination "D:\Out" give "D:\Out\Inbox".
                    // With no backslash in the source root, files go straight into the
                    // destination.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        // A failure to create this folder is swallowed here; the subfolder step
                        // below then builds under it, and its own CreateDirectory is not guarded.
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                                Directory.CreateDirectory(targetFolder);
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;	
						
                    // Path below the source root, e.g. file "C:\Mail\Inbox\2020\Work\a.mbox" with
                    // root length 13 gives "2020\Work\a.mbox".
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    // Same test as above, so the subfolder step runs only when the source root
                    // held a backslash.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        // Peels one folder per pass off relativePath and appends it to
                        // targetFolder; with "2020\Work\a.mbox" it gives "D:\Out\Inbox\2020", then
                        // "D:\Out\Inbox\2020\Work", leaves "a.mbox" and stops at the break when no
                        // backslash remains.
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // Both branches append the same segment and only the missing case
                            // creates it, so a tree shared by several mailboxes is built once and
                            // then reused.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Passes the loop index, mode 2, the folder just built and the full source
                    // path; the null and empty-string arguments are the same in every method here.
                    ConvertMboxFile(i, 2, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                // A cancelled run shows text 92, a finished one text 131; both are followed by
                // text 200 and the trimmed destination.
                string message = string.Empty;
                if (cancelRequested)
                    message = LocalizedText.GetString(92);
                else
                    message = LocalizedText.GetString(131);

                message += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();

                // Kept untrimmed, unlike the text in the message, so the existence check below
                // tests the box's value as typed.
                string outputFolder = destinationTextBox.Text;

                // Called only on this normal path; the outer catch does not call it.
                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                // In demo mode a second message, text 267, follows the summary.
                if (blDemo)
                {
                    message = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // Starts the program named by text 493 with the output folder as its argument,
                // only if the folder exists; this start is not guarded, so a failure here goes to
                // the outer catch.
                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);
                }

                try
                {
                    // Then tries to open whatever GetResultFilePath gives for the trimmed
                    // destination; any failure to start it is ignored.
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Files already converted before the exception stay where they were written.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same flow as ConvertMboxToEml, but passes mode 1 to ConvertMboxFile.
        /// </summary>
        private void ConvertMboxToMsg()
        {
            // As in the EML run, an exception from any mailbox stops the remaining ones and goes
            // to the catch at the end.
            try
            {
                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // Cancellation and the 25-mailbox demo limit are checked before each file.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);

                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // e.g. root "C:\Mbox" and destination "E:\Export" give "E:\Export\Mbox",
                    // created if missing, with any failure ignored.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;

                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                            {
                                Directory.CreateDirectory(targetFolder);
                            }
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;

                    // e.g. root "C:\Mbox" (length 7) and file "C:\Mbox\Sent.mbox" give
                    // "Sent.mbox", which has no folder part, so the loop below adds nothing and
                    // the file goes to "E:\Export\Mbox".
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        // Appends each folder of relativePath in turn, creating the missing ones,
                        // until only the file name is left.
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 1 is the only value that differs from the EML run.
                    ConvertMboxFile(i, 1, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                // Same summary rule: text 92 if cancelled, otherwise 131, then text 200 and the
                // destination.
                string message = string.Empty;
                if (cancelRequested)
                    message = LocalizedText.GetString(92);
                else
                    message = LocalizedText.GetString(131);

                message += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();
                string outputFolder = destinationTextBox.Text;

                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                if (blDemo)
                {
                    message = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // Opened with the program named by text 493, and only if the destination exists.
                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);
                }

                try
                {
                    // A failure to start the result file is swallowed and the run ends normally.
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Ends the run without CompleteProcessing or the summary.
                MessageBox.Show(e.Message);
            }
        }
        
        /// <summary>
        /// Same flow as ConvertMboxToEml with mode 5. The trial limit here is the same
        /// 25-mailbox check as in the other methods.
        /// </summary>
        private void ConvertMboxToPdf()
        {
            // Any exception from the loop or the closing steps lands in the catch at the end.
            try
            {
                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // At most 25 mailboxes under blDemo; a pending cancel stops the loop before
                    // the next file.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // If the source root has no backslash, targetFolder stays the destination
                    // itself and the subfolder loop is skipped.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                                Directory.CreateDirectory(targetFolder);
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;

                    // Throws when the entry is shorter than the root plus one character, which the
                    // outer catch turns into a message and an end of the run.
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // Subfolders made for an earlier mailbox are reused; only missing ones
                            // are created.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 5; the other arguments match the rest of the methods.
                    ConvertMboxFile(i, 5, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                string message = string.Empty;
                if (cancelRequested)
                    message = LocalizedText.GetString(92);
                else
                    message = LocalizedText.GetString(131);

                message += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();
                string outputFolder = destinationTextBox.Text;

                // Runs before the summary boxes, on the normal path only.
                CompleteProcessing();
                TopMostMessageBox.Show(message, strMessageBoxCaption);

                if (blDemo)
                {
                    message = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // The folder is opened only if it exists; a failure to start the program is not
                // caught here and goes to the outer catch.
                if (Directory.Exists(outputFolder))
                        System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);

                try
                {
                    // The same System.Diagnostics.Process.Start the other methods name in full;
                    // failures are ignored.
                    Process.Start(GetResultFilePath( destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Shows only the exception message; CompleteProcessing is skipped.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same flow as ConvertMboxToEml, but passes mode 6 to ConvertMboxFile.
        /// </summary>
        private void ConvertMboxToImage()
        {
            // An exception here or in any mailbox stops the run and goes to the final catch.
            try
            {
                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // The same per-file cancel test and 25-mailbox demo limit as the other runs.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // The last backslash in the source root splits off the folder name that heads
                    // the output tree.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                            {
                                Directory.CreateDirectory(targetFolder);
                            }
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;

                    // The part of the source path after the root and its separator; its folder
                    // segments become subfolders of targetFolder.
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // A segment already present from an earlier mailbox is only appended,
                            // not created again.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 6; every mailbox goes through ConvertMboxFile one at a time, in list
                    // order.
                    ConvertMboxFile(i, 6, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                string message = string.Empty;
                if (cancelRequested)
                    message = LocalizedText.GetString(92);
                else
                    message = LocalizedText.GetString(131);

                message += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();
                string outputFolder = destinationTextBox.Text;

                // Only the normal path reaches CompleteProcessing.
                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                if (blDemo)
                {
                    message = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // Opens the destination with the program named by text 493 if it exists.
                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);
                }

                try
                {
                    // Any failure to open the result file is ignored.
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Files written before the exception stay on disk; no summary is shown.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the same per-mailbox conversion with mode 9. It then packs the whole destination
        /// folder into one tar archive next to it and, once the archive is written, deletes the
        /// folder the run made in it.
        /// </summary>
        private void ConvertMboxToTarGz()
        {
            try
            {
                // The per-mailbox loop is the same as in the other runs; only the mode and the
                // archive step differ.
                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // With blDemo set, at most 25 mailboxes reach the archive.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // Destination plus the last segment of the source root becomes the head of the
                    // converted tree.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                            {
                                Directory.CreateDirectory(targetFolder);
                            }
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;

                    // Throws, and ends the run before any archiving, if an entry is shorter than
                    // the root plus one character.
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // Existing subfolders are reused; missing ones are created.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 9 output is written into the destination tree first; archiving starts
                    // only once the loop ends, whether by finishing, cancel or the demo limit.
                    ConvertMboxFile(i, 9, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                // Filled in by the archive step; archivePath goes into the message and decides
                // which folder is opened, and a non-empty archiveError replaces the usual summary
                // text.
                string archiveParentFolder = string.Empty;
                string archivePath = string.Empty;
                string archiveError = string.Empty;

                // A failure in unlocking, adding or writing, or an exception, is reported in place
                // of the success message, with the destination, where the converted files stay.
                try
                {
                    // Trailing backslashes are dropped so the split below finds the folder's own
                    // name, e.g. "D:\Out\Mail.x\" becomes "D:\Out\Mail.x".
                    string folderToArchive = destinationTextBox.Text.TrimEnd('\\');

                    string archiveName = string.Empty;
                    // Splits the destination, less a trailing backslash, at its last backslash,
                    // e.g. "D:\Out\Mail.x" gives name "Mail.x" and parent "D:\Out". With no
                    // backslash, both stay empty.
                    int archivePos = folderToArchive.LastIndexOf('\\');
                    if (archivePos != -1)
                    {
                        archiveName = folderToArchive.Substring(archivePos + 1);
                        archiveParentFolder = folderToArchive.Substring(0, archivePos);
                    }

                    // Progress state is set to -1 before archiving starts and to -2 once the
                    // archive is written.
                    SetProgressState(-1);

                    Chilkat.Tar tar1 = new Chilkat.Tar();
                    bool success;
                    // Unlocked with text 1085 before any other call; if that fails, nothing is
                    // added or written and the error text is thrown below.
                    success = tar1.UnlockComponent(LocalizedText.GetString(1085));
                    if (success)
                    {
                        // The write format, from text 1138, is set before the folder is added.
                        tar1.WriteFormat = LocalizedText.GetString(1138);
                        // Adds the whole destination folder, including anything it held before the
                        // run.
                        success = tar1.AddDirRoot(folderToArchive);
                        if (success)
                        {
                            // Drops the last extension from the folder name, e.g. "Mail.x" becomes
                            // "Mail"; a name without a dot is kept as is.
                            archivePos = archiveName.LastIndexOf('.');
                            if (archivePos != -1)
                                archiveName = archiveName.Remove(archivePos, archiveName.Length - archivePos);
                            // Joins the parent folder, text 63, the shortened name and text 1145
                            // in that order; with no backslash in the destination, parent and name
                            // are empty, so only the two texts remain.
                            archivePath = archiveParentFolder + LocalizedText.GetString(63) + archiveName + LocalizedText.GetString(1145);
                            success = tar1.WriteTarGz(archivePath);
                            if (success)
                            {
                                SetProgressState(-2);
                                // Reached only when WriteTarGz reports success, so if any step
                                // fails the converted files stay on disk. Only the folder the run
                                // made is deleted; what else the destination held stays.
                                Directory.Delete(GetResultFilePath(folderToArchive), true);
                            }
                        }
                    }
                    // Any false result from unlock, add or write reaches this point; the library's
                    // LastErrorText becomes the message caught just below.
                    if (!success)
                        throw new Exception(tar1.LastErrorText);
                }
                catch (Exception ex)
                {
                    // On any failure, including a throw from the delete after the archive was
                    // written, the error text is kept and the destination takes the place of the
                    // archive path in the message.
                    archiveError = ex.Message;
                    archivePath = destinationTextBox.Text;
                }

                string message = string.Empty;
                // An archive error takes precedence over both the cancel text and the done text.
                if (archiveError.Length > 0)
                    message = archiveError;
                else if (cancelRequested)
                    message = LocalizedText.GetString(92);
                else
                    message = LocalizedText.GetString(131);

                message += LocalizedText.GetString(200) + archivePath;

                string outputFolder;
                
                outputFolder = string.Empty;

                // The folder to open is the archive path cut just after its last backslash, e.g.
                // "D:\Out\X" gives "D:\Out\"; with no backslash it stays empty, Directory.Exists
                // is false and nothing is opened. On the error path it is the destination's
                // parent.
                int lastSlash = archivePath.LastIndexOf('\\');
                if (lastSlash != -1)
                {
                    outputFolder = archivePath;
                    outputFolder = outputFolder.Remove(lastSlash + 1);
                }


                // Called after archiving, so it follows the whole run including the tar step.
                CompleteProcessing();

                TopMostMessageBox.Show(message, strMessageBoxCaption);

                if (blDemo)
                {
                    message = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(message, strMessageBoxCaption);
                }

                // Opens the folder that holds the archive, or the destination's parent after an
                // error, with the program named by text 493.
                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);
                }


                try
                {
                    // Tries the result file for the trimmed destination; any failure to start it
                    // is ignored.
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Reached by exceptions from the loop or the closing steps; archive errors are
                // caught earlier and reported in the summary instead.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Converts each mailbox with mode 7 inside a Word session: officeConverter is created and
        /// InitWord is called before the loop, and CloseWord is called after it or in the catch if
        /// the run fails. The loop, summary and opening of output follow the same rules as
        /// ConvertMboxToEml.
        /// </summary>
        private void ConvertMboxToDoc()
        {
            try
            {
                try
                {
                    // Creates a new converter and sets its Serial from text 1154; a failure is
                    // ignored, leaving the field with whatever value it had before, possibly null.
                    officeConverter = new SautinSoft.UseOffice();
                    officeConverter.Serial = LocalizedText.GetString(1154);
                }
                catch 
                {
                }

                try
                {
                    // Any result but 4 lets the run go on; a throw, such as from a null field, is
                    // ignored too, and the loop still runs.
                    int initResult = officeConverter.InitWord();
                    // Result 4 shows text 1177 and returns at once, before any mailbox is read and
                    // without CompleteProcessing or CloseWord.
                    if (initResult == 4)
                    {
                        string message = LocalizedText.GetString(1177);
                        TopMostMessageBox.Show(message, strMessageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }

                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count;  i++)
                {
                    // The cancel and demo checks are split here but act as the combined test
                    // elsewhere: a cancel stops before the next file, and blDemo allows at most 25
                    // mailboxes.
                    if (cancelRequested)
                        break;

                    if (blDemo)
                    {
                        if (i >= 25)
                            break;
                    }

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // Destination plus the last segment of the source root heads the output tree;
                    // with no backslash in the root, the destination is used directly.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                                Directory.CreateDirectory(targetFolder);
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;	
						
                    // The part after the root and its separator; a shorter entry throws, and the
                    // catch then closes Word and shows the message.
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // Missing subfolders are created; existing ones are only appended.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 7; all files share the single Word session opened above.
                    ConvertMboxFile(i, 7, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                try
                {
                    // Closed before the summary and before any output is opened; a failure to
                    // close is ignored.
                    officeConverter.CloseWord();
                }
                catch { }

                // Text 92 if cancelled, otherwise 131, followed by text 200 and the trimmed
                // destination.
                string doneMessage = string.Empty;
                if (cancelRequested)
                    doneMessage = LocalizedText.GetString(92);
                else
                    doneMessage = LocalizedText.GetString(131);

                doneMessage += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();
                string outputFolder = destinationTextBox.Text;

                // Runs after Word is closed, on the normal path only.
                CompleteProcessing();
                TopMostMessageBox.Show(doneMessage, strMessageBoxCaption);

                if (blDemo)
                {
                    doneMessage = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(doneMessage, strMessageBoxCaption);
                }

                // Opens the destination with the program named by text 493 if it exists; a failure
                // goes to the outer catch, which closes Word again.
                if (Directory.Exists(outputFolder))
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);

                try
                {
                    // Any failure to open the result file is ignored.
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                // Word is closed here too, since the loop may have thrown before CloseWord.
                try
                {
                    officeConverter.CloseWord();
                }
                catch { }
                // CompleteProcessing is skipped on this path; files already written stay on disk.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same flow as ConvertMboxToDoc, but passes mode 8 to ConvertMboxFile.
        /// </summary>
        private void ConvertMboxToRtf()
        {
            try
            {
                try
                {
                    // As in ConvertMboxToDoc, a failure to create the converter or set its Serial
                    // from text 1154 is ignored.
                    officeConverter = new SautinSoft.UseOffice();
                    officeConverter.Serial = LocalizedText.GetString(1154);
                }
                catch
                {
                }


                try
                {
                    // Result 4 shows text 1177 and ends the run before any conversion; other
                    // results, and exceptions, let it go on.
                    int initResult = officeConverter.InitWord();
                    if (initResult == 4)
                    {
                        string message = LocalizedText.GetString(1177);
                        TopMostMessageBox.Show(message, strMessageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }

                int sourceDirLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count;  i++)
                {
                    // A cancel stops the loop before the next file; under blDemo at most 25
                    // mailboxes are converted.
                    if (cancelRequested || blDemo && i >= 25)
                        break;

                    string mboxName = string.Empty;
                    int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        mboxName = srcMboxFiles[i].ToString().Substring(pos + 1);
                        pos = mboxName.ToString().LastIndexOf('.');
                        if (pos != -1)
                            mboxName = mboxName.ToString().Substring(0, pos);
                    }

                    string targetFolder = string.Empty;
                    string sourceFolderName = string.Empty;

                    // The last segment of the source root is added to the destination to head the
                    // output tree.
                    pos = strSourceDirectory.ToString().LastIndexOf('\\');

                    if (pos != -1)
                    {
                        sourceFolderName = strSourceDirectory.ToString().Substring(pos + 1);
                        targetFolder = sourceFolderName;
                        try
                        {
                            targetFolder = destinationTextBox.Text + '\\' + targetFolder;
                            if (!Directory.Exists(targetFolder))
                            {
                                Directory.CreateDirectory(targetFolder);
                            }
                        }
                        catch { }
                    }
                    else
                        targetFolder = destinationTextBox.Text;

                    // Folder part of this path, if any, is rebuilt below targetFolder by the loop
                    // that follows.
                    string relativePath = srcMboxFiles[i].ToString().Substring(sourceDirLength + 1);

                    pos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        while (pos != -1)
                        {
                            pos = relativePath.IndexOf('\\');
                            if (pos == -1)
                                break;
                            string subFolder = relativePath.Substring(0, pos);
                            // Only missing subfolders are created; the path grows by one segment
                            // per pass either way.
                            if (!Directory.Exists(targetFolder + '\\' + subFolder))
                            {
                                targetFolder = targetFolder + '\\' + subFolder;
                                Directory.CreateDirectory(targetFolder);
                            }
                            else
                                targetFolder = targetFolder + '\\' + subFolder;
                            relativePath = relativePath.Remove(0, pos + 1);
                        }
                    }

                    // Mode 8; all files share the Word session opened before the loop.
                    ConvertMboxFile(i, 8, null, targetFolder, srcMboxFiles[i].ToString(), "");
                }

                try
                {
                    // Word is closed before the summary; a failure to close is ignored.
                    officeConverter.CloseWord();
                }
                catch { }

                string doneMessage = string.Empty;
                if (cancelRequested)
                    doneMessage = LocalizedText.GetString(92);
                else
                    doneMessage = LocalizedText.GetString(131);

                doneMessage += LocalizedText.GetString(200) + destinationTextBox.Text.Trim();
                string outputFolder = destinationTextBox.Text;

                // Reached only on the normal path, after Word is closed.
                CompleteProcessing();

                TopMostMessageBox.Show(doneMessage, strMessageBoxCaption);

                if (blDemo)
                {
                    doneMessage = LocalizedText.GetString(267);
                    TopMostMessageBox.Show(doneMessage, strMessageBoxCaption);
                }

                // Opened with the program named by text 493 only if the destination exists; a
                // failure here goes to the catch, which closes Word again.
                if (Directory.Exists(outputFolder))
                    System.Diagnostics.Process.Start(LocalizedText.GetString(493), outputFolder);

                try
                {
                    System.Diagnostics.Process.Start(GetResultFilePath(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception e)
            {
                try
                {
                    // Closed again in case the exception came before the CloseWord after the loop;
                    // a failure to close is ignored.
                    officeConverter.CloseWord();
                }
                catch { }
                MessageBox.Show(e.Message);
            }
        }
    }
}
