/*
 * Checks the global parameter store through both GlobalParameterManager and
 * GlobalParameterManagerStatic. A value written by one class is read back by the other, the
 * DATACACHE switch follows the stored value, and reading the list recreates a dropped
 * GlobalDefaults table.
 */
using System.Linq;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class GlobalParameterTests
    {
        [Fact]
        public void SavedParameterIsReadBackAndOverwritten()
        {
            // The apostrophe in the value checks that it reaches the database and comes back
            // unchanged.
            Assert.True(GlobalParameterManager.Save("TEST_PARAM", "O'Neil"));
            Assert.Equal("O'Neil", GlobalParameterManager.GetItem("TEST_PARAM").value);

            Assert.True(GlobalParameterManagerStatic.Save("TEST_PARAM", "zwei"));
            Assert.Equal("zwei", GlobalParameterManager.GetGlobalParameter("TEST_PARAM").value);
            Assert.Equal("zwei", GlobalParameterManagerStatic.GetItem("TEST_PARAM").value);
            Assert.Contains(GlobalParameterManager.GetList(true), p => p.parameter == "TEST_PARAM" && p.value == "zwei");
            // An unknown parameter yields an item whose value is empty.
            Assert.Equal("", GlobalParameterManager.GetItem("GIBT_ES_NICHT").value);
        }

        [Fact]
        public void DataCacheSwitchIsReadFromTheDatabase()
        {
            GlobalParameterManager.Save("DATACACHE", "1");
            // Refresh comes before DataCacheOnOff so the switch reflects the value just saved.
            // After the static class stores 0, both classes report false.
            GlobalParameterManager.Refresh();
            Assert.True(GlobalParameterManager.DataCacheOnOff());

            GlobalParameterManagerStatic.Save("DATACACHE", "0");
            GlobalParameterManagerStatic.Refresh();
            Assert.False(GlobalParameterManagerStatic.DataCacheOnOff());
            Assert.False(GlobalParameterManager.DataCacheOnOff());
        }

        [Fact]
        public void MissingTableIsCreatedAgainWhenTheListIsRead()
        {
            Contect.OpenCommand("DROP TABLE GlobalDefaults");
            Assert.False(Contect.ExistTable("GlobalDefaults"));

            // Reading the list when the table is missing returns nothing and creates the table
            // again, which the column check then confirms.
            Assert.Empty(GlobalParameterManager.GetList(true));
            Assert.True(Contect.ExistColumn("GlobalDefaults", "parameter"));
            Assert.True(GlobalParameterManager.Save("NACH_REPARATUR", "1"));
            Assert.Equal("1", GlobalParameterManager.GetItem("NACH_REPARATUR", true).value);
        }
    }
}
