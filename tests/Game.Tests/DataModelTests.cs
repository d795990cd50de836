/*
 * Checks how the data model reaches the game. A fresh data folder makes the game unbundle the
 * shipped file and write datamodel.json, and a second run in the same folder reads that copy. A
 * folder holding an unreadable copy with a version-0 config is discarded and unbundled again.
 * DataModelWireTests runs without the game: it reads the shipped JSON as the server model, fills
 * the server's null tables, and writes that model as binary. It then reads the binary as the
 * client model and compares the daily bonus tables with the same JSON read straight as the client
 * model.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The data model: the shipped file unbundled, read and post-processed at boot.
    public class DataModelTests
    {
        [Fact]
        public void FirstStartUnbundlesTheShippedDataAndReadsIt()
        {
            string data = GameProcess.NewDataFolder();
            // DataModelCacheData is tapped after three seconds, and the gets that follow read the
            // model it loaded.
            string log = GameProcess.RunIn(data, "wait 3", "tap InitializationManager.DataModelCacheData",
                "get ClientDataModel.current.pveChaptersDM.Count",
                "get ClientDataModel.current.infoDM.version", "quit");
            Assert.Contains("DataModelFile: unbundling", log);
            Assert.Contains("[get] ClientDataModel.current.pveChaptersDM.Count = 2", log);
            Assert.Contains("[get] ClientDataModel.current.infoDM.version = 1", log);
            // The unbundled copy is written to the data folder's root, where the second run finds
            // it.
            Assert.True(File.Exists(Path.Combine(data, "datamodel.json")));

            // A second start reads the cached copy without unbundling.
            string again = GameProcess.RunIn(data, "wait 3", "tap InitializationManager.DataModelCacheData",
                "get ClientDataModel.current.infoDM.version", "quit");
            // RunIn with the same folder reuses the copy, so no unbundling line may appear.
            Assert.DoesNotContain("DataModelFile: unbundling", again);
            Assert.Contains("[get] ClientDataModel.current.infoDM.version = 1", again);
        }

        [Fact]
        public void ATooOldCopyIsDiscardedAndTheShippedOneUnbundled()
        {
            string data = GameProcess.NewDataFolder();
            File.WriteAllText(Path.Combine(data, "datamodel.json"), "not a data model");
            // The config claims version 0 with a placeholder hash, so the copy counts as too old.
            File.WriteAllText(Path.Combine(data, "datamodel.config"), "version=0\nhash=x\nassetUrl=file:///\n");
            string log = GameProcess.RunIn(data, "wait 3", "tap InitializationManager.DataModelCacheData",
                "get ClientDataModel.current.infoDM.version", "quit");
            Assert.Contains("discarding the dynamic data model", log);
            Assert.Contains("DataModel too old, going to unbundle and try again.", log);
            Assert.Contains("[get] ClientDataModel.current.infoDM.version = 1", log);
        }
    }
}

namespace Game.Tests
{
    using System;
    using System.Collections;
    using System.Reflection;

    // The two models share one wire form: what the server's model writes, the client's reads.
    public class DataModelWireTests
    {
        [Fact]
        public void TheServersModelWritesTheDailyBonusTablesWhereTheClientReadsThem()
        {
            byte[] shipped = File.ReadAllBytes(Path.Combine(Start.FindRepo(), "StreamingAssets", "datamodel.json"));
            ServerDataModel server = ThriftUtility.DeserializeJson<ServerDataModel>(shipped);
            // Tables that only the server keeps are not in the shipped file: give them empty values.
            foreach (FieldInfo f in typeof(ServerDataModel).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Fields the shipped file filled are left as they are.
                if (f.GetValue(server) != null) continue;
                // Arrays need Array.CreateInstance with length 0, because Activator.CreateInstance
                // cannot build an array. Any other type needs a parameterless constructor, or the
                // test throws.
                f.SetValue(server, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            }
            // The binary round trip is what makes a field-order mismatch between the two models
            // show up.
            ClientDataModel client = ThriftUtility.DeserializeBinary<ClientDataModel>(ThriftUtility.SerializeBinary(server));
            ClientDataModel expected = ThriftUtility.DeserializeJson<ClientDataModel>(shipped);

            // NotEmpty comes first so that matching counts cannot pass with both tables empty.
            Assert.NotEmpty(expected.dailyRewardsDM);
            Assert.Equal(expected.dailyRewardsDM.Count, client.dailyRewardsDM.Count);
            Assert.Equal(expected.dailyBonusSetsDM.Count, client.dailyBonusSetsDM.Count);
            Assert.Equal(expected.consecutiveLoginBonusDM.Count, client.consecutiveLoginBonusDM.Count);
            // The unlock level is compared as a plain value from the config table.
            Assert.Equal(expected.dailyBonusConfigDM.dailyBonusUnlockLevel, client.dailyBonusConfigDM.dailyBonusUnlockLevel);
        }
    }
}
