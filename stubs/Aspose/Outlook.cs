// Replacement for Aspose.Email's Outlook message classes, a commercial library that no registry
// here serves: only the members the program calls, over the MimeKit message of MailMessage.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mail;
using MimeKit;

namespace Aspose.Email.Outlook
{
    public class MapiMessage
    {
        internal readonly MailMessage Message;

        private MapiMessage(MailMessage message)
        {
            Message = message;
            Attachments = message.Mime.Attachments.OfType<MimePart>().Select(part => new MapiAttachment(part)).ToList();
        }

        /// <summary>
        /// This stub gives a fixed class, whereas Aspose reports the message's own class.
        /// </summary>
        public string MessageClass { get { return "IPM.Note"; } }
        public List<MapiAttachment> Attachments { get; private set; }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage(message);
        }
    }

    public class MapiAttachment
    {
        private readonly MimePart part;

        internal MapiAttachment(MimePart part)
        {
            this.part = part;
        }

        public string LongFileName { get { return part.FileName; } }
        public string DisplayName { get { return part.ContentType.Name; } }
        public string FileName { get { return part.ContentDisposition == null ? null : part.ContentDisposition.FileName; } }

        /// <summary>Writes the decoded content.</summary>
        public void Save(string path)
        {
            using (FileStream file = File.Create(path))
                part.Content.DecodeTo(file);
        }
    }

    public class MailMessageInterpretorFactory
    {
        public static readonly MailMessageInterpretorFactory Instance = new MailMessageInterpretorFactory();

        /// <summary>
        /// This stub ignores messageClass, whereas Aspose picks the interpreter by class.
        /// </summary>
        public MailMessageInterpretor GetIntepretor(string messageClass)
        {
            return new MailMessageInterpretor();
        }
    }

    public class MailMessageInterpretor
    {
        public MailMessage Interpret(MapiMessage message)
        {
            return message.Message;
        }
    }
}
