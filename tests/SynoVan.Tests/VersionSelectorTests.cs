/*
 * Checks VersionSelector.Extract against the src/ files its resources are embedded from. The
 * constructor creates a fresh random folder under the temp path, and Dispose deletes it with its
 * contents; xUnit calls both around every test. One test compares each unpacked file byte for byte
 * with its source, and the other shows that a longer file already there is replaced whole.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace SynoVan.Tests
{
    public class VersionSelectorTests : IDisposable
    {
        private readonly string outDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public VersionSelectorTests()
        {
            Directory.CreateDirectory(outDirectory);
        }

        public void Dispose()
        {
            Directory.Delete(outDirectory, true);
        }

        /// <summary>
        /// The file under src/ that the resource is embedded from.
        /// </summary>
        private static string SourceFile(string folder, string file, [CallerFilePath] string testFile = "")
        {
            // CallerFilePath holds this test file's build-time path, so two ".." steps from
            // tests/SynoVan.Tests lead to the root and then to src/folder/file.
            return Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "src", folder, file);
        }

        /// <summary>
        /// Every (folder, file) pair that the three pages unpack during the install.
        /// </summary>
        [Fact]
        public void Extract_WritesEveryFileThePagesUnpack()
        {
            string[][] pairs =
            {
                new[] { "cas_pc_sha1", "bf4_backup_ori.bat" },
                new[] { "cas_pc_sha1", "Battlefield 4 TR Yama Kaldir.exe" },
                new[] { "cas_patch_origin_sha1", "en.sb" },
                new[] { "cas_patch_origin_sha1", "en.toc" },
                new[] { "cas_patch_11_sha1", "en.sb" },
                new[] { "cas_patch_11_sha1", "en.toc" },
                new[] { "cas_patch_12_sha1", "en.sb" },
                new[] { "cas_patch_12_sha1", "en.toc" },
            };
            foreach (string[] pair in pairs)
            {
                VersionSelector.Extract("SynoVan", outDirectory, pair[0], pair[1]);
                // Both en.sb and en.toc pairs write to the same name in one folder, so each result
                // is compared right after its own Extract, before the next pair replaces it.
                Assert.Equal(File.ReadAllBytes(SourceFile(pair[0], pair[1])), File.ReadAllBytes(Path.Combine(outDirectory, pair[1])));
            }
        }

        /// <summary>
        /// The game's own en.sb is longer than the translated one; none of its tail may stay.
        /// </summary>
        [Fact]
        public void Extract_ReplacesALongerFileWhole()
        {
            string target = Path.Combine(outDirectory, "en.sb");
            // If the resource is shorter than 4096 bytes, equality below holds only when Extract
            // truncates the file instead of writing over its start.
            File.WriteAllBytes(target, new byte[4096]);
            VersionSelector.Extract("SynoVan", outDirectory, "cas_patch_12_sha1", "en.sb");
            Assert.Equal(File.ReadAllBytes(SourceFile("cas_patch_12_sha1", "en.sb")), File.ReadAllBytes(target));
        }
    }
}
