// Replacement for Aspose.Email's mbox writers, a commercial library that no registry here
// serves: MboxrdStorageWriter writes messages in mboxrd form.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Email.Mail;
using MimeKit;

namespace Aspose.Email.Formats.Mbox
{
    public abstract class MboxStorageWriter : IDisposable
    {
        public abstract void WriteMessage(MailMessage message);

        public abstract void Dispose();
    }

    public class MboxrdStorageWriter : MboxStorageWriter
    {
        private static readonly Regex FromLine = new Regex("^>*From ");
        private readonly StreamWriter writer;

        /// <summary>Creates the file at once, or opens it to append to.</summary>
        public MboxrdStorageWriter(string path, bool append)
        {
            writer = new StreamWriter(new FileStream(path, append ? FileMode.Append : FileMode.Create));
            writer.NewLine = "\n";
        }

        /// <summary>
        /// Appends a "From " separator line and the message, where every line that starts with
        /// "From " after any number of '>' gets one more '>'.
        /// </summary>
        public override void WriteMessage(MailMessage message)
        {
            MailboxAddress sender = message.Mime.From.Mailboxes.FirstOrDefault();
            DateTime date = message.Mime.Date.UtcDateTime;
            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "From {0} {1:ddd MMM} {2,2} {1:HH:mm:ss yyyy}",
                sender == null ? "MAILER-DAEMON" : sender.Address, date, date.Day));
            using (StringReader reader = new StringReader(message.Mime.ToString()))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    writer.WriteLine(FromLine.IsMatch(line) ? ">" + line : line);
            }
            writer.WriteLine();
        }

        public override void Dispose()
        {
            writer.Dispose();
        }
    }
}
