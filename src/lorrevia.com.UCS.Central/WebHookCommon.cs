/*
 * Validates webhook destination addresses written as dot-separated items and rebuilds them in a
 * normalized form. CheckWebHookAddr tries Teams, then Slack, then Kicker, each gated by an INI
 * enable flag, and returns the first match. Teams and Slack lowercase the prefix and match the
 * remaining items against INI regex patterns; Kicker parses a task code plus optional node and tag
 * lists and turns a UserException from parsing into false. Two helpers build relay URLs by filling
 * placeholders in INI templates.
 */
using System;
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    public class WebHookCommon
    {
        /// <summary>
        /// Order matters: an address accepted as Teams never reaches the Slack or Kicker checks;
        /// when nothing matches the output is the empty string.
        /// </summary>
        public static bool CheckWebHookAddr(string inToAddr, out string outToAddr)
        {
            string[] tItems;
            if (CheckTeamsAddr(inToAddr, out tItems)) {
                // Rejoins prefix and remainder, so "TEAMS.abc.def" becomes "teams.abc.def"; the
                // remainder keeps any further dots.
                outToAddr = tItems[0] + "." + tItems[1];
                return true;
            }
            if (CheckSlackAddr(inToAddr, out tItems)) {
                // Slack yields exactly three items, so "SLACK.chan.tok" becomes "slack.chan.tok".
                outToAddr = tItems[0] + "." + tItems[1] + "." + tItems[2];
                return true;
            }
            LB4_Additional_SelectNode_WebHook[] tLB4_Additional_SelectNodes;
            LB4_Additional_SelectTag_WebHook[] tLB4_Additional_SelectTags;
            if (CheckKickerAddr(inToAddr, out tItems, out tLB4_Additional_SelectNodes, out tLB4_Additional_SelectTags)) {
                System.Text.StringBuilder tSB = new System.Text.StringBuilder();
                // For Kicker the first item is the lowercased "kicker" and the second is the task
                // code normalized by Code_LB4TaskCD.Check, not the raw input.
                tSB.Append(tItems[0]);
                tSB.Append(".");
                tSB.Append(tItems[1]);
                tSB.Append(".");
                // Each selected node and tag is re-encoded through its EncodeString and joined by
                // the CSV helper.
                CSV tCSVNodes = new CSV(tLB4_Additional_SelectNodes.Length);
                for (Int32 tIDX = 0; tIDX < tLB4_Additional_SelectNodes.Length; tIDX++) {
                    tCSVNodes.Items[tIDX] = tLB4_Additional_SelectNodes[tIDX].EncodeString;
                }
                tSB.Append(tCSVNodes.Plain);
                tSB.Append(".");
                CSV tCSVTags = new CSV(tLB4_Additional_SelectTags.Length);
                for (Int32 tIDX = 0; tIDX < tLB4_Additional_SelectTags.Length; tIDX++) {
                    tCSVTags.Items[tIDX] = tLB4_Additional_SelectTags[tIDX].EncodeString;
                }
                tSB.Append(tCSVTags.Plain);
                outToAddr = tSB.ToString();
                // If the tag text, or both node and tag texts, come out empty, the result ends in
                // "." or ".." and those trailing dots are removed.
                if (outToAddr.EndsWith("..")) {
                    outToAddr = outToAddr.Substring(0, outToAddr.Length - 2);
                }
                else if (outToAddr.EndsWith(".")) {
                    outToAddr = outToAddr.Substring(0, outToAddr.Length - 1);
                }
                return true;
            }
            outToAddr = string.Empty;
            return false;
        }
        public static bool CheckTeamsAddr(string inToAddr, out string[] outToItems)
        {
            // When Teams is disabled, returns false with an empty array without looking at the
            // address.
            if (!INISystemValues.INIInstance.Teams_Enable) {
                outToItems = new string[0];
                return false;
            }
            string[] tItems = inToAddr.Split(new char[] {'.'});
            // At least one dot is required, so "teams" alone is rejected.
            if (tItems.Length <= 1) {
                outToItems = new string[0];
                return false;
            }
            outToItems = new string[2];
            outToItems[0] = tItems[0].ToLower();
            // The prefix is compared case-insensitively; on a wrong prefix the two-element array
            // goes back with its second entry still null.
            if (outToItems[0] != "teams") {
                return false;
            }
            // Substring(6) is within range because the first item is exactly "teams" followed by a
            // dot, so everything after "teams." is kept.
            outToItems[1] = inToAddr.Substring(6);
            // This passes false as the last argument, while the Slack checks pass true.
            if (!CheckMethod.RegularExpression(outToItems[1], INISystemValues.INIInstance.Teams_Pattern, false)) {
                return false;
            }
            return true;
        }
        public static bool CheckSlackAddr(string inToAddr, out string[] outToItems)
        {
            if (!INISystemValues.INIInstance.Slack_Enable) {
                outToItems = new string[0];
                return false;
            }
            // The split array itself is the output, so even on failure the caller may receive the
            // raw items.
            outToItems = inToAddr.Split(new char[] {'.'});
            // Exactly three items are required, so neither the channel nor the token may contain a
            // dot.
            if (outToItems.Length != 3) {
                return false;
            }
            outToItems[0] = outToItems[0].ToLower();
            if (outToItems[0] != "slack") {
                return false;
            }
            if (!CheckMethod.RegularExpression(outToItems[1], INISystemValues.INIInstance.Slack_Channel_Pattern, true)) {
                return false;
            }
            // The token passes if it matches either the user-token or the bot-token pattern.
            if (!CheckMethod.RegularExpression(outToItems[2], INISystemValues.INIInstance.Slack_UserToken_Pattern, true) &&
                !CheckMethod.RegularExpression(outToItems[2], INISystemValues.INIInstance.Slack_BotToken_Pattern, true)) {
                return false;
            }
            return true;
        }
        public static bool CheckKickerAddr(string inToAddr, out string[] outToItems, out LB4_Additional_SelectNode_WebHook[] outLB4_Additional_SelectNodes, out LB4_Additional_SelectTag_WebHook[] outLB4_Additional_SelectTags)
        {
            // Gated by the central INI LB4 flag rather than the system INI flags used by Teams and
            // Slack.
            if (!INICentralValues.INIInstance.LB4_Enable) {
                outToItems = new string[0];
                outLB4_Additional_SelectNodes = new LB4_Additional_SelectNode_WebHook[0];
                outLB4_Additional_SelectTags = new LB4_Additional_SelectTag_WebHook[0];
                return false;
            }
            try {
                outToItems = inToAddr.Split(new char[] {'.'});
                // Two to four items are accepted: kicker.TaskCD, optionally a third item parsed as
                // nodes and a fourth parsed as tags; tags cannot be given without nodes.
                if (outToItems.Length == 4) {
                    outToItems[0] = doGetKicker(outToItems[0]);
                    outToItems[1] = doGetTaskCD(outToItems[1]);
                    outLB4_Additional_SelectNodes = LB4_Additionals<LB4_Additional_SelectNode_WebHook>.GetMembers(outToItems[2]);
                    outLB4_Additional_SelectTags  = LB4_Additionals<LB4_Additional_SelectTag_WebHook>.GetMembers(outToItems[3]);
                }
                else if (outToItems.Length == 3) {
                    outToItems[0] = doGetKicker(outToItems[0]);
                    outToItems[1] = doGetTaskCD(outToItems[1]);
                    outLB4_Additional_SelectNodes = LB4_Additionals<LB4_Additional_SelectNode_WebHook>.GetMembers(outToItems[2]);
                    outLB4_Additional_SelectTags  = new LB4_Additional_SelectTag_WebHook[0];
                }
                else if (outToItems.Length == 2) {
                    outToItems[0] = doGetKicker(outToItems[0]);
                    outToItems[1] = doGetTaskCD(outToItems[1]);
                    outLB4_Additional_SelectNodes = new LB4_Additional_SelectNode_WebHook[0];
                    outLB4_Additional_SelectTags  = new LB4_Additional_SelectTag_WebHook[0];
                }
                else {
                    outToItems = new string[0];
                    outLB4_Additional_SelectNodes = new LB4_Additional_SelectNode_WebHook[0];
                    outLB4_Additional_SelectTags = new LB4_Additional_SelectTag_WebHook[0];
                    return false;
                }
            }
            catch (UserException) {
                outToItems = new string[0];
                outLB4_Additional_SelectNodes = new LB4_Additional_SelectNode_WebHook[0];
                outLB4_Additional_SelectTags = new LB4_Additional_SelectTag_WebHook[0];
                return false;
            }
            catch (Exception) {
                throw;
            }
            return true;
        }
        private static string doGetKicker(string inItem)
        {
            // Lowercased before comparing, so "KICKER" passes and is returned as "kicker".
            string tKicker = inItem.ToLower();
            if (tKicker != "kicker") {
                throw new UserException("Invalid 1st Item(Not Kicker)");
            }
            return tKicker;
        }
        private static string doGetTaskCD(string inItem)
        {
            string tTaskCD;
            // Any result other than Correct is rejected; the normalized task code from Check
            // replaces the input item.
            if (Code_LB4TaskCD.Check(inItem, out tTaskCD) != Code_LB4TaskCD.CheckResultCode.Correct) {
                throw new UserException("Invalid TaskCD");
            }
            return tTaskCD;
        }
        public static string GetCloudWatchRelayPoint(string inOwnerCD, string inToken)
        {
            // Fills the %OwnerCD% and %Token% placeholders of the CloudWatch relay template,
            // inserting the values unchanged.
            return INISystemValues.GetInstance().WebHook_RelayPoint_CloudWatch.Replace("%OwnerCD%", inOwnerCD).Replace("%Token%", inToken);
        }
        public static string GetSendGridRelayPoint(string inToken)
        {
            // Same substitution for the e-mail relay template, which takes only %Token%.
            return INISystemValues.GetInstance().WebHook_RelayPoint_EMail.Replace("%Token%", inToken);
        }
    }
}
