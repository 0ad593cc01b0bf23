/*
 * Covers the file helpers: timestamped names matched by pattern, dates parsed from a file name,
 * writing, overwriting, appending and reading a file, and the logged rethrow on a missing folder.
 * Each test instance gets its own random folder under the temp path, and these tests do not remove
 * it.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using System;
    using System.IO;
    using Dorbevio.API.Utilities.Utility.FileIo;
    using Xunit;

    public class FileIoTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void TimestampFileNames()
        {
            // The fractional seconds in the pattern are optional. Prefix, timestamp and suffix are
            // joined by underscores, and an extension given without a dot gets one.
            Assert.Matches(@"^log_\d{8}_\d{6}(\.\d+)?_a\.txt$", FileNameGenerator.GenerateTimestampFilename("log", "a", "txt"));
            // With null prefix and suffix no stray underscores appear, and an extension that
            // already has its dot is not doubled.
            Assert.Matches(@"^\d{8}_\d{6}(\.\d+)?\.txt$", FileNameGenerator.GenerateTimestampFilename(null, null, ".txt"));
            // Passing true gives a dashed date with whole seconds only.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2}_\d{6}$", FileNameGenerator.GetTimestampStringForFileName(true));
            Assert.Matches(@"^\d{8}_\d{6}(\.\d+)?$", FileNameGenerator.GetTimestampStringForFileName());
        }

        [Fact]
        public void DateFromBundledFileName()
        {
            DateTime date;

            // The name 20121231Reasons.xml yields 31 December 2012. With month 13 in the next name
            // parsing fails, and the call returns false rather than throwing.
            Assert.True(FileOperations.GetDateTimeFromFile("20121231Reasons.xml", out date));
            Assert.Equal(new DateTime(2012, 12, 31), date);
            Assert.False(FileOperations.GetDateTimeFromFile("20121331Reasons.xml", out date));
        }

        [Fact]
        public void WriteOverwriteAppendAndRead()
        {
            // The sub folder does not exist yet. Passing true on the writes lets them create it,
            // while the missing-folder test passes false and gets an exception.
            var file = new FileInfo(Path.Combine(this.folder, "sub", "a.txt"));

            FileWriter.WriteToFile("one", file, true);
            // The second write replaces "one" with "two", and the last write's extra false
            // argument appends "three", so the file reads "twothree".
            FileWriter.WriteToFile("two", file, true);
            FileWriter.WriteToFile("three", file, true, false);

            Assert.Equal("twothree", FileReader.ReadFromFile(file));
        }

        [Fact]
        public void MissingFolderIsLoggedToStandardErrorAndRethrown()
        {
            var file = new FileInfo(Path.Combine(this.folder, "missing", "a.txt"));
            var error = new StringWriter();
            // Standard error is swapped for a StringWriter so the logged line can be inspected.
            // The finally block restores it even when the assertion fails.
            var original = Console.Error;
            Console.SetError(error);
            try
            {
                Assert.Throws<DirectoryNotFoundException>(() => FileWriter.WriteToFile("x", file, false));
            }
            finally
            {
                Console.SetError(original);
            }

            // The logger line puts the level and then the logger name, which here is the writer's
            // full type name, between spaces.
            Assert.Contains(" ERROR Dorbevio.API.Utilities.Utility.FileIo.FileWriter ", error.ToString());
            Assert.Contains("System.IO.DirectoryNotFoundException", error.ToString());
        }

        [Fact]
        public void ReadingMissingFileThrows()
        {
            Assert.Throws<FileNotFoundException>(() => FileReader.ReadFromFile(new FileInfo(Path.Combine(this.folder, "none.txt"))));
        }
    }
}
