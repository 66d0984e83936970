/*
 * Checks that a TreeNodeEx built from a name keeps it as Text, and that its SubfoldersAdded flag
 * starts false and stays true once set.
 */
using Xunit;

namespace RestoreLib.Tests
{
    /// <summary>Folder-tree nodes remember whether their subfolders are loaded.</summary>
    public class TreeNodeExTests
    {
        [Fact]
        public void NewNode_HasNoSubfoldersLoadedUntilMarked()
        {
            TreeNodeEx node = new TreeNodeEx("docs");
            Assert.Equal("docs", node.Text);
            Assert.False(node.SubfoldersAdded);
            node.SubfoldersAdded = true;
            Assert.True(node.SubfoldersAdded);
        }
    }
}
