// Stand-in for Windows Explorer, which these machines lack: the program starts "explorer.exe"
// with its output folder after a run, and this prints that folder and its entries instead of
// opening a window.
using System;
using System.IO;

namespace Explorer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string folder = string.Join(" ", args);
            Console.WriteLine(folder);
            foreach (string entry in Directory.GetFileSystemEntries(folder))
                Console.WriteLine("  " + Path.GetFileName(entry));
        }
    }
}
