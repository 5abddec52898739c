using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using RegCoreLib.Match;
using Xunit;
using M = RegCoreLib.Match.FileMatchingType.FileMatching;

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
            string dir = TestEnv.Fresh(TestEnv.Root, "match/" + name);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string f in new[] { "a.txt", "sub/a.txt", "sub/b.txt" })
            {
                File.WriteAllText(Path.Combine(dir, f), "same bytes");
            }
            File.WriteAllText(Path.Combine(dir, "c.txt"), "other byte");
            File.WriteAllText(Path.Combine(dir, "d.bin"), "unique");
            return dir;
        }

        [Theory]
        [InlineData(M.MD5, "a.txt|sub/a.txt|sub/b.txt", 3)]
        [InlineData(M.ByteByByte, "a.txt|sub/a.txt|sub/b.txt", 3)]
        [InlineData(M.FileLength, "a.txt|c.txt|sub/a.txt|sub/b.txt", 0)]
        [InlineData(M.ByName, "a.txt|sub/a.txt", 0)]
        public void FindDuplicateFilesGroupsAsTheScreenAsks(M type, string expected, int reports)
        {
            string dir = Tree("find-" + type);
            List<int> progress = new List<int>();
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (s, e) => progress.Add(e.ProgressPercentage);
            FileMatchingManager manager = FileMatchingManager.GetInstance();
            manager.SetBgWorker(type, worker);
            List<string> files = manager.RetrieveFilesFromDirectory(dir);
            List<List<string>> groups = manager.FindDuplicateFiles(files, type);

            Assert.Equal(5, groups.Sum(g => g.Count));
            List<string> withA = groups.Single(g => g.Contains(Path.Combine(dir, "a.txt")));
            Assert.Equal(expected, string.Join("|", withA.Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f)));
            // One report per group found, the first counting every file.
            Assert.Equal(reports, progress.Count);
            Assert.True(reports == 0 || progress[0] == 5);
        }

        [Theory]
        [InlineData(M.ByteByByte, false)]
        [InlineData(M.MD5, false)]
        [InlineData(M.SHA1, false)]
        [InlineData(M.FileLength, true)]
        [InlineData(M.ByName, false)]
        public void IsTwoFileMatchComparesByType(M type, bool sameSizeMatches)
        {
            string dir = Tree("two-" + type);
            FileMatchingManager manager = FileMatchingManager.GetInstance();
            Assert.True(manager.isTwoFileMatch(Path.Combine(dir, "a.txt"), Path.Combine(dir, "sub/a.txt"), type));
            Assert.Equal(sameSizeMatches, manager.isTwoFileMatch(Path.Combine(dir, "a.txt"), Path.Combine(dir, "c.txt"), type));
        }

        [Theory]
        [InlineData(M.ByteByByte)]
        [InlineData(M.MD5)]
        [InlineData(M.SHA1)]
        public void MissingFileMatchesNothing(M type)
        {
            string gone = Path.Combine(Tree("gone-" + type), "gone.txt");
            Assert.False(FileMatchingManager.GetInstance().isTwoFileMatch(gone, gone, type));
        }
    }
}
