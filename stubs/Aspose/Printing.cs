// Stand-in for Aspose.Email's mail printer, a renderer from a commercial library that no
// registry here serves: it draws the message's headers and text onto one page image with
// System.Drawing and saves it as TIFF.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Email.Mail;
using System.Net;
using System.Text.RegularExpressions;

namespace Aspose.Email.Printing
{
    public enum MessageFormattingFlags { None }

    public enum PrintFormat { }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }

        public void Print(MailMessage message, string path, PrintFormat format)
        {
            string text = "Date: " + message.Date + "\nFrom: " + message.From + "\nTo: " + message.To
                + "\nCc: " + message.CC + "\nSubject: " + message.Subject + "\n\n"
                + (message.Mime.TextBody ?? WebUtility.HtmlDecode(Regex.Replace(message.HtmlBody ?? string.Empty, "<[^>]*>", " ")));
            using (Bitmap page = new Bitmap(850, 1100))
            using (Graphics graphics = Graphics.FromImage(page))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            using (FileStream file = File.Create(path))
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.Black, new RectangleF(40, 40, 770, 1020));
                // Saved through a stream: libgdiplus would take a path as written, without Mono's path mapping.
                page.Save(file, ImageFormat.Tiff);
            }
        }
    }
}
