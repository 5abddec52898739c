/*
 * Tests FileMatchingManager's duplicate search and its pairwise comparison on a five-file tree
 * built by Tree. The theory runs one tree per matching mode and checks three things: the group
 * that holds a.txt, that the group sizes add up to every file, and how many progress reports the
 * BackgroundWorker passed to SetBgWorker received. The pairwise tests cover equal, unequal and
 * missing files for the two content-based modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using RegCoreLib.Match;
using Xunit;
using FileMatching = RegCoreLib.Match.FileMatchingType.FileMatching;

namespace RegCoreLib.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// a.txt, sub/a.txt and sub/b.txt hold equal bytes, c.txt the same size with other bytes,
        /// d.bin other bytes of another size.
        /// </summary>
        static string Tree(string name)
        {
            // Fresh deletes any tree left by an earlier run under this name, so the search sees
            // exactly the five files written below.
            string dir = TestEnv.Fresh(TestEnv.Root, "match/" + name);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string f in new[] { "a.txt", "sub/a.txt", "sub/b.txt" })
            {
                File.WriteAllText(Path.Combine(dir, f), "same bytes");
            }
            // "other byte" has 10 characters, like "same bytes", so c.txt matches a.txt by length
            // but not by content; "unique" has 6 and matches nothing.
            File.WriteAllText(Path.Combine(dir, "c.txt"), "other byte");
            File.WriteAllText(Path.Combine(dir, "d.bin"), "unique");
            return dir;
        }

        /// <summary>
        /// Each row gives a mode, a.txt's expected group as sorted relative paths joined by '|',
        /// and the expected number of progress reports. Under FileLength the four 10-byte files
        /// group and d.bin stays apart. Under ByName only the two files named a.txt group.
        /// </summary>
        [Theory]
        [InlineData(FileMatching.MD5, "a.txt|sub/a.txt|sub/b.txt", 3)]
        [InlineData(FileMatching.ByteByByte, "a.txt|sub/a.txt|sub/b.txt", 3)]
        [InlineData(FileMatching.FileLength, "a.txt|c.txt|sub/a.txt|sub/b.txt", 0)]
        [InlineData(FileMatching.ByName, "a.txt|sub/a.txt", 0)]
        public void FindDuplicateFilesGroupsAsTheScreenAsks(FileMatching type, string expected, int reports)
        {
            string dir = Tree("find-" + type);
            List<int> progress = new List<int>();
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (s, e) => progress.Add(e.ProgressPercentage);
            FileMatchingManager manager = FileMatchingManager.GetInstance();
            // The worker is registered for this mode before the search runs, so any progress from
            // FindDuplicateFiles reaches the list above.
            manager.SetBgWorker(type, worker);
            List<string> files = manager.RetrieveFilesFromDirectory(dir);
            List<List<string>> groups = manager.FindDuplicateFiles(files, type);

            // The group sizes must add up to the five files, so files without a match are still
            // returned in some group.
            Assert.Equal(5, groups.Sum(g => g.Count));
            List<string> withA = groups.Single(g => g.Contains(Path.Combine(dir, "a.txt")));
            // Substring(dir.Length + 1) strips the tree folder and its separator, and the ordering
            // makes the joined string independent of enumeration order.
            Assert.Equal(expected, string.Join("|", withA.Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f)));
            // One report per group found, the first counting every file.
            Assert.Equal(reports, progress.Count);
            // When reports is 0 (FileLength and ByName) the index check is skipped, because the
            // list is empty.
            Assert.True(reports == 0 || progress[0] == 5);
        }

        [Theory]
        [InlineData(FileMatching.ByteByByte)]
        [InlineData(FileMatching.MD5)]
        public void IsTwoFileMatchComparesByType(FileMatching type)
        {
            string dir = Tree("two-" + type);
            FileMatchingManager manager = FileMatchingManager.GetInstance();
            // a.txt and sub/a.txt hold the same bytes.
            Assert.True(manager.isTwoFileMatch(Path.Combine(dir, "a.txt"), Path.Combine(dir, "sub/a.txt"), type));
            // c.txt has the same length but different bytes, so a comparison by length alone would
            // fail this assert.
            Assert.False(manager.isTwoFileMatch(Path.Combine(dir, "a.txt"), Path.Combine(dir, "c.txt"), type));
        }

        [Theory]
        [InlineData(FileMatching.ByteByByte)]
        [InlineData(FileMatching.MD5)]
        public void MissingFileMatchesNothing(FileMatching type)
        {
            // gone.txt is never written; comparing that path with itself must still give false.
            string gone = Path.Combine(Tree("gone-" + type), "gone.txt");
            Assert.False(FileMatchingManager.GetInstance().isTwoFileMatch(gone, gone, type));
        }
    }
}
