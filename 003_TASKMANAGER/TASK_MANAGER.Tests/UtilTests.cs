/*
 * Runs table-driven checks of Util.FileNameIncluded and Util.IsNumeric. It also checks the order
 * of the editor names under MainTaskSector's two group levels and that stringCollection.Sort works
 * in place.
 */
using System.Linq;
using TASK_MANAGER;
using TASK_MANAGER.Business_Logic.Tasks;
using Xunit;

namespace TASK_MANAGER.Tests
{
    /// <summary>The drawing filter of every runner, the number check of the settings, the tree's
    /// names and the sort of the name lists.</summary>
    public class UtilTests
    {
        /// <summary>
        /// The rows fix the filter rules. An empty filter includes every name, and a trailing * is
        /// a case-sensitive prefix. A plain name must match in full but ignores case. Commas
        /// separate alternatives; items are not trimmed, and empty items match nothing.
        /// </summary>
        [Theory]
        [InlineData("Plan1", "", true)]
        [InlineData("Plan1", "Pl*", true)]
        [InlineData("plan1", "Pl*", false)]
        [InlineData("PLAN1", "plan1", true)]
        [InlineData("Plan12", "plan1", false)]
        [InlineData("B2", "A1,B2", true)]
        [InlineData("B2", " B2", false)]
        [InlineData("B2", ",,", false)]
        public void FileNameIncludedFollowsTheFilterRules(string name, string filter, bool included)
        {
            Assert.Equal(included, Util.FileNameIncluded(name, filter));
        }

        /// <summary>
        /// Spaces around the number are accepted, but a thousands comma and null are not.
        /// </summary>
        [Theory]
        [InlineData("600", true)]
        [InlineData(" 12 ", true)]
        [InlineData("1,000", false)]
        [InlineData("abc", false)]
        [InlineData(null, false)]
        public void IsNumericAcceptsOnlyNumbersWithoutCommas(string text, bool numeric)
        {
            Assert.Equal(numeric, Util.IsNumeric(text));
        }

        [Fact]
        public void TheTreeNamesTheFourEditorsThatTheWindowOpens()
        {
            // Flattens sectors to groups to editor entries. Upper-casing makes the compare ignore
            // case, but the order must match exactly.
            var names = MainTaskSector.GetAll()
                .SelectMany(s => s.TaskGroups)
                .SelectMany(g => g.TaskGroups)
                .Select(t => t.Name.ToUpper());

            Assert.Equal(new[] { "PLOTTING", "RUN APPLICATIONS", "RUN SCRIPTS", "COPY FILES" }, names);
        }

        [Fact]
        public void StringCollectionSortOrdersInPlaceKeepingDuplicates()
        {
            // Holds a duplicate to show it is kept and placed beside its twin, and the empty
            // collection shows that Sort does not throw on zero items.
            var col = new stringCollection();
            foreach (string s in new[] { "Model", "Layout2", "A3", "Layout1", "A3", "Zeta" })
                col.Add(s);

            col.Sort();

            Assert.Equal(new[] { "A3", "A3", "Layout1", "Layout2", "Model", "Zeta" }, col.Cast<string>());

            var empty = new stringCollection();
            empty.Sort();
            Assert.Empty(empty);
        }
    }
}
