using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadeRio.Tests
{
    /// <summary>
    /// Drives the main window as the program makes it: the source chosen through the method that
    /// browseButton calls, the output type and naming picked in the combos, the destination set,
    /// Convert clicked and the worker awaited. Every message box is closed, and its text kept.
    /// </summary>
    sealed class FormDriver : IDisposable
    {
        public readonly frmMainControl Form = Program.CreateMainForm();
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer boxCloser = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly HashSet<Form> seenBoxes = new HashSet<Form>();

        public FormDriver()
        {
            boxCloser.Tick += delegate { CloseMessageBoxes(); };
            boxCloser.Start();
            Form.Show();
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        /// <summary>Step 1 and Next.</summary>
        public void ChooseSource(string folder)
        {
            Form.SelectSourceFolder(folder);
            Find<Button>("convertButton").PerformClick();
        }

        /// <summary>Step 2: Convert, and waits for the worker to end.</summary>
        public void Convert(int outputType, int naming, string destination)
        {
            Start(outputType, naming, destination);
            WaitForWorker();
        }

        /// <summary>Step 2: Convert. Until the test pumps messages, the worker waits at its first file.</summary>
        public void Start(int outputType, int naming, string destination)
        {
            Find<ComboBox>("outputTypeCombo").SelectedIndex = outputType;
            if (naming >= 0)
                Find<ComboBox>("fileNameFormatCombo").SelectedIndex = naming;
            Find<TextBox>("destinationTextBox").Text = destination.Replace('/', '\\');
            Assert.True(Find<Button>("convertButton").Enabled, "Convert is disabled after: " + string.Join(" | ", Messages));
            Find<Button>("convertButton").PerformClick();
        }

        public void WaitForWorker()
        {
            // Hidden meanwhile, so that this thread paints nothing while the worker paints its
            // message boxes: libgdiplus under Mono can crash when two threads paint at once.
            Form.Hide();
            DateTime limit = DateTime.Now.AddMinutes(5);
            while (Form.Converting)
            {
                Assert.True(DateTime.Now < limit, "the conversion did not end; open: "
                    + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : " (hidden)"))));
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Form.Show();
            Application.DoEvents();
        }

        private void CloseMessageBoxes()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                if (seenBoxes.Add(box))
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                // Asked again on every tick until it is gone.
                if (box.IsHandleCreated && box.Visible)
                    box.BeginInvoke(new Action(() => { if (box.Visible) box.Close(); }));
            }
        }

        public void Dispose()
        {
            boxCloser.Dispose();
            Form.Dispose();
        }
    }

    /// <summary>A folder the test writes, removed afterwards.</summary>
    sealed class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "quaderio-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string Sub(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// The source tree: "src" with two mailboxes of one subject and day (b.mbox with an
    /// attachment), and "src/sub" with a third.
    /// </summary>
    static class MailTree
    {
        public const string Attachment = "notes.txt";
        public const string AttachmentText = "attached notes";

        public static string Write(string root)
        {
            string source = System.IO.Path.Combine(root, "src");
            Directory.CreateDirectory(System.IO.Path.Combine(source, "sub"));
            File.WriteAllText(System.IO.Path.Combine(source, "a.mbox"), Message("Alice <alice@example.com>", "Report",
                "Content-Type: text/plain\n\nHello Bob,\nFrom the start of the quarter.\n"));
            File.WriteAllText(System.IO.Path.Combine(source, "b.mbox"), Message("Carol <carol@example.com>", "Report",
                "Content-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain\n\nSee the notes.\n--b1\n"
                + "Content-Type: text/plain; name=\"" + Attachment + "\"\nContent-Disposition: attachment; filename=\"" + Attachment + "\"\n"
                + "Content-Transfer-Encoding: base64\n\n" + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(AttachmentText)) + "\n--b1--\n"));
            File.WriteAllText(System.IO.Path.Combine(source, "sub", "c.mbox"), Message("Dave <dave@example.com>", "Minutes",
                "Content-Type: text/plain\n\nThe minutes.\n"));
            return source;
        }

        public static string Message(string from, string subject, string body)
        {
            return "From sender@example.com Mon Mar  2 09:05:07 2020\nFrom: " + from + "\nTo: Bob <bob@example.com>\nSubject: " + subject
                + "\nDate: Mon, 02 Mar 2020 09:05:07 +0000\nMIME-Version: 1.0\n" + body;
        }
    }
}
