/*
 * Drives the main window with FormDriver through the outputs that leave the mail library: PDF and
 * DOC/RTF through the wkhtmltopdf and soffice replacements, a tar.gz through the Tar replacement,
 * and a gzip-packed mailbox read as input. Each test writes the MailTree sample under a
 * TempFolder, picks an output type by its combo index, and checks what the run leaves, either by
 * the files' leading bytes or by reading them back. The two licence tests set a static
 * UnlockedByTest flag and reset it in a finally block, so a failing run cannot leave later tests
 * unlocked; this works only because the assembly turns off parallel test runs.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Tar;
using iTextSharp.text.pdf;
using Xunit;
using static QuadeRio.Tests.MailOutputTests;

namespace QuadeRio.Tests
{
    /// <summary>The outputs that go through the PDF, Word and archive replacements, and gzip input.</summary>
    public class DocumentAndArchiveTests
    {
        [Fact]
        public void PdfPerMessageWithTheAttachmentEmbedded()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // A file of the attachment's name in the output folder is left alone.
                Directory.CreateDirectory(temp.Sub("out/src"));
                // The file is written after the source is chosen and before Convert. The final
                // assertion reads it back unchanged, so the conversion must embed the attachment
                // in the PDF and not write its own copy over this file.
                File.WriteAllText(temp.Sub("out/src/" + MailTree.Attachment), "mine");
                // Naming index 0 keeps each mailbox's base name, so a.mbox becomes "a" followed by
                // the S(1006) suffix, and the sub folder is mirrored below.
                driver.Convert(6, 0, temp.Sub("out"));

                // Only the first four bytes are compared, which must be the PDF signature; the
                // page content itself is not checked.
                Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(temp.Sub("out/src/a" + S(1006))), 0, 4));
                Assert.True(File.Exists(temp.Sub("out/src/sub/c" + S(1006))));
                PdfReader reader = new PdfReader(temp.Sub("out/src/b" + S(1006)));
                // The attachment is looked up in the catalog's Names tree under EmbeddedFiles, and
                // entry 0 of that array is the first file's name. EndsWith lets the writer put a
                // prefix before the name.
                PdfArray files = reader.Catalog.GetAsDict(PdfName.Names).GetAsDict(PdfName.Embeddedfiles).GetAsArray(PdfName.Names);
                Assert.EndsWith(MailTree.Attachment, files.GetAsString(0).ToString());
                reader.Close();
                Assert.Equal("mine", File.ReadAllText(temp.Sub("out/src/" + MailTree.Attachment)));
            }
        }

        [Fact]
        public void DocAndRtfPerMessage()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                driver.Convert(9, 0, temp.Sub("doc"));
                // The second run reuses the source chosen once. Start asserts that Convert is
                // enabled again before clicking it.
                driver.Convert(10, 0, temp.Sub("rtf"));

                foreach (string name in new[] { "src/a", "src/b", "src/sub/c" })
                {
                    // DOC output must begin with D0 CF 11 E0, the opening bytes of the
                    // compound-file signature that Word 97 files carry. RTF is text and must begin
                    // with "{\rtf".
                    Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(temp.Sub("doc/" + name + S(1067))).Take(4));
                    Assert.StartsWith("{\\rtf", File.ReadAllText(temp.Sub("rtf/" + name + S(1076))));
                }
            }
        }

        [Fact]
        public void TarGzHoldsTheEmlFilesOnlyWhenTheLicenceIsUnlocked()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // This first run has the Tar replacement locked. Type 11 still converts each
                // message, as the file found in the sub folder shows, but no archive may appear
                // next to the destination.
                driver.Convert(11, 0, temp.Sub("locked"));
                Assert.True(File.Exists(temp.Sub("locked/src/sub/c" + S(994))));
                Assert.False(File.Exists(temp.Path + S(63) + "locked" + S(1145)));
                // The refusal is reported, with the destination where the converted files stay.
                Assert.EndsWith(S(200) + temp.Sub("locked").Replace('/', '\\'), driver.Messages[0]);
                // The refusal must not open with S(131), the text that the completion message
                // starts with in the other tests.
                Assert.False(driver.Messages[0].StartsWith(S(131)));

                // The flag is static and shared by every Tar instance, so it is set only around
                // the run that should archive and is cleared in finally even when Convert fails an
                // assertion.
                Chilkat.Tar.UnlockedByTest = true;
                try
                {
                    // A destination that ends in a separator and holds a file of the user's.
                    Directory.CreateDirectory(temp.Sub("out"));
                    File.WriteAllText(temp.Sub("out/keep.txt"), "mine");
                    // The trailing '/' reaches the text box as '\\'. The expected archive name
                    // below is built from plain "out", so the separator must not end up in the
                    // name.
                    driver.Convert(11, 0, temp.Sub("out/"));
                }
                finally
                {
                    Chilkat.Tar.UnlockedByTest = false;
                }
                // The archive goes beside the destination folder, named by the hidden strings.
                string archive = temp.Path + S(63) + "out" + S(1145);
                // First finds the completion message for this destination, since the first run's
                // box is still in Messages. That message must give the archive's path with the
                // '\\' separators the program shows.
                Assert.Equal(S(131) + S(200) + archive.Replace('/', '\\'), driver.Messages.First(m => m.StartsWith(S(131)) && m.Contains("out")));
                Assert.Equal("mine", File.ReadAllText(temp.Sub("out/keep.txt")));
                // No src folder is left in the destination: the converted files must exist only
                // inside the archive, while the user's keep.txt stays.
                Assert.False(Directory.Exists(temp.Sub("out/src")));
                using (TarInputStream tar = new TarInputStream(new GZipStream(File.OpenRead(archive), CompressionMode.Decompress), Encoding.UTF8))
                {
                    // Reads at most 20 entries and stops at the first null, so a damaged archive
                    // cannot loop forever. Entry names start with "out" because the Tar
                    // replacement sets the destination's parent folder as RootPath.
                    string[] names = Enumerable.Range(0, 20).Select(i => tar.GetNextEntry()).TakeWhile(e => e != null).Select(e => e.Name).ToArray();
                    Assert.Contains("out/src/a" + S(994), names);
                    Assert.Contains("out/src/b" + S(994), names);
                    Assert.Contains("out/src/sub/c" + S(994), names);
                }
                File.Delete(archive);
            }
        }

        [Fact]
        public void GzipMailboxIsReadOnlyWhenTheLicenceIsUnlocked()
        {
            using (TempFolder temp = new TempFolder())
            {
                string source = MailTree.Write(temp.Path);
                // The packed mailbox sits in src next to a.mbox and b.mbox. Its gzip stream is
                // closed before any driver reads the folder.
                using (FileStream file = File.Create(Path.Combine(source, "z.mbox.gz")))
                using (GZipStream gzip = new GZipStream(file, CompressionMode.Compress))
                {
                    byte[] message = Encoding.ASCII.GetBytes(MailTree.Message("Erin <erin@example.com>", "Packed", "\nPacked text.\n"));
                    gzip.Write(message, 0, message.Length);
                }

                // This is the Gzip replacement's own flag, separate from Tar's, and it is likewise
                // cleared in finally.
                Chilkat.Gzip.UnlockedByTest = true;
                try
                {
                    using (FormDriver driver = new FormDriver())
                    {
                        driver.ChooseSource(source);
                        driver.Convert(2, 0, temp.Sub("unlocked"));
                    }
                }
                finally
                {
                    Chilkat.Gzip.UnlockedByTest = false;
                }
                // Naming 0 keeps the base name without its last extension, so z.mbox.gz gives
                // "z.mbox" plus the S(994) suffix, and the file must parse back with the packed
                // subject.
                Assert.Equal("Packed", MimeKit.MimeMessage.Load(temp.Sub("unlocked/src/z.mbox" + S(994))).Subject);

                using (FormDriver driver = new FormDriver())
                {
                    driver.ChooseSource(source);
                    driver.Convert(2, 0, temp.Sub("locked"));
                }
                // With the flag cleared, the packed mailbox gives no file, and only a and b remain
                // in src. GetFiles leaves out the sub folder.
                Assert.Equal(new[] { "a" + S(994), "b" + S(994) }, Directory.GetFiles(temp.Sub("locked/src")).Select(Path.GetFileName).OrderBy(n => n));
            }
        }
    }
}
