/*
 * Tests LogFileAccess.GetTargetFilePath on empty files made in a temporary folder that the
 * constructor creates and Dispose deletes recursively, so each test starts empty. One test shows
 * that, among names matching the pattern, the one that sorts last is returned regardless of write
 * order; the other expects an exception when none match.
 */
using System;
using System.IO;
using Xunit;

namespace MHFNCV.Tests
{
    public class LogFileAccessTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MHFNCV.Tests." + Guid.NewGuid().ToString("N"));

        public LogFileAccessTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private void Write(string fileName)
        {
            File.WriteAllText(Path.Combine(folder, fileName), "");
        }

        [Fact]
        public void GetTargetFilePath_ReturnsTheMatchingFileThatSortsLast()
        {
            // The file that sorts last is written first, so it is not the newest one on disk.
            Write("ChatLog_20261218.txt");
            Write("ChatLog_20261105.txt");
            Write("ChatLog_20261201.txt");
            Write("zzz.txt");
            // Neither this nor zzz.txt matches ChatLog_*.txt, so both must be ignored.
            Write("ChatLog_20261230.log");

            string path = LogFileAccess.GetTargetFilePath(folder, "ChatLog_*.txt");

            Assert.Equal(Path.Combine(folder, "ChatLog_20261218.txt"), path);
        }

        [Fact]
        public void GetTargetFilePath_ThrowsWhenNoFileMatches()
        {
            Write("zzz.txt");

            Assert.ThrowsAny<Exception>(() => LogFileAccess.GetTargetFilePath(folder, "ChatLog_*.txt"));
        }
    }
}
