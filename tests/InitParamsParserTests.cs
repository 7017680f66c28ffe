/*
 * Checks InitParamsParser.Parse: items split at the first equals sign, commas inside quotes kept,
 * items without an equals sign or empty dropped, key order kept, and null or empty text giving no
 * entries.
 */
using System.Collections.Generic;
using Xunit;

namespace SharePointSilverlightHosting.Tests {
    public class InitParamsParserTests {
        [Fact]
        public void ParseSplitsAtTheFirstEqualsKeepsQuotedCommasAndDropsItemsWithoutEquals() {
            Dictionary<string, string> parsed = InitParamsParser.Parse("k=a=b,lonely,q=\"x,y\",,e=");

            Assert.Equal(new[] { "k", "q", "e" }, parsed.Keys);
            Assert.Equal("a=b", parsed["k"]);
            Assert.Equal("\"x,y\"", parsed["q"]);
            Assert.Equal("", parsed["e"]);
        }

        [Fact]
        public void ParseOfNullOrEmptyTextGivesNoEntries() {
            Assert.Empty(InitParamsParser.Parse(null));
            Assert.Empty(InitParamsParser.Parse(""));
        }
    }
}
