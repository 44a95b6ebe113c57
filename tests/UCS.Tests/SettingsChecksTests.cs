/*
 * Checks tag normalisation in CentralCommon, webhook address parsing and relay URLs in
 * WebHookCommon, and how DTSExtensionInfo encodes its plans. Each test first writes the settings
 * lines its checks read, through TestINI, then asserts both the result codes and the normalised
 * out values.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Tag lists (B6), webhook addresses (B7) and DTS extension plans, with their settings
    /// </summary>
    public class SettingsChecksTests
    {
        /// <summary>
        /// Writes the given lines into UCSSystemValues.ini, the settings file that the tag and
        /// webhook checks read.
        /// </summary>
        private static void WriteSystemValues(params string[] inLines)
        {
            TestINI.Write("UCSSystemValues.ini", inLines);
        }

        [Fact]
        public void CentralCommon_CheckTags_NormalisesAndRefuses()
        {
            WriteSystemValues("Node_Tag_MaximumCount=3");
            string[] tmpTags;

            // Entries are trimmed, empty ones between commas are dropped, and the rest come back
            // sorted: " web , db,,app " gives app, db, web.
            Assert.Equal(CentralCommon.CheckTagResultCode.OK, CentralCommon.CheckTags(" web , db,,app ", out tmpTags));
            Assert.Equal(new[] { "app", "db", "web" }, tmpTags);
            Assert.Equal(CentralCommon.CheckTagResultCode.OK, CentralCommon.CheckTags(new[] { "b", " a" }, out tmpTags));
            Assert.Equal(new[] { "a", "b" }, tmpTags);
            // An empty string is accepted and gives an empty array.
            Assert.Equal(CentralCommon.CheckTagResultCode.OK, CentralCommon.CheckTags(string.Empty, out tmpTags));
            Assert.Empty(tmpTags);

            Assert.Equal(CentralCommon.CheckTagResultCode.TagError, CentralCommon.CheckTags("ok,<bad>"));
            // A 33-character tag is refused.
            Assert.Equal(CentralCommon.CheckTagResultCode.TagError, CentralCommon.CheckTags(new[] { new string('x', 33) }, out tmpTags));
            // "a" and "a " collide once trimmed; on this failure the out array is empty.
            Assert.Equal(CentralCommon.CheckTagResultCode.Deplicate, CentralCommon.CheckTags(new[] { "a", "a " }, out tmpTags));
            Assert.Empty(tmpTags);
            // Four tags against a maximum of 3.
            Assert.Equal(CentralCommon.CheckTagResultCode.MaximumError, CentralCommon.CheckTags("a,b,c,d"));
        }

        [Fact]
        public void WebHookCommon_ChecksAddressesAndBuildsRelayPoints()
        {
            WriteSystemValues(@"Teams_Pattern=https://hooks\.example\.com/\S+",
                "WebHook_RelayPoint_CloudWatch=http://127.0.0.1:8080/cw/%OwnerCD%/%Token%",
                "WebHook_RelayPoint_EMail=http://127.0.0.1:8080/mail/%Token%");
            TestINI.Write("UCSCentralValues.ini", "LB4_Enable=1");
            string tmpTo;
            string[] tmpItems;

            Assert.True(WebHookCommon.CheckWebHookAddr("Teams.https://hooks.example.com/abc", out tmpTo));
            // Only the kind prefix is lowercased; the URL after it is kept as written.
            Assert.Equal("teams.https://hooks.example.com/abc", tmpTo);
            // The host does not match Teams_Pattern, so the address is refused.
            Assert.False(WebHookCommon.CheckTeamsAddr("teams.https://other.example.com/abc", out tmpItems));

            // The address is split on dots into the kind, the channel and the token, with the kind
            // lowercased.
            Assert.True(WebHookCommon.CheckSlackAddr("Slack.general.xoxb-123-abc", out tmpItems));
            Assert.Equal(new[] { "slack", "general", "xoxb-123-abc" }, tmpItems);
            // A token with this prefix is refused.
            Assert.False(WebHookCommon.CheckSlackAddr("slack.general.xoxq-123", out tmpItems));

            Assert.True(WebHookCommon.CheckWebHookAddr("Kicker.t01.node1,node2.tagA", out tmpTo));
            // The kind is lowercased and the second part uppercased (t01 to T01); the node list
            // and tag stay as written.
            Assert.Equal("kicker.T01.node1,node2.tagA", tmpTo);
            Assert.True(WebHookCommon.CheckWebHookAddr("kicker.t01", out tmpTo));
            Assert.Equal("kicker.T01", tmpTo);
            LB4_Additional_SelectNode_WebHook[] tmpNodes;
            LB4_Additional_SelectTag_WebHook[] tmpTags;
            // An empty part between two dots gives no nodes, while the tag is still parsed.
            Assert.True(WebHookCommon.CheckKickerAddr("kicker.t01..tagA", out tmpItems, out tmpNodes, out tmpTags));
            Assert.Empty(tmpNodes);
            Assert.Equal("tagA", tmpTags[0].EncodeString);
            Assert.False(WebHookCommon.CheckKickerAddr("kicker.t-1", out tmpItems, out tmpNodes, out tmpTags));
            Assert.False(WebHookCommon.CheckKickerAddr("kicker.t01.bad node", out tmpItems, out tmpNodes, out tmpTags));
            // A failed check sets the out address to the empty string.
            Assert.False(WebHookCommon.CheckWebHookAddr("mail.x.y.z.w", out tmpTo));
            Assert.Equal(string.Empty, tmpTo);

            // The placeholders are replaced: %OwnerCD% with OWNER1 and %Token% with tok.
            Assert.Equal("http://127.0.0.1:8080/cw/OWNER1/tok", WebHookCommon.GetCloudWatchRelayPoint("OWNER1", "tok"));
            Assert.Equal("http://127.0.0.1:8080/mail/tok", WebHookCommon.GetSendGridRelayPoint("tok"));
        }

        [Fact]
        public void WebHookCommon_DisabledKindsAreRefused()
        {
            // With each kind's flag set to 0, an address of that kind is refused even when
            // otherwise well formed.
            WriteSystemValues("Teams_Enable=0", "Slack_Enable=0");
            TestINI.Write("UCSCentralValues.ini", "LB4_Enable=0");
            string tmpTo;

            Assert.False(WebHookCommon.CheckWebHookAddr("teams.https://outlook.office.com/webhook/abc", out tmpTo));
            Assert.False(WebHookCommon.CheckWebHookAddr("slack.general.xoxb-123", out tmpTo));
            Assert.False(WebHookCommon.CheckWebHookAddr("kicker.t01", out tmpTo));
        }

        /// <summary>
        /// Puts the seven plan values in the order that the expected arrays list them.
        /// </summary>
        private static int[] ValuesOf(DTSExtensionInfo inInfo)
        {
            return new[] { inInfo.Price, inInfo.MaximumUploadHostCount, inInfo.MaximumUploadCount, inInfo.MaximumUploadSizeGB,
                inInfo.MaximumDownloadHostCount, inInfo.MaximumDownloadCount, inInfo.MaximumDownloadSizeGB };
        }

        [Fact]
        public void DTSExtensionInfo_PlansFromSettingsRoundTrip()
        {
            // The Large line has only a price and a non-number, so the expected Large plan is
            // price 400 plus values 10, 3000, 100, 10, 3000, 100 that do not come from this file.
            TestINI.Write("UCSCentralValues.ini", "DTS_Extension_Price_Minimum=100,1,2,3,4,5,6", "DTS_Extension_Price_Large=400,x");
            var tmpExpected = new[]
            {
                new { Type = DTSExtensionInfo.ExtensionTypeCode.None, Values = new[] { 0, 0, 0, 0, 0, 0, 0 } },
                new { Type = DTSExtensionInfo.ExtensionTypeCode.Minimum, Values = new[] { 100, 1, 2, 3, 4, 5, 6 } },
                new { Type = DTSExtensionInfo.ExtensionTypeCode.Large, Values = new[] { 400, 10, 3000, 100, 10, 3000, 100 } },
            };
            foreach (var tmpPlan in tmpExpected)
            {
                DTSExtensionInfo tmpInfo = new DTSExtensionInfo { ExtensionType = tmpPlan.Type };
                Assert.Equal(tmpPlan.Values, ValuesOf(tmpInfo));
                // A preset plan encodes as just its type number, so its values come from the
                // settings again when it is decoded.
                Assert.Equal(((int)tmpPlan.Type).ToString(), tmpInfo.EncodeString);
                DTSExtensionInfo tmpRead = new DTSExtensionInfo(tmpInfo.EncodeString);
                Assert.Equal(tmpPlan.Type, tmpRead.ExtensionType);
                Assert.Equal(tmpPlan.Values, ValuesOf(tmpRead));
            }
            // "100" decodes to a plan with an upload limit of 3 GB, and MaximumUploadSize is that
            // limit in bytes: 3 × 1024³ = 3221225472.
            Assert.Equal(3L * 1024 * 1024 * 1024, new DTSExtensionInfo("100").MaximumUploadSize);

            DTSExtensionInfo tmpCustom = new DTSExtensionInfo { ExtensionType = DTSExtensionInfo.ExtensionTypeCode.Custom, Price = 9, MaximumDownloadSizeGB = 7 };
            // A custom plan encodes as 9999 followed by the seven values, with the ones left unset
            // written as 0.
            Assert.Equal("9999,9,0,0,0,0,0,7", tmpCustom.EncodeString);
            Assert.Equal(new[] { 9, 0, 0, 0, 0, 0, 7 }, ValuesOf(new DTSExtensionInfo(tmpCustom.EncodeString)));

            // An unknown type, an empty string, a custom plan with only six values, and a negative
            // value are each refused with UserException.
            Assert.Throws<UserException>(() => new DTSExtensionInfo("500"));
            Assert.Throws<UserException>(() => new DTSExtensionInfo(string.Empty));
            Assert.Throws<UserException>(() => new DTSExtensionInfo("9999,1,2,3,4,5,6"));
            Assert.Throws<UserException>(() => new DTSExtensionInfo("9999,1,2,3,4,5,6,-1"));
        }
    }
}
