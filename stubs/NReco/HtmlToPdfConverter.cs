// Replacement for NReco.PdfGenerator, which no registry here serves: it hands on to Debian's
// wkhtmltopdf, the program that library drives. Paths reach it with '\\' separators, which only
// Mono's own file calls map, so wkhtmltopdf is handed them with '/'.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Writes the HTML file as a PDF; throws when wkhtmltopdf writes none.</summary>
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            ProcessStartInfo start = new ProcessStartInfo("wkhtmltopdf",
                "--quiet \"" + htmlFilePath.Replace('\\', '/') + "\" \"" + outputPdfFilePath.Replace('\\', '/') + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (!File.Exists(outputPdfFilePath))
                    throw new Exception("wkhtmltopdf wrote no PDF: " + errors);
            }
        }
    }
}
