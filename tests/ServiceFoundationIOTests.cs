/*
 * Exercises the file, directory, path, lock, parser, DataSet, stream, temporary-file and tracing
 * helpers of the IO library on real files. Each test instance creates its own folder under the
 * temp path in the constructor, and Dispose clears read-only flags and deletes it; Write puts
 * windows-1252 text there. Eintrag and Zeile are the objects the serializers and SimpleParser
 * build, and Sammler is a trace listener that records what ActivityTracerScope raises.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Dorrinex.ServiceFoundation.IO;
using Xunit;

namespace Dorrinex.Tests
{
    public class ServiceFoundationIOTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test works in a folder of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sfio-" + Guid.NewGuid().ToString("N"));

        public ServiceFoundationIOTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            // Some tests leave read-only files behind, and a recursive delete can fail on those,
            // so the flags are cleared first.
            foreach (var file in Directory.GetFiles(_dir, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The read-back checks use the same code page, in which each umlaut and ß takes one
            // byte.
            File.WriteAllText(path, text, Encoding.GetEncoding("windows-1252"));
            return path;
        }

        /// <summary>
        /// Serializable serves the binary format, DataContract and DataMember serve
        /// DataContractSerializer, and public fields serve XmlSerializer.
        /// </summary>
        [Serializable, DataContract]
        public class Eintrag
        {
            [DataMember] public string Name;
            [DataMember] public decimal Betrag;
        }

        /// <summary>
        /// There is no parameterless constructor; the keys of the parser's mapping are these
        /// parameter names in lower case.
        /// </summary>
        public class Zeile
        {
            public Zeile(int nummer, string name, Guid id, DateTime datum) { Nummer = nummer; Name = name; Id = id; Datum = datum; }
            public int Nummer; public string Name; public Guid Id; public DateTime Datum;
        }

        [Fact]
        public void FileHelperFindsReplacesAndCopies()
        {
            var file = Write("a.txt", "Größe=1\nGröße=2\n");
            // Neither alternative matches "Größe" letter for letter, yet both lines change, so the
            // search is expected to ignore case.
            FileHelper.SearchReplace(file, "GRÖSSE|größe", "Maß");
            Assert.Equal("Maß=1\nMaß=2\n", File.ReadAllText(file, Encoding.GetEncoding("windows-1252")).Replace("\r\n", "\n"));
            Assert.Equal("2", FileHelper.Find(file, new Regex(@"Maß=(2)")).Groups[1].Value);
            Assert.Null(FileHelper.Find(file, new Regex("fehlt")));
            // The pattern holds a line break, so Find is expected to search the whole text at
            // once, not line by line.
            Assert.Equal("1\nMaß", FileHelper.Find(file, new Regex(@"1\nMaß", RegexOptions.Singleline)).Value);

            var target = Path.Combine(_dir, "neu", "b.txt");
            // The folder "neu" does not exist yet; ForceCopy is expected to create it, and the
            // second copy to overwrite the read-only target.
            FileHelper.ForceCopy(file, target);
            File.SetAttributes(target, FileAttributes.ReadOnly);
            // Without an encoding argument this writes UTF-8 with no mark, so the bytes equal the
            // ASCII bytes of "zwei" hashed below.
            File.WriteAllText(file, "zwei");
            FileHelper.ForceCopy(file, target);
            Assert.Equal("zwei", File.ReadAllText(target));
            File.SetAttributes(target, FileAttributes.ReadOnly);
            FileHelper.MakeWritable(target);
            Assert.Equal(0, (int)(File.GetAttributes(target) & FileAttributes.ReadOnly));
            Assert.Equal(FileHelper.GetMD5Hash(Encoding.ASCII.GetBytes("zwei")), FileHelper.GetMD5Hash(target));

            var bom = Path.Combine(_dir, "bom.txt");
            // UTF8Encoding(true) writes the three-byte mark EF BB BF ahead of the text.
            File.WriteAllText(bom, "äb", new UTF8Encoding(true));
            FileHelper.RemoveByteOrderMark(bom, "utf-8");
            Assert.Equal(Encoding.UTF8.GetBytes("äb"), File.ReadAllBytes(bom));
            // A second call on a file that no longer has a mark leaves its bytes as they are.
            FileHelper.RemoveByteOrderMark(bom, "utf-8");
            Assert.Equal(Encoding.UTF8.GetBytes("äb"), File.ReadAllBytes(bom));
        }

        [Fact]
        public void FileHelperSerializesInThreeFormats()
        {
            var eintrag = new Eintrag { Name = "Müller", Betrag = 12.5m };
            string xml = Path.Combine(_dir, "e.xml"), bin = Path.Combine(_dir, "e.bin"), dc = Path.Combine(_dir, "e.dc");
            FileHelper.SerializeObjectToXml(xml, eintrag);
            FileHelper.SerializeObject(bin, eintrag);
            FileHelper.SerializeDataContract(dc, eintrag);
            // Betrag becomes text in the current culture, so "12,5" expects a culture with a
            // decimal comma.
            foreach (var back in new[] { FileHelper.DeserializeObjectFromXml<Eintrag>(xml), FileHelper.DeserializeObject<Eintrag>(bin), FileHelper.DeserializeDataContract<Eintrag>(dc) })
                Assert.Equal("Müller 12,5", back.Name + " " + back.Betrag);
            // A missing file gives null in each of the three formats rather than an exception.
            Assert.Null(FileHelper.DeserializeObjectFromXml<Eintrag>(Path.Combine(_dir, "fehlt.xml")));
            Assert.Null(FileHelper.DeserializeObject<Eintrag>(Path.Combine(_dir, "fehlt.bin")));
            Assert.Null(FileHelper.DeserializeDataContract<Eintrag>(Path.Combine(_dir, "fehlt.dc")));

            // A file that holds another type is refused, not read.
            var fremd = Path.Combine(_dir, "fremd.bin");
            FileHelper.SerializeObject(fremd, new System.Collections.ArrayList { "x" });
            Assert.Throws<SerializationException>(() => FileHelper.DeserializeObject<Eintrag>(fremd));
        }

        [Fact]
        public void DeleteFileSafelyDeletesOrNotesForReboot()
        {
            var file = Write("weg.txt", "x");
            FileHelper.DeleteFileSafely(file, true);
            Assert.False(File.Exists(file));

            // On Linux /proc/version exists but cannot be deleted, which makes it a file that
            // stays in place.
            var locked = "/proc/version";
            var pending = Path.Combine(Environment.GetEnvironmentVariable("TMPDIR") ?? "/tmp", "PendingFileRenameOperations");
            FileHelper.DeleteFileSafely(locked, false);
            Assert.True(File.Exists(locked));
            // With true the helper is expected to record the path followed by a tab in
            // PendingFileRenameOperations, read here from TMPDIR or /tmp.
            FileHelper.DeleteFileSafely(locked, true);
            Assert.Contains(locked + "\t", File.ReadAllText(pending));
        }

        [Fact]
        public void DirectoryHelperFindsAndCopies()
        {
            Write("a.txt", ""); Write(@"Sub\b.txt", ""); Write(@"Aus\c.txt", ""); Write(@"Sub\d.log", "");
            // The excluded folder is given as AUS while it is named Aus, so exclusion ignores
            // case; c.txt is skipped and d.log does not match *.txt.
            var found = DirectoryHelper.FindFiles(_dir, "*.txt", new[] { Path.Combine(_dir, "AUS") }).Select(Path.GetFileName).OrderBy(n => n);
            Assert.Equal(new[] { "a.txt", "b.txt" }, found);

            var result = new StringCollection();
            // This overload takes folder names and several patterns and fills the given
            // collection; only the files under Sub come back, not a.txt in the top folder.
            DirectoryHelper.FindFiles(_dir, new StringCollection { "sub" }, new StringCollection { "*.txt", "*.log" }, result);
            Assert.Equal(new[] { "b.txt", "d.log" }, result.Cast<string>().Select(Path.GetFileName).OrderBy(n => n));

            var copy = Path.Combine(_dir, "Kopie");
            DirectoryHelper.CopyDirectory(Path.Combine(_dir, "Sub"), copy);
            Assert.True(File.Exists(Path.Combine(copy, "d.log")));
            // Copying into a folder that already holds the files throws IOException instead of
            // overwriting them.
            Assert.Throws<IOException>(() => DirectoryHelper.CopyDirectory(Path.Combine(_dir, "Sub"), copy));
        }

        [Fact]
        public void LocksExcludeASecondHolderUntilReleasedOrStale()
        {
            using (var first = new DirectoryLock(_dir, "job"))
            using (var second = new DirectoryLock(_dir, "job"))
            {
                // A holder may take its own lock again, while a second object on the same name is
                // refused.
                Assert.True(first.Lock());
                Assert.True(first.Lock());
                Assert.False(second.Lock());
                // Disposing the refused holder leaves the lock file of the first in place; only
                // leaving the using block removes it.
                second.Dispose();
                Assert.True(File.Exists(Path.Combine(_dir, "job.lock")));
            }
            Assert.False(File.Exists(Path.Combine(_dir, "job.lock")));
            // An all.lock dated an hour back is expected not to block the lock taken without a
            // name.
            File.WriteAllText(Path.Combine(_dir, "all.lock"), "");
            File.SetLastWriteTime(Path.Combine(_dir, "all.lock"), DateTime.Now.AddHours(-1));
            Assert.True(new DirectoryLock(_dir).Lock());
            Assert.Throws<ArgumentException>(() => new DirectoryLock(_dir, ""));

            var file = Path.Combine(_dir, "daten.xml");
            Assert.True(FileLock.Lock(file));
            // With an age limit of one hour the fresh lock still counts, so a second Lock fails.
            Assert.False(FileLock.Lock(file, TimeSpan.FromHours(1)));
            Assert.True(FileLock.IsLocked(file));
            // With a zero age limit the lock counts as stale, and IsLocked answers false.
            Assert.False(FileLock.IsLocked(file, TimeSpan.Zero));
            // The same one-hour Lock now succeeds; the only call since it failed is the zero-age
            // IsLocked.
            Assert.True(FileLock.Lock(file, TimeSpan.FromHours(1)));
            FileLock.Unlock(file);
            Assert.False(FileLock.IsLocked(file));
        }

        [Fact]
        public void PathHelperBuildsNames()
        {
            Assert.Equal(Path.Combine("r", "a", "b"), PathHelper.Combine("r", "a", "b"));
            // Only the file name of the second argument is kept; the folder comes from the first.
            Assert.Equal(Path.Combine(_dir, "b.txt"), PathHelper.MakeFileNameInSameDirectory(Path.Combine(_dir, "a.txt"), Path.Combine("x", "b.txt")));
            Assert.Equal(Path.Combine(_dir, "out", "a.txt"), PathHelper.MakeFileNameInSiblingDirectory(Path.Combine(_dir, "in", "a.txt"), "out"));
            Assert.Throws<ArgumentException>(() => PathHelper.MakeFileNameInSiblingDirectory("a.txt", "out"));
            // MakeRelative ignores case and takes the base with or without a trailing backslash; a
            // path on another drive, or under c:\database that merely shares the prefix c:\data,
            // comes back unchanged.
            Assert.Equal(@"sub\x.txt", PathHelper.MakeRelative(@"C:\Data\sub\x.txt", @"c:\data"));
            Assert.Equal("x.txt", PathHelper.MakeRelative(@"C:\Data\x.txt", @"c:\data\"));
            Assert.Equal(@"d:\x.txt", PathHelper.MakeRelative(@"d:\x.txt", @"c:\data"));
            Assert.Equal(@"c:\database\x.txt", PathHelper.MakeRelative(@"c:\database\x.txt", @"c:\data"));
            var local = PathHelper.MakeFileNameInLocalDataDirectory("SfioTest", Path.Combine(_dir, "n.txt"));
            Assert.True(Directory.Exists(Path.GetDirectoryName(local)));
            Assert.Equal("n.txt", Path.GetFileName(local));
            Assert.Equal("a_b", PathHelper.ReplaceInvalidCharactersInFilename("a/b", "_"));
            // A replacement that is itself invalid in file names throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PathHelper.ReplaceInvalidCharactersInFilename("a", "/"));
            Assert.Equal("ab", PathHelper.RemoveInvalidCharactersFromPath("a\0b"));
        }

        [Fact]
        public void SimpleParserBuildsObjectsFromRows()
        {
            var id = Guid.NewGuid();
            // Columns go to the constructor in order; 24.12.2026 is read as day.month.year, and
            // the short second row leaves Id at Guid.Empty.
            var rows = SimpleParser.ConvertToEnumerable<Zeile>(null, new[] { "7;Meier;" + id + ";24.12.2026", "8;Kurz" }, ';').ToList();
            Assert.Equal(new DateTime(2026, 12, 24), rows[0].Datum);
            Assert.Equal(id, rows[0].Id);
            Assert.Equal("8 Kurz " + Guid.Empty, rows[1].Nummer + " " + rows[1].Name + " " + rows[1].Id);

            // Keys name constructor parameters and values are column indexes after splitting on
            // "||": name from column 0, nummer from column 1; id and datum point past both columns
            // and are not checked.
            var mapped = SimpleParser.ConvertToEnumerable<Zeile>(null, new[] { "Meier||9" }, new Dictionary<string, int> { { "nummer", 1 }, { "name", 0 }, { "id", 5 }, { "datum", 6 } }, new[] { "||" }).Single();
            Assert.Equal("9 Meier", mapped.Nummer + " " + mapped.Name);
            // ToList makes the lambda enumerate, so an exception raised while rows are read still
            // falls inside Assert.Throws.
            Assert.Throws<KeyNotFoundException>(() => SimpleParser.ConvertToEnumerable<Zeile>(null, new[] { "" }, new Dictionary<string, int>(), new[] { ";" }).ToList());
        }

        [Fact]
        public void DataSetZipsAndUnzipsBothLayouts()
        {
            var ds = new DataSet("Daten");
            var table = ds.Tables.Add("Mandant");
            table.Columns.Add("Nr", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(4711, "Müller & Söhne");
            var file = Path.Combine(_dir, "ds.gz");
#pragma warning disable 618
            foreach (var bytes in new[] { ds.ToGZippedXmlBytes(), ds.ToCompressedXml() })
            {
                File.WriteAllBytes(file, bytes);
                // Each layout is read back from the array and from the file, and Nr keeps its int
                // type, so the schema travels with the data.
                foreach (var back in new[] { DataSetExtensions.Unzip(bytes), DataSetExtensions.UnzipStreamed(file) })
                {
                    Assert.Equal("Müller & Söhne", back.Tables["Mandant"].Rows[0]["Name"]);
                    Assert.Equal(typeof(int), back.Tables["Mandant"].Columns["Nr"].DataType);
                }
            }
#pragma warning restore 618
            Assert.Contains("Müller &amp; Söhne", ds.ToUtf8EncodedXml());
        }

        [Fact]
        public void StreamHelperComparesCopiesAndReads()
        {
            // A single bit flipped near the end of 25000 bytes means the comparison must read far
            // past the start to see a difference.
            var data = Enumerable.Range(0, 25000).Select(i => (byte)i).ToArray();
            var other = (byte[])data.Clone();
            other[24000] ^= 1;
            Assert.True(StreamHelper.Compare(new MemoryStream(data), new MemoryStream(data)));
            Assert.False(StreamHelper.Compare(new MemoryStream(data), new MemoryStream(other)));
            Assert.False(StreamHelper.Compare(new MemoryStream(data), null));
            var source = new MemoryStream(data) { Position = 100 };
            var target = new MemoryStream();
            // The source stands at position 100, yet the target gets all 25000 bytes, so the copy
            // starts from the beginning.
            StreamHelper.CopyStream(source, target);
            target.Position = 0;
            Assert.Equal(data, StreamHelper.ReadFully(target));
            Assert.Throws<ArgumentNullException>(() => StreamHelper.CopyStream(source, null));
        }

        [Fact]
        public void TemporaryFileIsDeletedOnDispose()
        {
            string name;
            // The extension is passed without a dot; the file the test writes under that name is
            // gone after Dispose.
            using (var temp = new TemporaryFile("xlsx"))
            {
                name = temp.FileFullName;
                Assert.EndsWith(".xlsx", name);
                File.WriteAllText(name, "x");
            }
            Assert.False(File.Exists(name));
        }

        /// <summary>
        /// Records only TraceEvent calls, as event type, message and the activity id current when
        /// the event is raised; Write and WriteLine must be overridden but record nothing.
        /// </summary>
        private class Sammler : TraceListener
        {
            public readonly List<string> Zeilen = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                Zeilen.Add(eventType + " " + message + " " + Trace.CorrelationManager.ActivityId);
            }
        }

        [Fact]
        public void ActivityTracerScopeMarksStartAndStopUnderOneActivity()
        {
            var sammler = new Sammler();
            var ts = new TraceSource("SfioTest", SourceLevels.All);
            ts.Listeners.Add(sammler);
            var before = Trace.CorrelationManager.ActivityId;
            Guid inside;
            using (new ActivityTracerScope(ts, TraceActivity.UserConfig))
                inside = Trace.CorrelationManager.ActivityId;
            using (new ActivityTracerScope(ts, TraceActivity.UserConfig)) { }
            Assert.Equal(before, Trace.CorrelationManager.ActivityId);
            Assert.NotEqual(before, inside);
            // Each scope raises a Start on entry and a Stop on leaving, four events for two
            // scopes.
            Assert.Equal(4, sammler.Zeilen.Count);
            Assert.StartsWith("Start ", sammler.Zeilen[0]);
            // The second scope's Stop carries the id seen inside the first scope, so the activity
            // gets the same id each time, and the earlier id is restored afterwards.
            Assert.EndsWith("user.config " + inside, sammler.Zeilen[3]);
            Assert.StartsWith("Stop ", sammler.Zeilen[3]);

            // After UpdateTraceListeners the UserConfig activity traces under a source named
            // user.config, while Stop falls back to the source named after the library's
            // namespace.
            ActivityTracerScope.UpdateTraceListeners(_dir);
            Assert.Equal("user.config", ActivityTracerScope.GetTrace(TraceActivity.UserConfig).Name);
            Assert.Equal("Dorrinex.ServiceFoundation.IO", ActivityTracerScope.GetTrace(TraceActivity.Stop).Name);
        }
    }
}
