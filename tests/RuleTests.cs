/*
 * Tests the rules the conversions rest on, each with a fresh window and temp folder: the eleven
 * naming choices traced on a.mbox, cancelling by button or by closing the window, refusing to
 * start without a destination, stopping after twenty-five files, and skipping a file that holds no
 * message. Most runs write type 2, so results can be checked by file name plus S(994). The cancel
 * and missing-destination tests call FormDriver.Start instead of Convert, so the test can act
 * before the worker gets past its first file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static QuadeRio.Tests.MailOutputTests;

namespace QuadeRio.Tests
{
    /// <summary>The rules the conversions rest on: naming, cancel, the trial limit and bad input.</summary>
    public class RuleTests
    {
        // Message a.mbox: "Alice" <alice@example.com>, "Report", 2 March 2020 9:05:07.
        [Theory]
        [InlineData(0, "a")]
        [InlineData(1, "Report_2_3_2020")]
        [InlineData(2, "_Alice_ _alice@example.com__Report_2020_3_2")]
        [InlineData(3, "_Alice_ _alice@example.com__Report_2_3_2020")]
        [InlineData(4, "2_3_2020__Alice_ _alice@example.com__Report")]
        [InlineData(5, "2020_3_2 9_5_7__Alice_ _alice@example.com__Report")]
        [InlineData(6, "2020_3_2_95")]
        [InlineData(7, "_Alice_ _alice@example.com__2020_3_2_95")]
        [InlineData(8, "3_2_2020_Report__Alice_ _alice@example.com_")]
        [InlineData(9, "2020_3_2__Alice_ _alice@example.com__Report")]
        [InlineData(10, "0")]
        public void NamingConventionNamesTheFile(int naming, string name)
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // In the expected names, the sender's quotes and angle brackets come out as '_',
                // and date parts carry no leading zero. For example, 2 March 2020 reads 2_3_2020
                // or 2020_3_2.
                driver.Convert(2, naming, temp.Sub("out"));

                // Only a.mbox's name is checked; on failure the message lists what was written.
                Assert.True(File.Exists(temp.Sub("out/src/" + name + S(994))), string.Join(", ", Directory.GetFiles(temp.Sub("out/src"))));
            }
        }

        [Fact]
        public void CancelStopsBeforeTheNextFileAndClosingOnlyCancels()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                driver.Start(2, 10, temp.Sub("out"));
                // Start returns while the worker still waits at its first file, since no messages
                // have been pumped yet. Clicking Cancel now must stop it before anything is
                // written.
                driver.Find<Button>("cancelButton").PerformClick();
                driver.WaitForWorker();
                // The cancel message is S(92), then S(200), then the destination.
                Assert.Equal(S(92) + S(200) + temp.Sub("out").Replace('/', '\\'), driver.Messages[0]);
                Assert.False(File.Exists(temp.Sub("out/src/1" + S(994))));

                driver.Start(2, 10, temp.Sub("closed"));
                // Closing the window during a conversion must cancel it like the button does and
                // leave the form alive.
                driver.Form.Close();
                driver.WaitForWorker();
                Assert.False(driver.Form.IsDisposed);
                // Messages still holds the first run's box, so this cancel message is looked for
                // with Contains.
                Assert.Contains(S(92) + S(200) + temp.Sub("closed").Replace('/', '\\'), driver.Messages);
                Assert.False(File.Exists(temp.Sub("closed/src/1" + S(994))));

                driver.Find<Button>("cancelButton").PerformClick();
                // Once no conversion runs, Cancel closes the window, and the form must then be
                // disposed.
                Assert.True(driver.Form.IsDisposed);
            }
        }

        [Fact]
        public void ConvertWithoutADestinationStartsNothing()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseSource(MailTree.Write(temp.Path));
                // The destination is a single space. Start can click Convert, but the program must
                // show exactly one box, start no worker and leave the combos enabled.
                driver.Start(2, 0, " ");

                Assert.False(driver.Form.Converting);
                Assert.Single(driver.Messages);
                Assert.True(driver.Find<ComboBox>("outputTypeCombo").Enabled);
            }
        }

        [Fact]
        public void TrialConvertsTwentyFiveFilesThenShowsItsNotice()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                string source = temp.Sub("src");
                Directory.CreateDirectory(source);
                // Writes 26 mailboxes, m00 to m25, which is one past the limit. Naming 10 numbers
                // the outputs 0 to 24.
                for (int i = 0; i < 26; i++)
                    File.WriteAllText(Path.Combine(source, "m" + i.ToString("00") + ".mbox"), MailTree.Message("Alice <alice@example.com>", "M" + i, "\nText.\n"));
                driver.ChooseSource(source);
                driver.Convert(2, 10, temp.Sub("out"));

                Assert.Equal(Enumerable.Range(0, 25).Select(i => i + S(994)).OrderBy(n => n),
                    Directory.GetFiles(temp.Sub("out/src")).Select(Path.GetFileName).OrderBy(n => n));
                // The second message box must be the trial notice S(267).
                Assert.Equal(S(267), driver.Messages[1]);
            }
        }

        [Fact]
        public void FileWithoutAMailMessageIsSkippedAndReported()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                string source = MailTree.Write(temp.Path);
                // junk.txt is listed as a source file but holds no message.
                File.WriteAllText(Path.Combine(source, "junk.txt"), "This is not a mail message.\n");
                driver.ChooseSource(source);
                driver.Convert(2, 0, temp.Sub("out"));

                Assert.Equal(new[] { "a" + S(994), "b" + S(994) }, Directory.GetFiles(temp.Sub("out/src")).Select(Path.GetFileName).OrderBy(n => n));
                Assert.True(File.Exists(temp.Sub("out/src/sub/c" + S(994))));
                // junk.txt gives no output while the other mailboxes still convert. A box must
                // begin with its path in '\\' form followed by a newline.
                Assert.Contains(driver.Messages, m => m.StartsWith(Path.Combine(source, "junk.txt").Replace('/', '\\') + "\n"));
            }
        }
    }
}
