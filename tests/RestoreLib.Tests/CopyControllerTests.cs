/*
 * Tests CCopyController, which copies listed folders from a source share to a destination share.
 * They check that a job survives an XmlSerializer round trip with its passwords kept out of the
 * XML text. They check that CreateCopylist replaces the folder list with ready items. They also
 * check that CopyFiles copies nested folders, marks a failing folder as an error and goes on with
 * the rest.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace RestoreLib.Tests
{
    /// <summary>Copying folders from one share to another.</summary>
    public class CopyControllerTests
    {
        /// <summary>
        /// Builds a job with both shares filled in and a leftover finished item, which
        /// CreateCopylist must drop, so every test starts from the same two ready paths.
        /// </summary>
        private static CCopyController Job()
        {
            CCopyController job = new CCopyController();
            job.Source.HostName = "nas-old";
            job.Source.ShareName = "docs";
            job.Source.UserName = "taro";
            job.Source.UserPassword = "src-secret";
            job.Destination.HostName = "nas-new";
            job.Destination.ShareName = "archive";
            job.Destination.UserName = "hanako";
            job.Destination.UserPassword = "dst-secret";
            job.DirectoryList.Add(new CCopyDirectoryItem("old") { State = CCopyDirectoryItem.COPYSTATE.SUCCESS });
            job.CreateCopylist(new[] { "2024", "2025\\reports" });
            return job;
        }

        [Fact]
        public void CopyJob_SurvivesXmlWithTheShareDesEncrypted()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CCopyController));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, Job());

            // The passwords must not appear as plain text in the XML, yet deserializing must give
            // them back exactly.
            Assert.DoesNotContain("src-secret", xml.ToString());
            Assert.DoesNotContain("dst-secret", xml.ToString());
            CCopyController loaded = (CCopyController)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.Equal("src-secret", loaded.Source.UserPassword);
            Assert.Equal("dst-secret", loaded.Destination.UserPassword);
            Assert.Equal("nas-new", loaded.Destination.HostName);
            Assert.Equal("hanako", loaded.Destination.UserName);
            Assert.Equal(new[] { "2024", "2025\\reports" }, loaded.DirectoryList.Select(d => d.Path));
        }

        [Fact]
        public void CreateCopylist_ReplacesTheListWithReadyItems()
        {
            CCopyController job = Job();
            Assert.Equal(new[] { "2024", "2025\\reports" }, job.DirectoryList.Select(d => d.Path));
            Assert.All(job.DirectoryList, d => Assert.Equal(CCopyDirectoryItem.COPYSTATE.READY, d.State));
            // GetStateMessage maps READY to its display label.
            Assert.Equal("未処理", CCopyDirectoryItem.GetStateMessage(job.DirectoryList[0].State));
        }

        [Fact]
        public void CopyFiles_CopiesEachFolderWithItsSubfolders_AndGoesOnAfterAFailure()
        {
            // On Linux a \\host\share\path string is one relative file name, so folders under
            // such names in a scratch working folder stand for the two shares.
            string previous = Directory.GetCurrentDirectory();
            // A GUID-named folder under the temp directory keeps test runs apart. Making it the
            // current directory puts the relative share-like paths inside it.
            string scratch = Path.Combine(Path.GetTempPath(), "restorelib-copy-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(scratch);
            Directory.SetCurrentDirectory(scratch);
            try
            {
                // Path.Combine keeps the backslashes, so the source share path becomes one oddly
                // named folder with q1 inside it. The destination folders are never created here,
                // so the reads below only succeed if the copy creates them.
                Directory.CreateDirectory(Path.Combine("\\\\nas-old\\docs\\2024", "q1"));
                File.WriteAllText(Path.Combine("\\\\nas-old\\docs\\2024", "plan.txt"), "plan");
                File.WriteAllText(Path.Combine("\\\\nas-old\\docs\\2024", "q1", "report.txt"), "report");
                CCopyController job = Job();
                // The first path has no source folder, so it should fail while the second one
                // still copies.
                job.CreateCopylist(new[] { "missing", "2024" });

                // CopyFiles returns false when any item fails, even though a later item succeeded.
                Assert.False(job.CopyFiles());
                Assert.Equal(CCopyDirectoryItem.COPYSTATE.ERROR, job.DirectoryList[0].State);
                Assert.Equal("処理済", CCopyDirectoryItem.GetStateMessage(job.DirectoryList[1].State));
                Assert.Equal("plan", File.ReadAllText(Path.Combine("\\\\nas-new\\archive\\2024", "plan.txt")));
                Assert.Equal("report", File.ReadAllText(Path.Combine("\\\\nas-new\\archive\\2024", "q1", "report.txt")));
            }
            finally
            {
                // Restoring the previous working directory first keeps later tests from running
                // inside a deleted folder.
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(scratch, true);
            }
        }

        [Fact]
        public void CopyFiles_SharesOutOfReach_MarksEveryItemError()
        {
            CCopyController job = Job();
            // Both logins are expected to return 0 for hosts that cannot be reached, and CopyFiles
            // must then report every item as an error.
            Assert.Equal(0, job.LoginSource());
            Assert.Equal(0, job.LoginDestination());

            Assert.False(job.CopyFiles());
            // No scratch folders exist in this test, so neither share path resolves and every item
            // must show the error label.
            Assert.All(job.DirectoryList, d => Assert.Equal("エラー", CCopyDirectoryItem.GetStateMessage(d.State)));
        }
    }
}
