/*
 * Converts a single message file, found at strTreePath, into the output chosen by iSavingType: a
 * message added to a PST folder, an MSG, EML, MHTML or HTML file, an entry in a folder-wide mbox
 * file, a PDF with the attachments embedded, a printed file, or an HTML-to-document conversion
 * through officeConverter. Each call loads the message, turns it into a MapiMessage and then back
 * into a MailMessage through the interpreter for its message class, and each branch writes from
 * one of those two forms. The mbox writer lives in the form's mboxWriter and mboxWriterFile
 * members across calls, so consecutive messages bound for the same folder share one open writer.
 * The PDF, print and office branches build a wrapped HTML page, with a header block of date,
 * sender, recipients, subject and attachment names followed by the rendered body, then feed that
 * page to the converter. A failure on one message is reported in a message box or ignored, and the
 * method returns normally either way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;


using Aspose.Email.Mail;
using Aspose.Email.Outlook.Pst;

using Aspose.Email.Outlook;

using Aspose.Email.Formats.Mbox;
using Aspose.Email.Formats;

using System.Runtime.InteropServices;


using Aspose;
using Aspose.Email;

using Aspose.Email.Printing;

using static SautinSoft.UseOffice;

using NReco.PdfGenerator;
using iTextSharp.text.pdf;

using Bootstrap;

namespace QuadeRio
{
    public partial class frmMainControl :Form
    {

        
        #region Convert Mbox File
        /// <summary>
        /// Handles one message per call. num is the caller's message counter: it drives
        /// UpdateProgress, the "_num" suffix that separates clashing output names, the bare "num"
        /// fallback name, and the names of the per-message working files. folderPath is the output
        /// directory and gets no trailing separator, because every path below adds its own "\\"
        /// where one is needed. folderInfo_Write is read only when iSavingType is 0. Values of
        /// iSavingType with no matching branch still update progress and load the message, but
        /// nothing is written.
        /// </summary>
        public void ConvertMboxFile(int num,int iSavingType,FolderInfo folderInfo_Write,String folderPath,string  strTreePath,string strCurrentFolder)
        {
            

            // This outer handler catches anything the inner handlers miss, for example a failure
            // while opening the mbox writer, and returns with no message shown. The caller never
            // sees an exception from this method.
            try
            {
                //  SHORTEN THE TREE PATH FOR THE STATUS TEXT

                try
                {  
                // The status text is the directory part of strTreePath, with the file name cut off
                // at the last backslash. A path with no backslash leaves statusText as it was. Any
                // exception here is swallowed, so a bad path never stops the conversion.
                int ipos = strTreePath.LastIndexOf('\\');

                if (ipos != -1)
                {
                    string strShow = string.Empty;
                     // Keeps everything before the last backslash. For "C:\\Mail\\Inbox\\0001.eml"
                     // this gives "C:\\Mail\\Inbox".
                     strShow =strTreePath.Substring(0, ipos);
                    
                    // Only the last 40 characters are kept, so the status line shows the deepest
                    // folders. A 55-character directory loses its first 15 characters and gains a
                    // "..." prefix, which leaves 43 characters. A directory of 40 characters or
                    // fewer is shown unchanged.
                    if (strShow.Length > 40)
                    {
                        // Remove(0, Length - 40) drops characters from the front. The count is
                        // positive here because the length is known to be over 40.
                        strShow = strShow.Remove(0, strShow.Length - 40);
                        strShow = "..." + strShow;

                    }

                    // Written to the form's statusText member. Nothing in this method reads it
                    // back.
                    statusText = strShow;

                }
                }
                catch
                {
                }
                //'''''''''''''''''''''''''''''                 MBOX FORMAT
                if (iSavingType == 4)
                {

                    // The mbox file is named after the last segment of folderPath. For
                    // "D:\\Out\\Inbox" this gives "D:\\Out\\Inbox\\Inbox.mbox". If folderPath has
                    // no backslash, or ends with one, the name is empty and the file becomes
                    // ".mbox" inside folderPath.
                    string strFolderName = string.Empty;

                    int iposi = folderPath.LastIndexOf('\\');
                    if (iposi != -1)
                        strFolderName = folderPath.Substring(iposi + 1);

                    // This path is compared with mboxWriterFile on every call, so all messages
                    // that land in the same output folder go into the same mbox file.
                    string strMboxFile = folderPath + "\\" + strFolderName + ".mbox";

                    // The writer is reused while the target path stays the same, and it is
                    // replaced as soon as a message belongs to a different folder. Because it is
                    // opened before the message is loaded, a message that then fails to load still
                    // leaves the writer open for the next call.
                    if (mboxWriter == null || strMboxFile != mboxWriterFile)
                    {
                        // The previous writer is disposed before the new one is created, so the
                        // old folder's mbox file is released before a new file is opened.
                        if (mboxWriter != null)
                        {
                            // Dispose releases the old writer's file, and the field is cleared so
                            // that a failed construction on the next line does not leave a
                            // disposed writer in place.
                            mboxWriter.Dispose();
                            mboxWriter = null;
                        }
                        // Creates the writer for the new folder's mbox file with Aspose.Email's
                        // MboxrdStorageWriter. If this throws, the outer handler swallows it and
                        // no message of this call is written.
                        mboxWriter = new Aspose.Email.Formats.Mbox.MboxrdStorageWriter(strMboxFile, false);
                        // Remembering the path lets later calls reach the reuse check above
                        // without reopening the file.
                        mboxWriterFile = strMboxFile;
                    }

                }


                //get a message info
                try
                {
                    // Progress is reported before the message is loaded, so the counter advances
                    // even for a message that then fails to load or save.
                    UpdateProgress(num);

                    // The message is read from the original tree path unless the gzip step below
                    // switches it to the unpacked temp copy.
                    string strMsgPath = strTreePath;


                    //A GZIP-COMPRESSED FILE IS READ FROM ITS UNPACKED TEMP COPY
                    try
                    {
                        // Runs for every message. The temp copy is used only when blCompress is
                        // true afterwards and the fixed temp file exists. Any exception in this
                        // step is swallowed and leaves strMsgPath on the original path.
                        DecompressIfGzipped(strMsgPath);

                        if (blCompress == true)
                        {
                            // Path.GetTempPath returns a path that ends in a separator, so the
                            // fixed name can be appended directly.
                            string strTempMsgPath = Path.GetTempPath();

                            strTempMsgPath = strTempMsgPath + "DELETE_LATER.mbx";

                            // If the temp file is missing, the original path is kept, and the load
                            // below then reads the file as it stands.
                            if (File.Exists(strTempMsgPath) == true)
                                strMsgPath = strTempMsgPath;

                        }

                    }
                    catch
                    {

                    }


                #region LOAD AND SAVE THE MESSAGE
                    //load the message
                    MailMessage msg = MailMessage.Load(strMsgPath);

                    //convert a message into Outlook Message
                    MapiMessage outlookMessage = MapiMessage.FromMailMessage(msg);

                    //classify a message and convert it back to a .NET MailMessage
                    MailMessageInterpretor interpretor = MailMessageInterpretorFactory.Instance.GetIntepretor(outlookMessage.MessageClass);


                    // The message is loaded from strMsgPath, converted to a MapiMessage, and then
                    // interpreted back into a MailMessage by the interpreter that matches its
                    // message class. mailMessage feeds the MSG, MHTML, HTML, EML and mbox branches
                    // and the first save of the PDF, print and office branches. outlookMessage is
                    // used only by the PST branch. A load or conversion failure is caught by the
                    // handler at the end of this block, which shows the path and the error.
                    MailMessage mailMessage = interpretor.Interpret(outlookMessage);


                    //''''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE TO .pst directory
                    if (iSavingType == 0)
                    {
                            // The MAPI form is added straight into the target PST folder.
                            // folderInfo_Write must be non-null on this path and is not read by
                            // any other branch.
                            folderInfo_Write.AddMessage(outlookMessage);
                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE AS MSG
                    else if (iSavingType == 1)
                    {

                        ///CHECK FILE EXIST
                        string strFinal = string.Empty;
                        // BuildFileName turns the message, the counter and the tree path into a
                        // file-name stem. The MSG, MHTML, HTML, EML, PDF, print and office
                        // branches all choose their final name with this same sequence: build the
                        // stem, add "_num" on a clash, then probe the name.
                        string strFileName = string.Empty;

                        strFileName = BuildFileName(mailMessage, num,strTreePath);
                        // The first candidate is folderPath, a backslash, the stem and the suffix
                        // returned by LocalizedText.GetString(557).
                        strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(557);



                        // On a clash the counter is appended once. For the stem "Report" and num
                        // 12, the name becomes "Report_12" plus the suffix. The second name is not
                        // checked again for a clash.
                        if (File.Exists(strFinal) == true)
                        {

                            strFinal = string.Empty;
                            strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(557); 
                        }


                        // Creating and closing an empty file at the chosen path tests whether the
                        // name can be created at all, for instance when the stem holds characters
                        // a path cannot take or makes the path too long. A failure is swallowed,
                        // so no file exists afterwards.
                        try
                        {

                            FileStream fs = System.IO.File.Create(strFinal);
                            fs.Close();
                        }
                        catch
                        {

                        }

                        // If the probe file exists it is deleted so that the save below can write
                        // there. If it does not exist the name was unusable, and the path falls
                        // back to the counter alone, so num 12 gives folderPath\\12 plus the
                        // suffix.
                        if (File.Exists(strFinal) == true)
                            File.Delete(strFinal);

                        else
                        {
                            strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(557); 
                        
                        }

                         // Written with Aspose.Email's DefaultMsgUnicode save options. A failure
                         // is caught by the handler at the end of the message block.
                         mailMessage.Save(strFinal, Aspose.Email.Mail.SaveOptions.DefaultMsgUnicode);

                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE AS .MHTML / .HTML
                    else if (iSavingType == 3)
                    {

                        // Within saving type 3, an outputType of 7 selects MHTML and any other
                        // value selects the HTML route below. outputType is a form member and is
                        // not changed here.
                        if (outputType == 7)
                        {
                            string strFinal = string.Empty;
                            string strFileName = string.Empty;

                            strFileName = BuildFileName(mailMessage, num,strTreePath);
                            // Same naming sequence as the MSG branch, with ".mhtml" as the suffix.
                            strFinal = folderPath + "\\" + strFileName + ".mhtml";



                            // For num 12 a clash turns "Report.mhtml" into "Report_12.mhtml".
                            if (File.Exists(strFinal) == true)
                            {

                                strFinal = string.Empty;
                                strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + ".mhtml";
                            }


                            // The probe create and delete checks that the name can be created
                            // before the save writes to it.
                            try
                            {

                                FileStream fs = System.IO.File.Create(strFinal);
                                fs.Close();
                            }
                            catch
                            {

                            }

                            // If the probe file exists it is removed, and the save writes to the
                            // probed name.
                            if (File.Exists(strFinal) == true)
                                File.Delete(strFinal);

                            else
                            {
                                // If the probe failed, the name falls back to the counter alone,
                                // for example "12.mhtml".
                                strFinal = folderPath + "\\" + Convert.ToString(num) + ".mhtml";
                            
                            }

                            // The whole message is saved in one step with DefaultMhtml, so this
                            // route builds no separate HTML header.
                            mailMessage.Save(strFinal, Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                        }
                        else
                        {

                            // The HTML route first writes a working copy with the same options as
                            // the MSG branch. Its name is folderPath followed directly by
                            // GetString(575), the counter and GetString(557), with no backslash
                            // added here.
                            string strEML = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + LocalizedText.GetString(557);

                            // This save sits outside the branch's try block, so a failure skips
                            // the HTML output and is reported by the handler at the end of the
                            // message block.
                            mailMessage.Save(strEML, Aspose.Email.Mail.SaveOptions.DefaultMsgUnicode);

                            //'''''''''''''''''''''''''''''''''''''''''  LOAD SAVED FILE

                            try
                            {
                                // The HTML and the header fields are taken from this reloaded
                                // copy, while the file name below is still built from mailMessage.
                                MailMessage myMail = Aspose.Email.Mail.MailMessage.Load(strEML);


                                string strFinal = string.Empty;
                                string strFileName = string.Empty;

                                // The output name is chosen with the same build, clash and probe
                                // sequence as the MSG branch, using ".html" as the suffix.
                                strFileName = BuildFileName(mailMessage, num,strTreePath);
                                strFinal = folderPath + "\\" + strFileName + ".html";



                                // A clash turns "Report.html" into "Report_12.html" for num 12.
                                if (File.Exists(strFinal) == true)
                                {

                                    strFinal = string.Empty;
                                    strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + ".html";
                                }


                                // The probe tests that the name can be created. A failure is
                                // swallowed and handled by the fallback below.
                                try
                                {

                                    FileStream fs = System.IO.File.Create(strFinal);
                                    fs.Close();
                                }
                                catch
                                {

                                }

                                // If the probe file exists it is removed so the save can use the
                                // name.
                                if (File.Exists(strFinal) == true)
                                    File.Delete(strFinal);

                                else
                                {
                                    // If the probe failed, the name falls back to the counter
                                    // alone, for example "12.html".
                                    strFinal = folderPath + "\\" + Convert.ToString(num) + ".html";
                                
                                }


                                // At this point the file holds only the rendered message. It is
                                // read back as the body and then overwritten with the wrapped
                                // page.
                                myMail.Save(strFinal, Aspose.Email.Mail.SaveOptions.DefaultHtml);

                                // The working copy is no longer needed once the HTML exists.
                                if (File.Exists(strEML) == true)
                                    File.Delete(strEML);

                                //LOAD HTML FILE
                                byte[] htmlData = File.ReadAllBytes(strFinal);

                                // The MAPI form exposes each attachment's LongFileName,
                                // DisplayName and FileName, which are used for the list of
                                // attached names shown in the header.
                                MapiMessage emlMapiMsg = MapiMessage.FromMailMessage(myMail);


                                string strAttachedFilesList = string.Empty;

                                // Each attachment's name comes from LongFileName first, then
                                // DisplayName, then FileName. Only a null falls through to the
                                // next one, so an empty LongFileName gives an empty name even when
                                // a DisplayName exists.
                                foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                                {
                                    string strFilename = string.Empty;

                                    if (mapiAttachment.LongFileName != null)
                                        strFilename = mapiAttachment.LongFileName;

                                    else if (mapiAttachment.DisplayName != null)
                                        strFilename = mapiAttachment.DisplayName;

                                    else if (mapiAttachment.FileName != null)
                                        strFilename = mapiAttachment.FileName;


                                    // Names are joined with a trailing comma after each one.
                                    // "a.pdf" and "b.png" give "a.pdf,b.png,". Unnamed attachments
                                    // are left out of the list.
                                    if (strFilename.Length > 0)
                                    {
                                        strAttachedFilesList = strAttachedFilesList + strFilename;
                                        strAttachedFilesList = strAttachedFilesList + ",";

                                    }
                                }


                                // The page is built by plain string concatenation: an opening and
                                // a style from localized strings, one row for each header field
                                // that is present, a closing, the body, and the final closing
                                // string.
                                string strHTML = string.Empty;
                                string strStyle = string.Empty;

                                try
                                {
                                    // If the style lookup throws, the page is built with no style
                                    // text.
                                    strStyle = LocalizedText.GetString(598);
                                }
                                catch
                                {
                                }

                                //START HEADER
                                strHTML = LocalizedText.GetString(609) + strStyle + LocalizedText.GetString(753);

                                //SENT TIME
                                try
                                {
                                    // Each header row has its own try block, so a missing value
                                    // that throws, such as a null property, drops only that row. A
                                    // row is written only when the field's text is not empty.
                                    if (myMail.Date.ToString().Length > 0)
                                        strHTML = strHTML + LocalizedText.GetString(784) + myMail.Date.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //SENDER
                                try
                                {
                                    // The sender row uses From's own ToString text between the
                                    // localized row opening and closing strings.
                                    if (myMail.From.ToString().Length > 0)
                                        strHTML = strHTML + LocalizedText.GetString(826) + myMail.From.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //RECIPIENT
                                try
                                {
                                    // The recipient row uses the To collection's ToString text.
                                    if (myMail.To.ToString().Length > 0)
                                        strHTML = strHTML + LocalizedText.GetString(847) + myMail.To.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //CC
                                try
                                {
                                    // For CC, and BCC below, the test is the collection count
                                    // rather than the text length, so an empty collection adds no
                                    // row.
                                    if (myMail.CC.Count > 0)
                                        strHTML = strHTML + LocalizedText.GetString(864) + myMail.CC.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //BCC
                                try
                                {
                                    // Blind-copy recipients are shown in the saved page whenever
                                    // the collection is not empty.
                                    if (myMail.Bcc.Count > 0)
                                        strHTML = strHTML + LocalizedText.GetString(881) + myMail.Bcc.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //SUBJECT
                                try
                                {
                                    // If Subject is null, the ToString call throws and only the
                                    // subject row is skipped.
                                    if (myMail.Subject.ToString().Length > 0)
                                        strHTML = strHTML + LocalizedText.GetString(900) + myMail.Subject.ToString() + LocalizedText.GetString(805);
                                }
                                catch
                                {
                                }

                                //ATTACHED FILES
                                if (strAttachedFilesList.Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(927) + strAttachedFilesList + LocalizedText.GetString(805);

                                //END HEADER
                                strHTML = strHTML + LocalizedText.GetString(960);

                                //BODY
                                strHTML = strHTML + Encoding.UTF8.GetString(htmlData);

                                // The rendered HTML is decoded as UTF-8 and placed between the
                                // header block and the closing string, so the header appears above
                                // the original message content.
                                strHTML = strHTML + LocalizedText.GetString(965);


                                // Overwrites the plain rendered file with the wrapped page.
                                // Encoding.UTF8.GetBytes writes no byte-order mark.
                                File.WriteAllBytes(strFinal, Encoding.UTF8.GetBytes(strHTML));



                            }
                            catch (Exception ex)
                            {
                                // The message box shows the source path and the error, and the
                                // method then returns normally.
                                MessageBox.Show(strTreePath + "\n" + ex.Message);
                            }

                        }


                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE AS EML
                    else if (iSavingType == 2)
                    {


                        // The EML name comes from the same stem, with the suffix returned by
                        // GetString(994).
                        string strFileName =string.Empty;

                        strFileName=BuildFileName(mailMessage, num,strTreePath);

                       // DUPLICATED FILES NAME RENAME!
                         string   strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(994);

                        // A clash appends the counter once, so "Report" with num 12 becomes
                        // "Report_12" plus the suffix.
                        if (File.Exists(strFinal) == true)
                        {

                            strFinal = string.Empty;
                            strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(994);

                        
                        }


                        // The probe create checks that the stem can be used as a file name before
                        // anything is saved.
                        try
                    {

                        // The empty file is closed at once, so the delete or the save below can
                        // open the path.
                        FileStream fs = System.IO.File.Create(strFinal);
                        fs.Close();
                    }
                    catch
                    {

                    }

                        // If the probe file exists it is deleted, and the message is then saved
                        // under the probed name.
                        if (File.Exists(strFinal) == true)
                            File.Delete(strFinal);

                        else
                        {
                            // If the probe failed, the name falls back to the counter and the
                            // suffix.
                            strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(994);
                        
                        }

                        // With outputType 3, GetString(1003) is appended after the probe, so the
                        // probe and the clash check both tested the name without this extra
                        // suffix.
                        if (outputType == 3)
                            strFinal = strFinal + LocalizedText.GetString(1003);


                        // Written with DefaultEml options. A failure reaches the handler at the
                        // end of the message block.
                        mailMessage.Save(strFinal, Aspose.Email.Mail.SaveOptions.DefaultEml);
                    }
                    else if (iSavingType == 4)
                    {

                        // Appends to the mbox writer opened or reused at the start of this call
                        // for the same saving type. The writer is not closed here and stays open
                        // for later messages of the same folder.
                        mboxWriter.WriteMessage(mailMessage);

                    }
                     
                    //'''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE AS .PDF
                    else if (iSavingType == 5)
                    {
                        // The PDF route starts from an MSG working copy named like the HTML
                        // route's copy, folderPath followed directly by GetString(575), the
                        // counter and GetString(557). This save is outside the branch's try block.
                        string strEML = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + LocalizedText.GetString(557);

                        mailMessage.Save(strEML, Aspose.Email.Mail.SaveOptions.DefaultMsgUnicode);

                        //'''''''''''''''''''''''''''''''''''''''''  LOAD SAVED FILE

                        try
                        {
                            // The reloaded copy supplies the HTML, the header fields, the
                            // attachments and the file name for the rest of this branch.
                            MailMessage myMail = Aspose.Email.Mail.MailMessage.Load(strEML);

                            // The working HTML file sits in the output folder, named from
                            // GetString(575), the counter and ".html". It is deleted once the PDF
                            // is finished.
                            string strHtmlPath = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + ".html";

                            // Renders the reloaded message as plain HTML. The file is then read
                            // back as the page body and overwritten with the wrapped page.
                            myMail.Save(strHtmlPath, Aspose.Email.Mail.SaveOptions.DefaultHtml);

                            // The MSG working copy is removed once its HTML exists.
                            if (File.Exists(strEML) == true)
                                File.Delete(strEML);

                            //LOAD HTML FILE
                            byte[] htmlData = File.ReadAllBytes(strHtmlPath);

                            // The MAPI form is used twice in this branch: for the list of
                            // attachment names in the header, and later for the files embedded in
                            // the PDF.
                            MapiMessage emlMapiMsg = MapiMessage.FromMailMessage(myMail);


                            // The names for the header are chosen in the same order as in the HTML
                            // route, with a trailing comma after each.
                            string strAttachedFilesList = string.Empty;

                            // Names come from LongFileName, then DisplayName, then FileName. An
                            // attachment whose chosen name is empty is left out of the list.
                            foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                            {
                                string strFilename = string.Empty;

                                if (mapiAttachment.LongFileName != null)
                                    strFilename = mapiAttachment.LongFileName;

                                else if (mapiAttachment.DisplayName != null)
                                    strFilename = mapiAttachment.DisplayName;

                                else if (mapiAttachment.FileName != null)
                                    strFilename = mapiAttachment.FileName;


                                if (strFilename.Length > 0)
                                {
                                    strAttachedFilesList = strAttachedFilesList + strFilename;
                                    strAttachedFilesList = strAttachedFilesList + ",";

                                }
                            }


                            string strHTML = string.Empty;
                            string strStyle = string.Empty;

                            try
                            {
                                // The header is built exactly as in the HTML route. A style lookup
                                // that throws leaves the style empty.
                                strStyle = LocalizedText.GetString(598);
                            }
                            catch
                            {
                            }

                            //START HEADER
                            strHTML = LocalizedText.GetString(609) + strStyle + LocalizedText.GetString(753);

                            //SENT TIME
                            try
                            {
                                // Each header row is guarded separately, so one bad field does not
                                // lose the others.
                                if (myMail.Date.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(784) + myMail.Date.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SENDER
                            try
                            {
                                // The sender row is written only when From's text is not empty.
                                if (myMail.From.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(826) + myMail.From.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //RECIPIENT
                            try
                            {
                                // The To row uses the collection's own ToString text.
                                if (myMail.To.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(847) + myMail.To.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //CC
                            try
                            {
                                // CC and BCC rows appear only when their collection is not empty.
                                if (myMail.CC.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(864) + myMail.CC.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //BCC
                            try
                            {
                                // The BCC row uses the collection's own ToString text.
                                if (myMail.Bcc.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(881) + myMail.Bcc.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SUBJECT
                            try
                            {
                                // A null subject throws inside its own guard, and only that row is
                                // dropped.
                                if (myMail.Subject.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(900) + myMail.Subject.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //ATTACHED FILES
                            if (strAttachedFilesList.Length > 0)
                                strHTML = strHTML + LocalizedText.GetString(927) + strAttachedFilesList + LocalizedText.GetString(805);

                            //END HEADER
                            strHTML = strHTML + LocalizedText.GetString(960);

                            //BODY
                            strHTML = strHTML + Encoding.UTF8.GetString(htmlData);

                            // Body and closing string follow the header, exactly as in the HTML
                            // route.
                            strHTML = strHTML + LocalizedText.GetString(965);


                            // The wrapped page is written over the working HTML file, which
                            // becomes the input of the PDF converter.
                            File.WriteAllBytes(strHtmlPath, Encoding.UTF8.GetBytes(strHTML));


                            string strFinal = string.Empty;
                            string strFileName = string.Empty;

                            // The name here is built from the reloaded copy rather than from
                            // mailMessage.
                            strFileName = BuildFileName(myMail, num, strTreePath);
                            // The PDF name uses the suffix returned by GetString(1006).
                            strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(1006);


                            // For num 12 a clash turns the stem "Report" into "Report_12".
                            if (File.Exists(strFinal) == true)
                            {

                                strFinal = string.Empty;
                                strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(1006);
                            }


                            try
                            {

                                // The probe create tests the name. It is deleted again, so
                                // strFinal does not exist when the stamped copy is put there
                                // below.
                                FileStream fs = System.IO.File.Create(strFinal);
                                fs.Close();
                            }
                            catch
                            {

                            }

                            // If the probe file exists it is removed before the PDF is written.
                            if (File.Exists(strFinal) == true)
                                File.Delete(strFinal);

                            else
                            {
                                // If the probe failed, the name falls back to the counter and the
                                // PDF suffix.
                                strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(1006);
                            }


                            //messages with attachments are first written to a working file
                            string strPdfTarget = strFinal;

                            // A message with attachments is rendered first into a working PDF in
                            // the output folder, named from GetString(1015) and GetString(1006),
                            // because the stamped copy with the embedded files is written to
                            // strFinal later. A message without attachments is rendered straight
                            // to strFinal.
                            if (emlMapiMsg.Attachments.Count > 0)
                                strPdfTarget = folderPath + "\\" + LocalizedText.GetString(1015) + LocalizedText.GetString(1006);

                            // NReco's HtmlToPdfConverter renders the wrapped HTML file to PDF.
                            HtmlToPdfConverter pdfConverter = new HtmlToPdfConverter();

                            try
                            {
                                // The second argument, the cover page HTML, is null, so no cover
                                // is added. Any failure is swallowed, and the existence check
                                // below decides whether to try again.
                                pdfConverter.GeneratePdfFromFile(strHtmlPath, null, strPdfTarget);
                            }
                            catch
                            {
                            }

                            //retry from the temp directory
                            if (File.Exists(strPdfTarget) == false)
                            {
                                // The retry copies the HTML into the temp directory under a fixed
                                // name, converts it there and copies the result back, so the
                                // conversion works on a path in the temp folder rather than in the
                                // output folder.
                                string strTempHtml = Path.GetTempPath();
                                string strTempPdf = Path.GetTempPath();

                                strTempPdf = strTempPdf + LocalizedText.GetString(1015) + LocalizedText.GetString(1006);
                                strTempHtml = strTempHtml + LocalizedText.GetString(1015) + ".html";

                                // The copy overwrites any earlier temp HTML of the same name.
                                if (File.Exists(strHtmlPath) == true)
                                    File.Copy(strHtmlPath, strTempHtml, true);

                                // Unlike the first attempt, this call is not guarded, so a second
                                // failure goes to the handler at the end of this branch.
                                pdfConverter.GeneratePdfFromFile(strTempHtml, null, strTempPdf);

                                // The rendered PDF overwrites the target, whether that is strFinal
                                // or the working file.
                                if (File.Exists(strTempPdf) == true)
                                    File.Copy(strTempPdf, strPdfTarget, true);

                                // File.Delete does not throw when the file is already missing, so
                                // both deletes are unconditional.
                                File.Delete(strTempHtml);
                                File.Delete(strTempPdf);
                            }


                            //EMBED ATTACHMENTS INTO THE PDF
                            string strStamped = folderPath + "\\" + LocalizedText.GetString(1024) + LocalizedText.GetString(1006);

                            // iTextSharp reads the rendered PDF. If neither attempt produced it,
                            // this constructor throws and the branch ends in its handler with the
                            // path and error shown.
                            PdfReader pdfReader = new PdfReader(strPdfTarget);
                            // The stamped output goes to a fixed name in the output folder, built
                            // from GetString(1024) and GetString(1006). The stamper runs even when
                            // there are no attachments, and that copy is then discarded.
                            FileStream stampStream = new FileStream(strStamped, FileMode.Create);
                            PdfStamper pdfStamper = new PdfStamper(pdfReader, stampStream);
                            // The stamper's writer is needed to create file specifications and
                            // attach them to the document.
                            PdfWriter pdfWriter = pdfStamper.Writer;

                            // Each attachment's name is chosen in the same LongFileName,
                            // DisplayName, FileName order as for the header.
                            foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                            {
                                string strFilename = string.Empty;

                                if (mapiAttachment.LongFileName != null)
                                    strFilename = mapiAttachment.LongFileName;

                                else if (mapiAttachment.DisplayName != null)
                                    strFilename = mapiAttachment.DisplayName;

                                else if (mapiAttachment.FileName != null)
                                    strFilename = mapiAttachment.FileName;

                                // Each attachment has its own guard, so one that cannot be saved
                                // or embedded is skipped and the rest are still embedded.
                                try
                                {
                                    // GetFileName keeps only the last path segment, so a name
                                    // carrying directories still lands directly in the temp
                                    // directory. An attachment with no name gives the temp
                                    // directory itself as its path, the save fails, and the
                                    // attachment is skipped.
                                    strFilename = Path.GetFileName(strFilename);

                                    //saved in the temp directory, so that no file in the output folder is overwritten
                                    string strTempAttach = Path.GetTempPath() + strFilename;

                                    // FileEmbedded reads the content from disk, so the attachment
                                    // is first written to the temp file.
                                    mapiAttachment.Save(strTempAttach);

                                    // This path is used only as the name stored with the embedded
                                    // file and as its description. Nothing is written there.
                                    string strAttachPath = folderPath + '\\' + strFilename;

                                    // The last argument, the file store, is null, so the content
                                    // is read from the temp file on disk.
                                    PdfFileSpecification fileSpec = PdfFileSpecification.FileEmbedded(pdfWriter, strTempAttach, strAttachPath, null);
                                    // The first argument is the description shown for the
                                    // attachment in the PDF.
                                    pdfWriter.AddFileAttachment(strAttachPath, fileSpec);

                                    // The temp copy is removed once its content has been embedded.
                                    if (File.Exists(strTempAttach) == true)
                                        File.Delete(strTempAttach);
                                }
                                catch
                                {
                                }
                            }

                            // Closing the stamper writes the finished document, with its embedded
                            // files, to strStamped.
                            pdfStamper.Close();

                            // With attachments, the working PDF is deleted and the stamped file
                            // becomes strFinal. File.Copy without the overwrite flag needs
                            // strFinal to be absent, which the probe delete above ensures. Without
                            // attachments, strFinal already holds the PDF and the stamped copy is
                            // only removed.
                            if (File.Exists(strStamped) == true && emlMapiMsg.Attachments.Count > 0)
                            {
                                if (File.Exists(strPdfTarget) == true)
                                    File.Delete(strPdfTarget);

                                File.Copy(strStamped, strFinal);
                                File.Delete(strStamped);
                            }
                            else if (File.Exists(strStamped) == true)
                            {
                                // Without attachments the stamped copy is not needed, because the
                                // rendered PDF was written straight to strFinal.
                                File.Delete(strStamped);
                            }

                            // The working HTML is removed after a successful run. On an exception
                            // the handler below is reached first, and this delete does not run.
                            if (File.Exists(strHtmlPath) == true)
                                File.Delete(strHtmlPath);

                        }
                        catch (Exception ex)
                        {
                            // The message box shows the source path and the error. The handler for
                            // the whole message is not reached, and the call returns normally.
                            MessageBox.Show(strTreePath + "\n" + ex.Message);
                        }

                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''PRINT MESSAGE
                    else if (iSavingType == 6)
                    {
                        // The print route starts from an EML working copy: folderPath followed
                        // directly by GetString(575), the counter and GetString(994), saved with
                        // DefaultEml. This save is outside the branch's try block.
                        string strEML = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + LocalizedText.GetString(994);

                        // If this save fails, the error is reported by the handler at the end of
                        // the message block and nothing is printed.
                        mailMessage.Save(strEML, Aspose.Email.Mail.SaveOptions.DefaultEml);

                        try
                        {
                            // Everything after this point works on the reloaded copy of the EML.
                            MailMessage myMail = Aspose.Email.Mail.MailMessage.Load(strEML);

                            // The working HTML name matches the one used by the PDF route for the
                            // same counter.
                            string strHtmlPath = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + ".html";

                            // The rendered HTML becomes the body of the wrapped page. The working
                            // file is deleted once printing is done.
                            myMail.Save(strHtmlPath, Aspose.Email.Mail.SaveOptions.DefaultHtml);

                            // The EML working copy is not needed once the HTML exists.
                            if (File.Exists(strEML) == true)
                                File.Delete(strEML);

                            // The rendered HTML is read as raw bytes and decoded as UTF-8 when the
                            // page is built.
                            byte[] htmlData = File.ReadAllBytes(strHtmlPath);

                            // The MAPI form supplies the attachments, which this branch saves to
                            // disk as well as listing by name.
                            MapiMessage emlMapiMsg = MapiMessage.FromMailMessage(myMail);


                            string strAttachedFilesList = string.Empty;

                            // Unlike the PDF route, attachments are written into a folder whose
                            // path is folderPath followed directly by GetString(1035), and the
                            // header lists the names they were saved under.
                            foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                            {
                                string strFilename = string.Empty;

                                if (mapiAttachment.LongFileName != null)
                                    strFilename = mapiAttachment.LongFileName;

                                else if (mapiAttachment.DisplayName != null)
                                    strFilename = mapiAttachment.DisplayName;

                                else if (mapiAttachment.FileName != null)
                                    strFilename = mapiAttachment.FileName;

                                // GetFileName strips any directory part from the chosen name
                                // before it is used under the attachment folder.
                                strFilename = Path.GetFileName(strFilename);

                                //SAVE ATTACHMENT
                                string strAttachDir = folderPath + LocalizedText.GetString(1035);

                                // The folder is created on first use and reused for later messages
                                // that share this folderPath.
                                if (Directory.Exists(strAttachDir) == false)
                                    Directory.CreateDirectory(strAttachDir);

                                // An empty name makes this path the folder plus a trailing
                                // backslash. File.Exists returns false for that, and the length
                                // check below then skips the save.
                                string strAttachPath = strAttachDir + "\\" + strFilename;

                                // A clash is handled by prefixing the counter once. For num 12,
                                // "a.pdf" becomes "12_a.pdf", and the prefixed name is the one
                                // shown in the header.
                                if (File.Exists(strAttachPath) == true)
                                {
                                    strFilename = Convert.ToString(num) + "_" + strFilename;
                                    strAttachPath = strAttachDir + "\\" + strFilename;
                                }

                                //an attachment with no name is not saved, so that the message is still converted
                                if (strFilename.Length > 0)
                                {
                                    // A failing save is not guarded per attachment, so it sends
                                    // the whole branch to its handler and nothing is printed.
                                    mapiAttachment.Save(strAttachPath);

                                    // The header lists each name as saved, followed by a comma.
                                    strAttachedFilesList = strAttachedFilesList + strFilename;
                                    strAttachedFilesList = strAttachedFilesList + ",";

                                }
                            }


                            string strHTML = string.Empty;
                            string strStyle = string.Empty;

                            try
                            {
                                // The header is built as in the other routes. A style lookup that
                                // throws leaves the style empty.
                                strStyle = LocalizedText.GetString(598);
                            }
                            catch
                            {
                            }

                            //START HEADER
                            strHTML = LocalizedText.GetString(609) + strStyle + LocalizedText.GetString(753);

                            //SENT TIME
                            try
                            {
                                // Each row is guarded on its own, so a field that throws drops
                                // only its row.
                                if (myMail.Date.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(784) + myMail.Date.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SENDER
                            try
                            {
                                // The sender row is written only when From's text is not empty.
                                if (myMail.From.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(826) + myMail.From.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //RECIPIENT
                            try
                            {
                                // The To row uses the collection's ToString text.
                                if (myMail.To.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(847) + myMail.To.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //CC
                            try
                            {
                                // CC and BCC rows depend on the collection count, not on the text
                                // length.
                                if (myMail.CC.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(864) + myMail.CC.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //BCC
                            try
                            {
                                // The BCC row appears only when the collection is not empty.
                                if (myMail.Bcc.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(881) + myMail.Bcc.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SUBJECT
                            try
                            {
                                // A null subject drops only the subject row.
                                if (myMail.Subject.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(900) + myMail.Subject.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //ATTACHED FILES
                            if (strAttachedFilesList.Length > 0)
                                strHTML = strHTML + LocalizedText.GetString(927) + strAttachedFilesList + LocalizedText.GetString(805);

                            //END HEADER
                            strHTML = strHTML + LocalizedText.GetString(960);

                            //BODY
                            strHTML = strHTML + Encoding.UTF8.GetString(htmlData);

                            // The page ends with the same closing string as the other routes.
                            strHTML = strHTML + LocalizedText.GetString(965);

                            // The wrapped page replaces the message's HTML body, so the printed
                            // output shows the header block above the original content.
                            myMail.HtmlBody = strHTML;

                            // The wrapped page is also written to the working HTML file, which is
                            // deleted after printing.
                            File.WriteAllBytes(strHtmlPath, Encoding.UTF8.GetBytes(strHTML));


                            string strFinal = string.Empty;
                            string strFileName = string.Empty;

                            // The printed file's name is built from the reloaded copy.
                            strFileName = BuildFileName(myMail, num, strTreePath);
                            // The printed output uses the suffix returned by GetString(1058).
                            strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(1058);


                            // A clash appends "_num" once, just as the other branches do.
                            if (File.Exists(strFinal) == true)
                            {

                                strFinal = string.Empty;
                                strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(1058);
                            }


                            // The probe create tests the name before MailPrinter writes to it.
                            try
                            {

                                FileStream fs = System.IO.File.Create(strFinal);
                                fs.Close();
                            }
                            catch
                            {

                            }

                            // If the probe file exists it is removed so the printer writes to a
                            // path that is free.
                            if (File.Exists(strFinal) == true)
                                File.Delete(strFinal);

                            else
                            {
                                // If the probe failed, the name falls back to the counter and the
                                // suffix.
                                strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(1058);
                            }

                            // Aspose.Email's MailPrinter writes the message, with the replaced
                            // HTML body, to strFinal.
                            MailPrinter mailPrinter = new MailPrinter();
                            // None selects no extra message formatting flags.
                            mailPrinter.FormattingFlags = MessageFormattingFlags.None;
                            // The output format is the default value of the PrintFormat enum.
                            mailPrinter.Print(myMail, strFinal, default(PrintFormat));

                            // The working HTML is removed after printing. If printing throws, the
                            // handler below runs and this delete is skipped.
                            if (File.Exists(strHtmlPath) == true)
                                File.Delete(strHtmlPath);

                        }
                        catch (Exception ex)
                        {
                            // Reports the source path and error, and the call then returns
                            // normally.
                            MessageBox.Show(strTreePath + "\n" + ex.Message);
                        }

                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''OFFICE CONVERSION
                    else if (iSavingType == 7)
                    {
                        // This office route follows the print route step for step, including the
                        // EML working copy, saving attachments to disk and the wrapped page. It
                        // then hands the HTML file to officeConverter instead of a printer.
                        string strEML = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + LocalizedText.GetString(994);

                        // This save is outside the branch's try block and reports through the
                        // handler for the whole message.
                        mailMessage.Save(strEML, Aspose.Email.Mail.SaveOptions.DefaultEml);

                        try
                        {
                            // The reloaded copy supplies the HTML, the header fields, the
                            // attachments and the file name.
                            MailMessage myMail = Aspose.Email.Mail.MailMessage.Load(strEML);

                            // The wrapped page in this file is the input of the document
                            // conversion.
                            string strHtmlPath = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + ".html";

                            // Plain HTML is rendered first and later wrapped with the header.
                            myMail.Save(strHtmlPath, Aspose.Email.Mail.SaveOptions.DefaultHtml);

                            // The EML working copy is removed once the HTML exists.
                            if (File.Exists(strEML) == true)
                                File.Delete(strEML);

                            // The rendered HTML is read back to become the page body.
                            byte[] htmlData = File.ReadAllBytes(strHtmlPath);

                            // The MAPI form supplies the attachments for saving and for listing in
                            // the header.
                            MapiMessage emlMapiMsg = MapiMessage.FromMailMessage(myMail);


                            string strAttachedFilesList = string.Empty;

                            // Attachments are saved into the same folder path as in the print
                            // route, and the names they were saved under are listed in the header.
                            foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                            {
                                string strFilename = string.Empty;

                                if (mapiAttachment.LongFileName != null)
                                    strFilename = mapiAttachment.LongFileName;

                                else if (mapiAttachment.DisplayName != null)
                                    strFilename = mapiAttachment.DisplayName;

                                else if (mapiAttachment.FileName != null)
                                    strFilename = mapiAttachment.FileName;

                                // Only the last segment of the chosen name is kept.
                                strFilename = Path.GetFileName(strFilename);

                                //SAVE ATTACHMENT
                                string strAttachDir = folderPath + LocalizedText.GetString(1035);

                                // The attachment folder is created on first use.
                                if (Directory.Exists(strAttachDir) == false)
                                    Directory.CreateDirectory(strAttachDir);

                                // An empty name produces a path that ends in a backslash. It is
                                // skipped by the length check below.
                                string strAttachPath = strAttachDir + "\\" + strFilename;

                                // A clash prefixes the counter once, so for num 12 "a.pdf" becomes
                                // "12_a.pdf".
                                if (File.Exists(strAttachPath) == true)
                                {
                                    strFilename = Convert.ToString(num) + "_" + strFilename;
                                    strAttachPath = strAttachDir + "\\" + strFilename;
                                }

                                //an attachment with no name is not saved, so that the message is still converted
                                if (strFilename.Length > 0)
                                {
                                    // An unguarded failure here ends the branch in its handler,
                                    // and no document is produced.
                                    mapiAttachment.Save(strAttachPath);

                                    // The header lists each name as saved, followed by a comma.
                                    strAttachedFilesList = strAttachedFilesList + strFilename;
                                    strAttachedFilesList = strAttachedFilesList + ",";

                                }
                            }


                            string strHTML = string.Empty;
                            string strStyle = string.Empty;

                            try
                            {
                                // If the style lookup throws, the style is left empty.
                                strStyle = LocalizedText.GetString(598);
                            }
                            catch
                            {
                            }

                            //START HEADER
                            strHTML = LocalizedText.GetString(609) + strStyle + LocalizedText.GetString(753);

                            //SENT TIME
                            try
                            {
                                // Header rows are guarded one by one, as in the other routes.
                                if (myMail.Date.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(784) + myMail.Date.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SENDER
                            try
                            {
                                // The sender row appears only when From's text is not empty.
                                if (myMail.From.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(826) + myMail.From.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //RECIPIENT
                            try
                            {
                                // The To row uses the collection's ToString text.
                                if (myMail.To.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(847) + myMail.To.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //CC
                            try
                            {
                                // CC and BCC rows depend on the collection count.
                                if (myMail.CC.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(864) + myMail.CC.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //BCC
                            try
                            {
                                // The BCC row appears only when the collection is not empty.
                                if (myMail.Bcc.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(881) + myMail.Bcc.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SUBJECT
                            try
                            {
                                // A null subject drops only the subject row.
                                if (myMail.Subject.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(900) + myMail.Subject.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //ATTACHED FILES
                            if (strAttachedFilesList.Length > 0)
                                strHTML = strHTML + LocalizedText.GetString(927) + strAttachedFilesList + LocalizedText.GetString(805);

                            //END HEADER
                            strHTML = strHTML + LocalizedText.GetString(960);

                            //BODY
                            strHTML = strHTML + Encoding.UTF8.GetString(htmlData);

                            // The page ends with the same closing string as the other routes.
                            strHTML = strHTML + LocalizedText.GetString(965);

                            // The message body is replaced with the wrapped page, as in the print
                            // route. The conversion below reads the HTML file, not this property.
                            myMail.HtmlBody = strHTML;

                            // This file, rather than the message object, is what the office
                            // converter reads.
                            File.WriteAllBytes(strHtmlPath, Encoding.UTF8.GetBytes(strHTML));


                            string strFinal = string.Empty;
                            string strFileName = string.Empty;

                            strFileName = BuildFileName(myMail, num, strTreePath);
                            // The document name uses the suffix returned by GetString(1067).
                            strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(1067);


                            // A clash appends "_num" once.
                            if (File.Exists(strFinal) == true)
                            {

                                strFinal = string.Empty;
                                strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(1067);
                            }


                            try
                            {

                                // The probe create tests the name before the converter writes to
                                // it.
                                FileStream fs = System.IO.File.Create(strFinal);
                                fs.Close();
                            }
                            catch
                            {

                            }

                            // If the probe file exists it is removed so the converter's output
                            // lands on a free path.
                            if (File.Exists(strFinal) == true)
                                File.Delete(strFinal);

                            else
                            {
                                // If the probe failed, the name falls back to the counter and the
                                // suffix.
                                strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(1067);
                            }

                            // officeConverter, a form member of SautinSoft's UseOffice type,
                            // converts the HTML file to a document in the HtmlToDoc direction.
                            officeConverter.ConvertFile(strHtmlPath, strFinal, eDirection.HtmlToDoc);

                            // The working HTML is removed after the conversion. On an exception
                            // this delete is skipped.
                            if (File.Exists(strHtmlPath) == true)
                                File.Delete(strHtmlPath);

                        }
                        catch (Exception ex)
                        {
                            // Reports the source path and error, and the call then returns
                            // normally.
                            MessageBox.Show(strTreePath + "\n" + ex.Message);
                        }

                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''OFFICE CONVERSION
                    else if (iSavingType == 8)
                    {
                        // Differs from the previous branch only in its output suffix,
                        // GetString(1076), and in the HtmlToRtf conversion direction. Everything
                        // before the conversion is the same sequence.
                        string strEML = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + LocalizedText.GetString(994);

                        // The EML working copy is saved outside the branch's try block.
                        mailMessage.Save(strEML, Aspose.Email.Mail.SaveOptions.DefaultEml);

                        try
                        {
                            // The rest of the branch works on the reloaded copy.
                            MailMessage myMail = Aspose.Email.Mail.MailMessage.Load(strEML);

                            // The HTML working file name follows the same pattern as the other
                            // routes.
                            string strHtmlPath = folderPath + LocalizedText.GetString(575) + Convert.ToString(num) + ".html";

                            // Plain HTML is rendered first and wrapped later.
                            myMail.Save(strHtmlPath, Aspose.Email.Mail.SaveOptions.DefaultHtml);

                            // The EML working copy is removed once the HTML exists.
                            if (File.Exists(strEML) == true)
                                File.Delete(strEML);

                            // The rendered HTML is read back for the page body.
                            byte[] htmlData = File.ReadAllBytes(strHtmlPath);

                            // The MAPI form supplies the attachments to save and list.
                            MapiMessage emlMapiMsg = MapiMessage.FromMailMessage(myMail);


                            string strAttachedFilesList = string.Empty;

                            // Attachments go into the same folder path as in the print and
                            // document routes.
                            foreach (MapiAttachment mapiAttachment in emlMapiMsg.Attachments)
                            {
                                string strFilename = string.Empty;

                                if (mapiAttachment.LongFileName != null)
                                    strFilename = mapiAttachment.LongFileName;

                                else if (mapiAttachment.DisplayName != null)
                                    strFilename = mapiAttachment.DisplayName;

                                else if (mapiAttachment.FileName != null)
                                    strFilename = mapiAttachment.FileName;

                                // Only the last segment of the chosen name is kept.
                                strFilename = Path.GetFileName(strFilename);

                                //SAVE ATTACHMENT
                                string strAttachDir = folderPath + LocalizedText.GetString(1035);

                                // The attachment folder is created on first use.
                                if (Directory.Exists(strAttachDir) == false)
                                    Directory.CreateDirectory(strAttachDir);

                                // An empty name gives a path ending in a backslash, which the
                                // length check below skips.
                                string strAttachPath = strAttachDir + "\\" + strFilename;

                                // A clash prefixes the counter once, for example "12_a.pdf" for
                                // num 12.
                                if (File.Exists(strAttachPath) == true)
                                {
                                    strFilename = Convert.ToString(num) + "_" + strFilename;
                                    strAttachPath = strAttachDir + "\\" + strFilename;
                                }

                                //an attachment with no name is not saved, so that the message is still converted
                                if (strFilename.Length > 0)
                                {
                                    // An unguarded failure here ends the branch in its handler.
                                    mapiAttachment.Save(strAttachPath);

                                    // The header lists each name as saved, followed by a comma.
                                    strAttachedFilesList = strAttachedFilesList + strFilename;
                                    strAttachedFilesList = strAttachedFilesList + ",";

                                }
                            }


                            string strHTML = string.Empty;
                            string strStyle = string.Empty;

                            try
                            {
                                // If the style lookup throws, the style is left empty.
                                strStyle = LocalizedText.GetString(598);
                            }
                            catch
                            {
                            }

                            //START HEADER
                            strHTML = LocalizedText.GetString(609) + strStyle + LocalizedText.GetString(753);

                            //SENT TIME
                            try
                            {
                                // Header rows are guarded one by one.
                                if (myMail.Date.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(784) + myMail.Date.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SENDER
                            try
                            {
                                // The sender row appears only when its text is not empty.
                                if (myMail.From.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(826) + myMail.From.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //RECIPIENT
                            try
                            {
                                // The To row uses the collection's ToString text.
                                if (myMail.To.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(847) + myMail.To.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //CC
                            try
                            {
                                // CC and BCC rows depend on the collection count.
                                if (myMail.CC.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(864) + myMail.CC.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //BCC
                            try
                            {
                                // The BCC row appears only when the collection is not empty.
                                if (myMail.Bcc.Count > 0)
                                    strHTML = strHTML + LocalizedText.GetString(881) + myMail.Bcc.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //SUBJECT
                            try
                            {
                                // A null subject drops only its row.
                                if (myMail.Subject.ToString().Length > 0)
                                    strHTML = strHTML + LocalizedText.GetString(900) + myMail.Subject.ToString() + LocalizedText.GetString(805);
                            }
                            catch
                            {
                            }

                            //ATTACHED FILES
                            if (strAttachedFilesList.Length > 0)
                                strHTML = strHTML + LocalizedText.GetString(927) + strAttachedFilesList + LocalizedText.GetString(805);

                            //END HEADER
                            strHTML = strHTML + LocalizedText.GetString(960);

                            //BODY
                            strHTML = strHTML + Encoding.UTF8.GetString(htmlData);

                            // The page ends with the same closing string as the other routes.
                            strHTML = strHTML + LocalizedText.GetString(965);

                            // The body is replaced as in the print route. The converter reads the
                            // file written next.
                            myMail.HtmlBody = strHTML;

                            // The wrapped page is written to the working HTML file that the
                            // converter reads.
                            File.WriteAllBytes(strHtmlPath, Encoding.UTF8.GetBytes(strHTML));


                            string strFinal = string.Empty;
                            string strFileName = string.Empty;

                            strFileName = BuildFileName(myMail, num, strTreePath);
                            // Same naming sequence as the other branches, with the suffix from
                            // GetString(1076).
                            strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(1076);


                            // A clash appends "_num" once.
                            if (File.Exists(strFinal) == true)
                            {

                                strFinal = string.Empty;
                                strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(1076);
                            }


                            try
                            {

                                // The probe create tests the name before conversion.
                                FileStream fs = System.IO.File.Create(strFinal);
                                fs.Close();
                            }
                            catch
                            {

                            }

                            // If the probe file exists it is removed before the converter writes.
                            if (File.Exists(strFinal) == true)
                                File.Delete(strFinal);

                            else
                            {
                                // If the probe failed, the name falls back to the counter and the
                                // suffix.
                                strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(1076);
                            }

                            // The converter reads the wrapped HTML file and writes strFinal in the
                            // HtmlToRtf direction.
                            officeConverter.ConvertFile(strHtmlPath, strFinal, eDirection.HtmlToRtf);

                            // The working HTML is removed after a successful conversion.
                            if (File.Exists(strHtmlPath) == true)
                                File.Delete(strHtmlPath);

                        }
                        catch (Exception ex)
                        {
                            // Reports the source path and error, and the call then returns
                            // normally.
                            MessageBox.Show(strTreePath + "\n" + ex.Message);
                        }

                    }
                    //'''''''''''''''''''''''''''''''''''''''''''''''''SAVE MESSAGE AS EML
                    else if (iSavingType == 9)
                    {
                        // Behaves like saving type 2 except that no extra suffix is ever appended
                        // after the probe, so the probed name is the one saved.
                        string strFinal = string.Empty;
                        string strFileName = string.Empty;

                        // The stem comes from mailMessage, the interpreted message, not from a
                        // reloaded copy.
                        strFileName = BuildFileName(mailMessage, num, strTreePath);
                        // The name uses the same GetString(994) suffix as saving type 2.
                        strFinal = folderPath + "\\" + strFileName + LocalizedText.GetString(994);


                        // A clash appends "_num" once, so "Report" becomes "Report_12" for num 12.
                        if (File.Exists(strFinal) == true)
                        {

                            strFinal = string.Empty;
                            strFinal = folderPath + "\\" + strFileName + "_" + Convert.ToString(num) + LocalizedText.GetString(994);
                        }


                        try
                        {

                            // The probe create tests the name, and a failure is swallowed.
                            FileStream fs = System.IO.File.Create(strFinal);
                            fs.Close();
                        }
                        catch
                        {

                        }

                        // If the probe file exists it is deleted so the save can write there.
                        if (File.Exists(strFinal) == true)
                            File.Delete(strFinal);

                        else
                        {
                            // If the probe failed, the name falls back to the counter and the
                            // suffix.
                            strFinal = folderPath + "\\" + Convert.ToString(num) + LocalizedText.GetString(994);
                        }

                        // Written with DefaultEml options. Failures reach the handler below.
                        mailMessage.Save(strFinal, Aspose.Email.Mail.SaveOptions.DefaultEml);
                    }
                #endregion
                }
                catch (Exception ex)
                {
                    // Catches failures of the load, the interpretation and any save left unguarded
                    // inside a branch. It names the source path so the user can tell which message
                    // failed, and the call then returns normally.
                    MessageBox.Show(strTreePath + "\n" + ex.Message);
                }

            }
            catch
            {
            }
        }
        #endregion

    }
}
