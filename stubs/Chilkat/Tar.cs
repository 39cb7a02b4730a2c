// Replacement for Chilkat's Tar component, a native Windows library these machines lack: it
// hands on to SharpZipLib. UnlockComponent is the library's licence check and stays in force:
// it refuses unless a test has set UnlockedByTest, and a refused instance writes nothing.
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Chilkat
{
    public class Tar
    {
        /// <summary>Set by tests alone.</summary>
        public static bool UnlockedByTest;

        private bool unlocked;
        private string dirRoot;

        public string WriteFormat { get; set; }

        /// <summary>Why the last call that failed did.</summary>
        public string LastErrorText { get; private set; }

        public bool UnlockComponent(string unlockCode)
        {
            unlocked = UnlockedByTest;
            if (!unlocked)
                LastErrorText = "UnlockComponent: the unlock code was refused.";
            return unlocked;
        }

        /// <summary>Names the folder that the archive holds as its root folder.</summary>
        public bool AddDirRoot(string dirPath)
        {
            dirRoot = dirPath.Replace('\\', '/').TrimEnd('/');
            if (unlocked && !Directory.Exists(dirRoot))
                LastErrorText = "AddDirRoot: no folder " + dirPath;
            return unlocked && Directory.Exists(dirRoot);
        }

        /// <summary>Writes the root folder into a gzip-compressed tar.</summary>
        public bool WriteTarGz(string tarGzPath)
        {
            if (!unlocked || dirRoot == null)
                return false;
            using (TarArchive archive = TarArchive.CreateOutputTarArchive(new GZipOutputStream(File.Create(tarGzPath)), Encoding.UTF8))
            {
                archive.RootPath = Path.GetDirectoryName(dirRoot);
                archive.WriteEntry(TarEntry.CreateEntryFromFile(dirRoot), true);
            }
            return true;
        }
    }
}
