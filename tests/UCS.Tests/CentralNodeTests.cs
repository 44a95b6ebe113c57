/*
 * Covers the node table: insert, reads by id or NodeCD with and without locks, the stale-update
 * rule, paging, EncodeString round trips, and a delete that also clears rows linked to the node.
 * Rows in the linked tables are written by hand from s_RelationTables, and RelationCounts counts
 * them before and after the delete. Other tests check tag sorting, matching and merging on an
 * unsaved node, and owner-attribute flags that the test appends to UCSSystemValues.ini. A last
 * test checks that cloud settings are saved with the node and read back, and that the secret is
 * encrypted in CloudOptionString.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using lorrevia.INIStoreV2.UCSCTR;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Nodes (C5), their tags (C6) and cloud settings (C7), against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class CentralNodeTests : OwnerDBTest
    {
        /// <summary>
        /// Tables of the node delete with rows inserted by hand: table, key column, NodeID column
        /// </summary>
        private static readonly string[][] s_RelationTables = { new[] { "B01T", "B01000", "B01101" }, new[] { "J11T", "J11000", "J11001" }, new[] { "V23T", "V23000", "V23004" } };

        public CentralNodeTests(SqlServerFixture inFixture) : base(inFixture)
        {
        }

        /// <summary>
        /// A fresh code from NewCD with prefix "N" keeps each node's NodeCD unique across tests.
        /// </summary>
        private static TBLNode NewNode(AllowSalesNodeTypeCode inAllowSalesNodeType)
        {
            TBLNode tmpNode = new TBLNode();
            tmpNode.NodeCD = SqlServerFixture.NewCD("N");
            tmpNode.AllowSalesNodeType = inAllowSalesNodeType;
            return tmpNode;
        }

        /// <summary>
        /// An owner attribute code with the flags, added to UCSSystemValues.ini (keeping the keys already there)
        /// </summary>
        private static string NewOwnerAttribute(params string[] inFlags)
        {
            string tmpCD = SqlServerFixture.NewCD("A");
            // Existing lines are kept so that codes written by earlier calls stay valid. With no
            // file, the list starts empty.
            List<string> tmpLines = File.Exists(TestINI.PathOf("UCSSystemValues.ini")) ? File.ReadAllLines(TestINI.PathOf("UCSSystemValues.ini")).ToList() : new List<string>();
            // Each flag becomes "OwnerAttribute.<code>.<flag>", such as
            // "OwnerAttribute.X.AllowTCPPortWatch=0" for a code X.
            tmpLines.AddRange(inFlags.Select(f => "OwnerAttribute." + tmpCD + "." + f));
            TestINI.Write("UCSSystemValues.ini", tmpLines.ToArray());
            return tmpCD;
        }

        /// <summary>
        /// Rows of the node in A99T and in the hand-filled node-delete tables
        /// </summary>
        private static int[] RelationCounts(UCSDBConnectOwner inConnect, string inNodeID)
        {
            // A99T is counted on its key column A99000, the others on their NodeID column. The
            // order is A99T, B01T, J11T, V23T.
            return new[] { Count(inConnect, "A99T", "A99000", inNodeID) }.Concat(s_RelationTables.Select(t => Count(inConnect, t[0], t[2], inNodeID))).ToArray();
        }

        [Fact]
        public void TBLNode_InsertReadUpdateDeleteWithItsRelationsPageAndEncodeString()
        {
            TBLOwner tmpOwner;
            using (UCSDBConnectOwner tmpConnect = Open(out tmpOwner))
            {
                TBLNode tmpNode = NewNode(AllowSalesNodeTypeCode.AzureRole190);
                tmpNode.NodeName = "web";
                tmpNode.SelectTags = new[] { "web", "db" };
                tmpNode.AllowAgentLog = false;
                TBLNode tmpOther = NewNode(AllowSalesNodeTypeCode.NetworkDevice);
                Commit(tmpConnect, t =>
                {
                    foreach (TBLNode tmpEach in new[] { tmpNode, tmpOther })
                    {
                        tmpEach.Insert(t);
                        foreach (string[] tmpTable in s_RelationTables)
                        {
                            // Each linked table gets one row per node, with a new key and that
                            // node's NodeID.
                            TBLBaseOwner.ExecuteNonQuery(string.Format("insert into {0} ({1}, {2}) values ({3}, {4})", tmpTable[0], tmpTable[1], tmpTable[2],
                                DBTableSQLBase.SetDBString(GUID.GetGUID()), DBTableSQLBase.SetDBString(tmpEach.NodeID)), t, TBLBaseOwner.CommandTimeout);
                        }
                    }
                });
                Assert.Equal(new[] { 1, 1, 1, 1 }, RelationCounts(tmpConnect, tmpNode.NodeID));

                Commit(tmpConnect, t =>
                {
                    // The table-lock read and the row-lock read must find the same node.
                    TBLNode tmpByCD = TBLNode.GetTBLNodeFromNodeCDWithTabLock(t, tmpNode.NodeCD);
                    Assert.Equal(tmpNode.NodeID, TBLNode.GetTBLNodeFromNodeCDWithLock(t, tmpNode.NodeCD).NodeID);
                    TBLNode tmpLocked = TBLNode.GetTBLNodeWithLock(t, tmpNode.NodeID);
                    tmpLocked.Remarks = "rack 4";
                    tmpLocked.Update(t);
                    // tmpByCD was read before tmpLocked's update, so it is stale. Its UpdateCount
                    // stays 0 after the refusal.
                    Assert.Throws<SQLNonQueryException>(() => tmpByCD.Update(t));
                    Assert.Equal(0, tmpByCD.UpdateCount);
                });

                TBLNode tmpRead = TBLNode.GetTBLNodeFromNodeCD(tmpConnect, tmpNode.NodeCD);
                TBLNode tmpCopy = new TBLNode(tmpRead.EncodeString);
                foreach (TBLNode tmpEach in new[] { tmpRead, tmpCopy })
                {
                    // Type, sales type, cloud type and OS all come from AllowSalesNodeType. Tags
                    // come back sorted, and one update gives UpdateCount 1.
                    Assert.Equal(new object[] { tmpNode.NodeID, "rack 4", 1, "web", "db,web", NodeTypeCode.Agent_Windows, SalesNodeTypeCode.Windows, CloudTypeCode.Other, NodeOSTypeCode.Windows, true },
                        new object[] { tmpEach.NodeID, tmpEach.Remarks, tmpEach.UpdateCount, tmpEach.NodeName, tmpEach.SelectTag_CSVString, tmpEach.NodeType, tmpEach.SalesNodeType, tmpEach.CloudType, tmpEach.NodeOSType, tmpEach.UseAgent });
                }

                // owner attributes: the watches the owner allows, and the agent functions the node allows when the owner controls them
                tmpOwner.OwnerAttributeCD = NewOwnerAttribute("AllowTCPPortWatch=0", "UseControlAgentWatch=1");
                // This owner exists only in memory, and only its attribute code matters here.
                TBLOwner tmpFreeOwner = new TBLOwner();
                tmpFreeOwner.OwnerAttributeCD = NewOwnerAttribute("AllowCustomWatch=0");
                TBLNode tmpReadOther = TBLNode.GetTBLNode(tmpConnect, tmpOther.NodeID);
                // tmpOwner forbids TCP port watches and controls agent functions, so the node's
                // AllowAgentLog=false gives false. tmpFreeOwner forbids custom watches and leaves
                // agent log allowed. The network device uses no agent and gets neither custom
                // watch nor agent resource.
                Assert.Equal(new[] { false, true, false, true, true, false, true, false, false, false },
                    new[] { tmpRead.UseTCPPort(tmpOwner), tmpRead.UseCustomWatch(tmpOwner), tmpRead.GetAllowAgentLog(tmpOwner), tmpRead.GetAllowAgentResource(tmpOwner),
                        tmpRead.UseTCPPort(tmpFreeOwner), tmpRead.UseCustomWatch(tmpFreeOwner), tmpRead.GetAllowAgentLog(tmpFreeOwner),
                        tmpReadOther.UseAgent, tmpReadOther.UseCustomWatch(tmpOwner), tmpReadOther.GetAllowAgentResource(tmpOwner) });

                string tmpSelect = "Select * From A01T Where A01000 in (" + DBTableSQLBase.SetDBString(tmpNode.NodeID) + "," + DBTableSQLBase.SetDBString(tmpOther.NodeID) + ") order by A01001";
                Assert.Equal(2, TBLNode.GetTBLNodePage(tmpSelect, 1, 5, tmpConnect).Length);
                // Ordered by A01001, the second row holds the larger NodeCD.
                Assert.Equal(new[] { tmpNode.NodeCD, tmpOther.NodeCD }.Max(), TBLNode.GetTBLNodePage(tmpSelect, 2, 5, tmpConnect).Single().NodeCD);

                Commit(tmpConnect, t => TBLNode.GetTBLNode(t, tmpNode.NodeID).Delete(t));
                Assert.Null(TBLNode.GetTBLNode(tmpConnect, tmpNode.NodeID));
                // The delete clears this node's rows in A99T and in every hand-filled table.
                Assert.Equal(new[] { 0, 0, 0, 0 }, RelationCounts(tmpConnect, tmpNode.NodeID));
                // The other node's linked rows must be left alone.
                Assert.Equal(new[] { 1, 1, 1, 1 }, RelationCounts(tmpConnect, tmpOther.NodeID));
            }
        }

        [Fact]
        public void TBLBaseOwner_SelectTags_SortMatchAndMerge()
        {
            TBLNode tmpNode = new TBLNode();
            // Setting the CSV string sorts the tags, so "web,db,app" reads as app, db, web.
            tmpNode.SelectTag_CSVString = "web,db,app";
            Assert.Equal(new[] { "app", "db", "web" }, tmpNode.SelectTags);
            Assert.True(tmpNode.UseSelectTags);
            // One tag in common is enough for a match. An empty list never matches.
            Assert.True(tmpNode.MatchSelectTag(new[] { "cache", "web" }));
            Assert.False(tmpNode.MatchSelectTag(new[] { "cache", "zone" }));
            Assert.False(tmpNode.MatchSelectTag(new string[0]));
            // Merging gives the sorted union without duplicates.
            Assert.Equal(new[] { "app", "cache", "db", "web" }, tmpNode.MergeSelectTags(new[] { "cache", "db" }));

            tmpNode.SelectTags = new string[0];
            // With no tags, matching is always false and merging returns just the given tags.
            Assert.False(tmpNode.UseSelectTags);
            Assert.False(tmpNode.MatchSelectTag(new[] { "web" }));
            Assert.Equal(new[] { "db" }, tmpNode.MergeSelectTags(new[] { "db" }));
        }

        [Fact]
        public void TBLNode_CloudSettingsAreStoredEncryptedWithTheNodeAndReadBack()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                TBLNode tmpRole = NewNode(AllowSalesNodeTypeCode.WindowsOnAzureRole);
                tmpRole.TBLNode_AzureRole.FollowupAzureDeploymentSlotType = FollowupAzureDeploymentSlotTypeCode.Staging;
                tmpRole.TBLNode_AzureRole.CertificatePassword = "secret-1";
                tmpRole.TBLNode_AzureRole.RoleName = "WebRole";
                TBLNode tmpVM = NewNode(AllowSalesNodeTypeCode.LinuxOnAzureVM);
                tmpVM.TBLNode_AzureVM.UseAPIWatch = true;
                tmpVM.TBLNode_AzureVM.CertificatePassword = "secret-2";
                tmpVM.TBLNode_AzureVM.DeploymentName = "deploy-1";
                TBLNode tmpAmazon = NewNode(AllowSalesNodeTypeCode.WindowsOnAmazon);
                tmpAmazon.TBLNode_Amazon.UseAPIWatch = true;
                tmpAmazon.TBLNode_Amazon.CertificateID = "secret-3";
                tmpAmazon.TBLNode_Amazon.RegionSystemName = "ap-northeast-1";
                tmpAmazon.TBLNode_Amazon.InstanceID = "i-0abc";
                Commit(tmpConnect, t => { tmpRole.Insert(t); tmpVM.Insert(t); tmpAmazon.Insert(t); });

                TBLNode tmpReadRole = TBLNode.GetTBLNode(tmpConnect, tmpRole.NodeID);
                TBLNode tmpReadVM = TBLNode.GetTBLNode(tmpConnect, tmpVM.NodeID);
                TBLNode tmpReadAmazon = TBLNode.GetTBLNode(tmpConnect, tmpAmazon.NodeID);
                // CloudType comes from AllowSalesNodeType, and the Linux VM type also sets
                // NodeOSType to Linux.
                Assert.Equal(new object[] { CloudTypeCode.AzureRole, FollowupAzureDeploymentSlotTypeCode.Staging, "secret-1", "WebRole",
                        CloudTypeCode.AzureVM, NodeOSTypeCode.Linux, true, "secret-2", "deploy-1", CloudTypeCode.Amazon, "secret-3", "i-0abc" },
                    new object[] { tmpReadRole.CloudType, tmpReadRole.TBLNode_AzureRole.FollowupAzureDeploymentSlotType, tmpReadRole.TBLNode_AzureRole.CertificatePassword, tmpReadRole.TBLNode_AzureRole.RoleName,
                        tmpReadVM.CloudType, tmpReadVM.NodeOSType, tmpReadVM.TBLNode_AzureVM.UseAPIWatch, tmpReadVM.TBLNode_AzureVM.CertificatePassword, tmpReadVM.TBLNode_AzureVM.DeploymentName,
                        tmpReadAmazon.CloudType, tmpReadAmazon.TBLNode_Amazon.CertificateID, tmpReadAmazon.TBLNode_Amazon.InstanceID });

                // stored encrypted with the node's id as the key
                Assert.DoesNotContain("secret-1", tmpReadRole.CloudOptionString);
                Assert.Contains("secret-1", new CryptoP2(tmpRole.NodeID).Decode(tmpReadRole.CloudOptionString));
            }
        }
    }
}
