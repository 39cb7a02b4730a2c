// Replacement for Aspose.Email's MailMessage and SaveOptions, a commercial library that no
// registry here serves: only the members the program calls, handing on to MimeKit for MIME,
// MsgKit for writing Outlook MSG files and MsgReader for reading them back.
using System;
using System.IO;
using System.Linq;
using MimeKit;
using MimeKit.Text;
using OutlookMessage = MsgReader.Outlook.Storage.Message;
using OutlookRecipientType = MsgReader.Outlook.RecipientType;

namespace Aspose.Email.Mail
{
    public class SaveOptions
    {
        /// <summary>
        /// These four objects carry no settings and differ only by reference. Save picks a format
        /// by comparing against them, so any other SaveOptions instance writes MIME. Aspose's save
        /// options carry their own format settings.
        /// </summary>
        public static readonly SaveOptions DefaultEml = new SaveOptions();
        public static readonly SaveOptions DefaultMsgUnicode = new SaveOptions();
        public static readonly SaveOptions DefaultHtml = new SaveOptions();
        public static readonly SaveOptions DefaultMhtml = new SaveOptions();
    }

    public class MailMessage
    {
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        internal readonly MimeMessage Mime;

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
            HtmlBody = mime.HtmlBody;
        }

        public string Subject { get { return Mime.Subject; } }
        public InternetAddressList From { get { return Mime.From; } }
        public DateTime Date { get { return Mime.Date.DateTime; } }
        public InternetAddressList To { get { return Mime.To; } }
        public InternetAddressList CC { get { return Mime.Cc; } }
        public InternetAddressList Bcc { get { return Mime.Bcc; } }
        /// <summary>
        /// In this stub this is a plain property that does not change Mime. EML output, mbox output
        /// and the PST stub all keep the loaded body. In Aspose, setting HtmlBody sets the
        /// message's HTML body.
        /// </summary>
        public string HtmlBody { get; set; }

        /// <summary>
        /// Reads an Outlook MSG file, told by its compound-file signature, or else a MIME message;
        /// MimeKit skips a leading mbox "From " line. A file without a single header holds no
        /// message and throws.
        /// </summary>
        public static MailMessage Load(string path)
        {
            byte[] head = new byte[CompoundFileSignature.Length];
            using (FileStream file = File.OpenRead(path))
                file.Read(head, 0, head.Length);
            MimeMessage mime = head.SequenceEqual(CompoundFileSignature) ? ReadOutlookMessage(path) : MimeMessage.Load(path);
            if (mime.Headers.Count == 0)
                throw new FormatException(path + " holds no mail message.");
            return new MailMessage(mime);
        }

        private static MimeMessage ReadOutlookMessage(string path)
        {
            using (OutlookMessage msg = new OutlookMessage(path))
            {
                MimeMessage mime = new MimeMessage();
                if (msg.Sender != null)
                    mime.From.Add(new MailboxAddress(msg.Sender.DisplayName, msg.Sender.Email));
                foreach (var recipient in msg.Recipients)
                {
                    InternetAddressList list = recipient.Type == OutlookRecipientType.Cc ? mime.Cc
                        : recipient.Type == OutlookRecipientType.Bcc ? mime.Bcc : mime.To;
                    list.Add(new MailboxAddress(recipient.DisplayName, recipient.Email));
                }
                mime.Subject = msg.Subject ?? string.Empty;
                if (msg.SentOn.HasValue)
                    mime.Date = msg.SentOn.Value;
                BodyBuilder body = new BodyBuilder { TextBody = msg.BodyText, HtmlBody = msg.BodyHtml };
                foreach (var attachment in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                    body.Attachments.Add(attachment.FileName, attachment.Data);
                mime.Body = body.ToMessageBody();
                return mime;
            }
        }

        /// <summary>The HTML body, or the text body made HTML.</summary>
        private string HtmlText()
        {
            return HtmlBody ?? "<html><body>" + new TextToHtml().Convert(Mime.TextBody ?? string.Empty) + "</body></html>";
        }

        public void Save(string path, SaveOptions options)
        {
            if (options == SaveOptions.DefaultMsgUnicode)
                SaveOutlookMessage(path);
            else if (options == SaveOptions.DefaultHtml)
                File.WriteAllText(path, HtmlText());
            else if (options == SaveOptions.DefaultMhtml)
                SaveMhtml(path);
            else
                Mime.WriteTo(path);
        }

        private void SaveOutlookMessage(string path)
        {
            MailboxAddress sender = Mime.From.Mailboxes.FirstOrDefault() ?? new MailboxAddress(string.Empty, string.Empty);
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(sender.Address, sender.Name), Mime.Subject ?? string.Empty))
            {
                foreach (MailboxAddress to in Mime.To.Mailboxes)
                    email.Recipients.AddTo(to.Address, to.Name);
                foreach (MailboxAddress cc in Mime.Cc.Mailboxes)
                    email.Recipients.AddCc(cc.Address, cc.Name);
                foreach (MailboxAddress bcc in Mime.Bcc.Mailboxes)
                    email.Recipients.AddBcc(bcc.Address, bcc.Name);
                email.SentOn = Mime.Date.UtcDateTime;
                email.BodyText = Mime.TextBody;
                email.BodyHtml = HtmlBody;
                foreach (MimePart part in Mime.Attachments.OfType<MimePart>())
                {
                    MemoryStream content = new MemoryStream();
                    part.Content.DecodeTo(content);
                    content.Position = 0;
                    email.Attachments.Add(content, part.FileName);
                }
                email.Save(path);
            }
        }

        /// <summary>MHTML: the message's headers over a multipart/related body that holds the page.</summary>
        private void SaveMhtml(string path)
        {
            MimeMessage page = new MimeMessage();
            page.From.AddRange(Mime.From);
            page.To.AddRange(Mime.To);
            page.Cc.AddRange(Mime.Cc);
            page.Subject = Mime.Subject ?? string.Empty;
            page.Date = Mime.Date;
            Multipart related = new Multipart("related");
            related.Add(new TextPart(TextFormat.Html) { Text = HtmlText() });
            page.Body = related;
            page.WriteTo(path);
        }
    }
}
