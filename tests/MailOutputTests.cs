/*
 * Checks, one test each, the output types written through the mail library by driving the main
 * window with FormDriver over the MailTree sample, then reading the results back with MimeKit,
 * MsgReader or plain text. S turns a string id into the program's own text, and RuleTests and
 * DocumentAndArchiveTests import it with using static, so expected suffixes and message-box texts
 * come from the same source as the program's. Output type and naming are chosen by combo index,
 * and a naming of -1 leaves the naming combo untouched.
 */
using System;
using System.IO;
using System.Linq;
using Bootstrap;
using MimeKit;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>The outputs that go through the mail library: one test each.</summary>
    public class MailOutputTests
    {
        internal static string S(int id)
        {
            return LocalizedText.GetString(id);
        }

        [Fact]
        public void PstHoldsTheSourceFolderTreeAndEveryMessage()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                string pst = temp.Sub("out.pst");
                // The destination here is a file path, not a folder.
                driver.Convert(0, -1, pst);

                string[] lines = File.ReadAllLines(pst);
                // Keeps only folder lines and Subject lines, in file order. Each folder, given as
                // a relative path with '\\', must come before its messages' subjects, so src is
                // followed by both Report messages and src\\sub by Minutes.
                Assert.Equal(new[] { "src", "Subject: Report", "Subject: Report", "src\\sub", "Subject: Minutes" },
                    lines.Where(line => line.StartsWith("src") || line.StartsWith("Subject: ")));
                // The first box must be the completion message: S(131), then S(200), then the
                // destination in the program's '\\' form.
                Assert.Equal(S(131) + S(200) + pst.Replace('/', '\\'), driver.Messages[0]);
            }
        }

        [Fact]
        public void MsgMirrorsTheFolderTreeWithThePickedNaming()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                driver.Convert(1, 1, temp.Sub("out"));

                // Subject_Day_Month_Year; the second "Report" of the day takes "_" and its number.
                string root = temp.Sub("out/src");
                Assert.Equal(new[] { "Report_2_3_2020" + S(557), "Report_2_3_2020_1" + S(557) },
                    Directory.GetFiles(root).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
                // The "_1" file must be b.mbox, as its sender and single attachment show, so the
                // numbering for a repeated name follows the source order a, then b.
                using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(Path.Combine(root, "Report_2_3_2020_1" + S(557))))
                {
                    Assert.Equal("Report", msg.Subject);
                    Assert.Equal("carol@example.com", msg.Sender.Email);
                    Assert.Equal(MailTree.Attachment, ((MsgReader.Outlook.Storage.Attachment)msg.Attachments.Single()).FileName);
                }
                // The sub folder is mirrored under the destination's own src folder.
                using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(Path.Combine(root, "sub", "Minutes_2_3_2020" + S(557))))
                    Assert.Equal("Minutes", msg.Subject);
            }
        }

        [Fact]
        public void EmlAndEmlxParseBack()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // Naming 10 is a running count from 0 in listing order, so a is 0, b is 1 and
                // sub/c is 2. The count does not restart inside a sub folder.
                driver.Convert(2, 10, temp.Sub("eml"));
                driver.Convert(3, 10, temp.Sub("emlx"));

                Assert.Equal("Report", MimeMessage.Load(temp.Sub("eml/src/1" + S(994))).Subject);
                Assert.Equal("Minutes", MimeMessage.Load(temp.Sub("eml/src/sub/2" + S(994))).Subject);
                // EMLX names take S(1003) after S(994) and must still parse with MimeKit. File 1
                // is b.mbox, the one with the attachment.
                Assert.Equal(MailTree.Attachment, MimeMessage.Load(temp.Sub("emlx/src/1" + S(994) + S(1003))).Attachments.Single().ContentDisposition.FileName);
                Assert.Equal("Minutes", MimeMessage.Load(temp.Sub("emlx/src/sub/2" + S(994) + S(1003))).Subject);
            }
        }

        [Fact]
        public void HtmlHasTheHeaderBlockAndTheBodyAndMhtmlParsesBack()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                driver.Convert(4, 0, temp.Sub("html"));
                driver.Convert(7, 0, temp.Sub("mhtml"));

                string html = File.ReadAllText(temp.Sub("html/src/a.html"));
                // The page must open with these four strings in this order, so nothing may be
                // written before the header block.
                Assert.StartsWith(S(609) + S(598) + S(753) + S(784), html);
                Assert.Contains(S(900) + "Report" + S(805) + S(960), html);
                Assert.Contains("From the start of the quarter.", html);
                // No "&lt;" may appear, so text such as the angle-bracketed sender address must
                // not come out entity-escaped.
                Assert.DoesNotContain("&lt;", html);
                // b's page lists the attachment name between S(927) and a comma followed by
                // S(805).
                Assert.Contains(S(927) + MailTree.Attachment + "," + S(805), File.ReadAllText(temp.Sub("html/src/b.html")));
                Assert.True(File.Exists(temp.Sub("html/src/sub/c.html")));

                // The MHTML page is loaded as a MIME message, and its subject and HTML body must
                // carry the source message's text.
                MimeMessage page = MimeMessage.Load(temp.Sub("mhtml/src/sub/c.mhtml"));
                Assert.Equal("Minutes", page.Subject);
                Assert.Contains("The minutes.", page.HtmlBody);
            }
        }

        [Fact]
        public void MboxHoldsEachFoldersMessagesInMboxrdForm()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // As an earlier run left it: the folder's own writer is used all the same.
                Directory.CreateDirectory(temp.Sub("out/src/sub"));
                File.WriteAllText(temp.Sub("out/src/sub/sub.mbox"), "");
                // Type 5 writes one mbox per source folder, named after that folder: src.mbox in
                // out/src and sub.mbox in out/src/sub.
                driver.Convert(5, -1, temp.Sub("out"));

                Assert.Equal(new[] { "Report", "Report" }, ReadMbox(temp.Sub("out/src/src.mbox")));
                Assert.Equal(new[] { "Minutes" }, ReadMbox(temp.Sub("out/src/sub/sub.mbox")));
                // In mboxrd form a body line starting with "From " gets a '>' put before it, so
                // a's "From the start of the quarter." line must appear quoted.
                Assert.Contains("\n>From the start of the quarter.\n", File.ReadAllText(temp.Sub("out/src/src.mbox")));
            }
        }

        private static string[] ReadMbox(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                MimeParser parser = new MimeParser(file, MimeFormat.Mbox);
                // Parses at most 10 messages, checking for end of stream before each one, and
                // returns their subjects in order. The cap stops a parser that never reaches the
                // end from looping forever.
                return Enumerable.Range(0, 10).TakeWhile(i => !parser.IsEndOfStream).Select(i => parser.ParseMessage().Subject).ToArray();
            }
        }

        [Fact]
        public void ImageIsATiffPerMessageAndTheAttachmentIsSavedBeside()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                driver.Convert(8, 0, temp.Sub("out"));

                foreach (string name in new[] { "src/a", "src/b", "src/sub/c" })
                    Assert.Equal(new byte[] { 0x49, 0x49, 0x2A, 0 }, File.ReadAllBytes(temp.Sub("out/" + name + S(1058))).Take(4));
                // b's attachment must be saved, with its decoded text, in a folder named src
                // followed by S(1035), next to the images.
                Assert.Equal(MailTree.AttachmentText, File.ReadAllText(temp.Sub("out/src" + S(1035) + "/" + MailTree.Attachment)));
            }
        }
    }
}
