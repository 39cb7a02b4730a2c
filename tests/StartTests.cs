/*
 * Checks the window as it opens: a title padded with leading spaces and a disabled Convert button.
 * It then calls SelectSourceFolder directly, without Next, so the listed paths, the three grid
 * rows and the re-enabled Convert button must come from choosing the folder alone. Paths are
 * listed with '\\' separators in the order a.mbox, b.mbox, sub\\c.mbox.
 */
using System.Windows.Forms;
using Xunit;

namespace QuadeRio.Tests
{
    public class StartTests
    {
        [Fact]
        public void OpensAtStepOneAndListsEveryFileUnderTheChosenFolder()
        {
            using (TempFolder temp = new TempFolder())
            using (FormDriver driver = new FormDriver())
            {
                Assert.StartsWith("  ", driver.Form.Text);
                Assert.Equal("MBOX Converter", driver.Form.Text.Trim());
                Assert.False(driver.Find<Button>("convertButton").Enabled);

                string source = MailTree.Write(temp.Path);
                driver.Form.SelectSourceFolder(source);

                string listed = source.Replace('/', '\\') + "\\";
                Assert.Equal(new[] { listed + "a.mbox", listed + "b.mbox", listed + "sub\\c.mbox" }, driver.Form.srcMboxFiles.ToArray());
                Assert.Equal(3, driver.Find<DataGridView>("fileGrid").Rows.Count);
                Assert.True(driver.Find<Button>("convertButton").Enabled);
            }
        }
    }
}
