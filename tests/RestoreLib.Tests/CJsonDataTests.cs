/*
 * Checks how CJsonData parses appliance replies made of a success flag and a data array of
 * records. Each record becomes one dictionary in DataList.
 */
using Xunit;

namespace RestoreLib.Tests
{
    /// <summary>The TS-XL/R5 crawl reads the appliance's replies through CJsonData.</summary>
    public class CJsonDataTests
    {
        [Fact]
        public void SuccessReply_GivesOneDictionaryARecord()
        {
            CJsonData json = new CJsonData();
            Assert.True(json.ParseJson("{\"success\":true,\"data\":[{\"name\":\"share1\",\"access\":[\"taro\",\"hanako\"],\"size\":120},{\"name\":\"share2\",\"comment\":\"社内\"}]}"));

            Assert.True(json.Success);
            Assert.Equal(2, json.DataList.Count);
            Assert.Equal("share1", json.DataList[0]["name"]);
            // A nested array is expected back as its JSON text, and a number as its digits.
            Assert.Equal("[\"taro\",\"hanako\"]", json.DataList[0]["access"]);
            Assert.Equal("120", json.DataList[0]["size"]);
            Assert.Equal("share2", json.DataList[1]["name"]);
            Assert.Equal("社内", json.DataList[1]["comment"]);
        }

        [Fact]
        public void FailedReply_OrReplyWithoutData()
        {
            CJsonData failed = new CJsonData();
            Assert.True(failed.ParseJson("{\"success\":false,\"errors\":{\"reason\":\"login\"}}"));
            Assert.False(failed.Success);
            // A failed reply still parses, and DataList then holds one empty record rather than
            // none.
            Assert.Empty(failed.DataList[0]);

            CJsonData empty = new CJsonData();
            // With no data member, ParseJson returns false, yet Success is still read as true.
            Assert.False(empty.ParseJson("{\"success\":true}"));
            Assert.True(empty.Success);
        }
    }
}
