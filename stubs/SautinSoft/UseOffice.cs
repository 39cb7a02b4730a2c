// Replacement for SautinSoft's UseOffice, which drives Microsoft Word, missing on these
// machines: it hands on to LibreOffice (soffice) to turn an HTML file into DOC or RTF. Paths
// reach it with '\\' separators, which only Mono's own file calls map, so soffice is handed
// them with '/'.
using System;
using System.Diagnostics;
using System.IO;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection { HtmlToRtf = 19, HtmlToDoc = 21 }

        public string Serial { get; set; }

        /// <summary>0 when soffice is on the PATH, 4 when it is not.</summary>
        public int InitWord()
        {
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator))
            {
                if (File.Exists(Path.Combine(folder, "soffice")))
                    return 0;
            }
            return 4;
        }

        /// <summary>Converts the HTML file; 0 on success, non-zero else.</summary>
        public int ConvertFile(string inputFilePath, string outputFilePath, eDirection direction)
        {
            string format = direction == eDirection.HtmlToDoc ? "doc:MS Word 97" : "rtf:Rich Text Format";
            string input = inputFilePath.Replace('\\', '/');
            string outputFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(outputFolder);
            try
            {
                ProcessStartInfo start = new ProcessStartInfo("soffice", "--headless --infilter=\"HTML (StarWriter)\" --convert-to \""
                    + format + "\" --outdir \"" + outputFolder + "\" \"" + input + "\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                using (Process process = Process.Start(start))
                {
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }
                string result = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(input) + "." + format.Substring(0, 3));
                if (!File.Exists(result))
                    return 1;
                File.Move(result, outputFilePath);
                return 0;
            }
            finally
            {
                Directory.Delete(outputFolder, true);
            }
        }

        /// <summary>Each conversion runs its own soffice, so there is nothing left to close.</summary>
        public void CloseWord()
        {
        }
    }
}
