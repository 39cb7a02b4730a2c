// Replacement for Chilkat's Gzip component, a native Windows library these machines lack: it
// hands on to GZipStream. UnlockComponent is the library's licence check and stays in force:
// it refuses unless a test has set UnlockedByTest, and a refused instance uncompresses nothing.
using System.IO;
using System.IO.Compression;

namespace Chilkat
{
    public class Gzip
    {
        /// <summary>Set by tests alone.</summary>
        public static bool UnlockedByTest;

        private bool unlocked;

        public bool UnlockComponent(string unlockCode)
        {
            unlocked = UnlockedByTest;
            return unlocked;
        }

        /// <summary>Writes the unpacked file.</summary>
        public bool UncompressFile(string inputPath, string outputPath)
        {
            if (!unlocked)
                return false;
            using (FileStream input = File.OpenRead(inputPath))
            using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
            using (FileStream output = File.Create(outputPath))
                gzip.CopyTo(output);
            return true;
        }
    }
}
