/*
 * Checks, without a server, how TracExtension chooses among the entries of its configuration file
 * in the single and the multiple form.
 */
using System.Linq;

using Codice.Client.Common;
using Codice.Client.Extension;
using Xunit;

namespace Tests
{
    public class ExtensionTests : InTempFolder
    {
        [Fact]
        public void LoadsTheSingleForm()
        {
            SaveConfig(Entry("", "scm", "", ""));
            Assert.Equal("scm", new TracExtension().GetBranchPrefix("main"));
        }

        [Fact]
        public void PicksTheEntryThatListsTheRepositoryElseTheFirst()
        {
            // 'a; b' lists two repositories, so 'b' matches the second entry, while 'other'
            // matches none and falls back to the first.
            SaveConfig(Multiple(Entry("main", "first", "", ""), Entry("a; b", "ab", "", "")));
            TracExtension extension = new TracExtension();
            Assert.Equal("ab", extension.GetBranchPrefix("b"));
            Assert.Equal("first", extension.GetBranchPrefix("other"));
        }

        [Fact]
        public void GivesATaskConfigurationPerEntry()
        {
            SaveConfig(Multiple(Entry("main", "first", "", ""), Entry("a; b", "ab", "", "")));
            // The task text is parsed to a number and put into one configuration per entry, in
            // file order.
            PlasticTaskConfiguration[] conf = new TracExtension().GetTaskConfiguration("12");
            Assert.Equal(new[] { "first", "ab" }, conf.Select(c => c.PlasticPrefix));
            Assert.Equal(new[] { "main", "a; b" }, conf.Select(c => c.ReposiotyName));
            Assert.All(conf, c => Assert.Equal(12, c.TaskId));
        }

        [Fact]
        public void RejectsATaskThatIsNotANumber()
        {
            Assert.Throws<CmExtensionException>(() => new TracExtension().GetTaskConfiguration("x12"));
        }
    }
}
