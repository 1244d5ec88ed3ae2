/*
 * Tests the string-valued sync settings and the sync job object list. SyncSetting converts its
 * text value to bool, int, double or DateTime. When the text does not parse, it returns the given
 * default, or null for the nullable forms. SyncJobHasObjectList drops exact duplicates and hands
 * out the object ids grouped by type.
 */
using System;
using EvroLor.Utils.SyncService;
using Xunit;

namespace EvroLor.Tests
{
    public class SyncSettingTests
    {
        /// <summary>
        /// Builds a Maintenance setting with a fixed id and name, so only the value changes between
        /// cases.
        /// </summary>
        private static SyncSetting Setting(string value)
        {
            return new SyncSetting(SyncSettingsTyp.Maintenance, 0, "X", value);
        }

        [Fact]
        public void ValuesAreParsedOrFallBackToDefault()
        {
            Assert.True(Setting("True").ToBool());
            // "ja" is not a bool literal, so ToBool returns the passed default true and ToBoolNull
            // returns null.
            Assert.True(Setting("ja").ToBool(true));
            Assert.Null(Setting("ja").ToBoolNull());
            Assert.Equal(42, Setting("42").ToInt(7));
            Assert.Equal(7, Setting("4x2").ToInt(7));
            // The expected text is produced with the current culture, so the test does not depend
            // on the decimal sign.
            Assert.Equal(2.5, Setting((2.5).ToString()).ToDouble());
            Assert.Equal(1.5, Setting("abc").ToDouble(1.5));
            // Dates are read only in the form yyyyMMdd; a dotted day.month.year string gives null.
            Assert.Equal(new DateTime(2026, 12, 11), Setting("20261211").ToDateTime());
            Assert.Null(Setting("11.12.2026").ToDateTime());
            // With a null value, ToString returns the passed fallback.
            Assert.Equal("d", new SyncSetting(SyncSettingsTyp.Maintenance, 0, "X") { Value = null }.ToString("d"));
        }

        [Fact]
        public void ObjectsAreAddedOnceAndListedByType()
        {
            var list = new SyncJobHasObjectList();
            // The second add repeats both type and id and is dropped. The same id under another
            // type counts as a new entry, and so does the same id with a different string id,
            // which gives 4 entries. Each getter then lists only the ids of its own type.
            list.Add(new SyncJobHasObject { ObjectTyp = SyncJobHasObjectTyp.UserInBerict, ObjectId = 5 });
            list.Add(new SyncJobHasObject { ObjectTyp = SyncJobHasObjectTyp.UserInBerict, ObjectId = 5 });
            list.Add(new SyncJobHasObject { ObjectTyp = SyncJobHasObjectTyp.UnitsInBerict, ObjectId = 5 });
            list.Add(new SyncJobHasObject { ObjectTyp = SyncJobHasObjectTyp.EntryChangeInBericht, ObjectId = 9, ObjectStringId = "APPROVAL" });
            list.Add(new SyncJobHasObject { ObjectTyp = SyncJobHasObjectTyp.EntryChangeInBericht, ObjectId = 9, ObjectStringId = "CREATE" });

            Assert.Equal(4, list.GetAllList().Count);
            Assert.Equal(new ulong[] { 5 }, list.GetMitarbeiterIdList());
            Assert.Equal(new[] { 5 }, list.GetUnitsIdList());
            Assert.Equal(new[] { "APPROVAL", "CREATE" }, list.GetCalendarEntryStatusList());
            Assert.Empty(list.GetSkillIdList());
        }
    }
}
