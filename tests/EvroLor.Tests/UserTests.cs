/*
 * Tests user data access through the stored procedure manager and related managers. It covers
 * creating and updating users, user lists by unit and search text, work days, department
 * assignments, and giving users without a normal unit membership one. It also covers the user
 * setting cache and the absence user caches. Several tests insert rows with raw SQL and then check
 * what the cached managers return before and after a refresh or reset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class UserTests
    {
        /// <summary>
        /// With id 0 a new user is created; with a known id that user is updated and the same id is
        /// returned. The login name is the lower-case surname, and the dates are fixed.
        /// </summary>
        private static ulong NewUser(string surname, string firstname = "Max", ulong id = 0)
        {
            var usr = new AbsenceUser { ID = id, SurName = surname, FirstName = firstname, MiddleName = "", LoginName = surname.ToLower(), Memo = "",
                Birthday = new DateTime(1980, 5, 1), EntryDate = new DateTime(2010, 1, 1), RetirementDate = new DateTime(2045, 12, 31), EntryApprovalCount = 1 };
            return StoredProceduresManager.SetUser(usr, "geheim", true, 0, false, true, false);
        }

        [Fact]
        public void SetUserCreatesAUserAndUpdatesIt()
        {
            ulong id = NewUser("Anlage");
            Assert.True(id > 0);
            Assert.Equal(id, NewUser("Geändert", "Eva", id));

            DataRow row = StoredProceduresManager.GetUser(id, "de").Rows.Cast<DataRow>().Single();
            Assert.Equal("Geändert", row["surname"]);
            Assert.Equal("Eva", row["firstname"]);
            Assert.Equal(true, row["SubstitutionRequired"]);
        }

        [Fact]
        public void UserListsCoverAllOrOneOrgUnitAndTheSearchTerm()
        {
            // Two units with fixed ids, each holding one of the users. Passing -1 as the previous
            // unit adds an assignment.
            Contect.OpenCommand("INSERT INTO OrganisationalUnit (organisationalUnitID, organisationalUnitName) VALUES (71, 'Einkauf'), (72, 'Verkauf')");
            ulong a = NewUser("Listenmann"), b = NewUser("Sortierer");
            AbteilungsManagerStatic.Save(new AbteilungEx { organisationalUnitID = 71 }, a, -1);
            AbteilungsManagerStatic.Save(new AbteilungEx { organisationalUnitID = 72 }, b, -1);

            Func<DataTable, ulong[]> ids = t => t.Rows.Cast<DataRow>().Select(r => Convert.ToUInt64(r["userID"])).ToArray();
            // -1 as the unit lists users of every unit, and 71 limits the list to that unit. The
            // search text "ortier" finds the user whose surname contains it.
            var all = ids(StoredProceduresManager.GetUserList("de", -1, -1));
            Assert.Contains(a, all);
            Assert.Contains(b, all);
            Assert.Equal(new[] { a }, ids(StoredProceduresManager.GetUserList("de", 71, -1)));
            Assert.Equal(new[] { b }, ids(StoredProceduresManager.GetUserListByName("de", -1, -1, "ortier", "NORMAL", 1)));
            Assert.Equal("Verkauf", StoredProceduresManager.GetOrganisationalUnitListOfUser("de", b).Rows[0]["organisationalUnitName"]);
        }

        [Fact]
        public void WorkDaysAreSetOverwrittenAndDeleted()
        {
            ulong id = NewUser("Planzeit");
            // Monday is written twice and the second value replaces the first. That leaves 240 and
            // 300 in day order, and Monday has weekDayID 2.
            StoredProceduresManager.SetUserWorkDay(id, new WorkDay(WorkWeekDay.MONDAY, 480));
            StoredProceduresManager.SetUserWorkDay(id, new WorkDay(WorkWeekDay.MONDAY, 240));
            StoredProceduresManager.SetUserWorkDay(id, new WorkDay(WorkWeekDay.FRIDAY, 300));

            var rows = StoredProceduresManager.GetUserWorkDays(id).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { 240, 300 }, rows.Select(r => Convert.ToInt32(r["workTime"])));
            Assert.Equal(2, Convert.ToInt32(rows[0]["weekDayID"]));

            // Deleting removes all work days of the user.
            StoredProceduresManager.DeleteUserWorkDays(id);
            Assert.Equal(0, StoredProceduresManager.GetUserWorkDays(id).Rows.Count);
        }

        [Fact]
        public void DepartmentIsInsertedThenChangedAndListed()
        {
            Contect.OpenCommand("INSERT INTO OrganisationalUnit (organisationalUnitID, organisationalUnitName) VALUES (81, 'Lager'), (82, 'Versand')");
            // With an unreachable connection, the forced load throws a SqlException.
            DatabaseFixture.WithConnectionString(DatabaseFixture.UnreachableConnectionString(), () => Assert.ThrowsAny<SqlException>(() => AbteilungsManagerStatic.GetList(true)));
            // nach dem gescheiterten Laden lädt der nächste Aufruf neu
            Assert.Contains(AbteilungsManagerStatic.GetList(), x => x.organisationalUnitID == 81);
            ulong id = NewUser("Abteiler");
            var lager = new AbteilungEx { organisationalUnitID = 81 };
            var versand = AbteilungsManagerStatic.GetList(true).Single(x => x.organisationalUnitID == 82);
            Assert.Equal("Versand", versand.organisationalUnitName);

            // -1 adds the user to Lager. Saving Lager again with 81 as the previous unit returns
            // false. Moving from 81 to Versand succeeds and leaves one unit, 82.
            Assert.True(AbteilungsManagerStatic.Save(lager, id, -1));
            Assert.False(AbteilungsManagerStatic.Save(lager, id, 81));
            Assert.True(AbteilungsManagerStatic.Save(versand, id, 81));
            var units = StoredProceduresManager.GetOrganisationalUnitListOfUser("de", id).Rows;
            Assert.Equal(1, units.Count);
            Assert.Equal(82, Convert.ToInt32(units[0]["organisationalUnitID"]));
        }

        [Fact]
        public void UsersWithoutNormalMembershipGetOneInTheRootUnit()
        {
            // The root unit with id 0 is created only if it does not exist yet.
            Contect.OpenCommand("IF NOT EXISTS (SELECT * FROM OrganisationalUnit WHERE organisationalUnitID = 0) INSERT INTO OrganisationalUnit (organisationalUnitID, organisationalUnitName) VALUES (0, 'Firma')");
            ulong id = NewUser("Ohnegruppe");
            // After CheckNotHasUserNormal, the view must list no users at all. The new user's root
            // membership has level 2, and a second NORMAL membership for the same user is refused
            // with false.
            OrganisationalUnit_has_UserManager.CheckNotHasUserNormal();

            Assert.Equal(0, Contect.OpenCommand("SELECT userID FROM View_CheckNotHasUserNormal").Rows.Count);
            DataRow row = StoredProceduresManager.GetOrganisationalUnitListOfUser("de", id).Rows[0];
            Assert.Equal(2, Convert.ToInt32(row["unitUserLevelID"]));
            Assert.False(OrganisationalUnit_has_UserManager.CreateOrganisationalUnit_has_User(id, "NORMAL"));
        }

        [Fact]
        public void UserSettingsAreCachedUntilRefreshOrReset()
        {
            // The first read, with true, loads from the database. Sprache is inserted afterwards,
            // is not seen and reads as an empty string until Reset.
            Contect.OpenCommand("INSERT INTO UserSetting (userID, setting, value) VALUES (901, 'Farbe', 'blau')");
            Assert.Equal("blau", UserSettingsManager.GetUserSettings(901, "Farbe", true));

            Contect.OpenCommand("INSERT INTO UserSetting (userID, setting, value) VALUES (901, 'Sprache', 'de')");
            Assert.Equal("", UserSettingsManager.GetUserSettings(901, "Sprache"));
            // RefreshItem changes only the cached value: after Reset, Farbe reads blau from the
            // database again.
            UserSettingsManager.RefreshItem(901, "Farbe", "rot");
            Assert.Equal("rot", UserSettingsManager.GetUserSettings(901, "Farbe"));

            UserSettingsManager.Reset();
            Assert.Equal("de", UserSettingsManager.GetUserSettings(901, "Sprache"));
            Assert.Equal("blau", UserSettingsManager.GetUserSettings(901, "Farbe"));
        }

        [Fact]
        public void AbsenceUserIdIsFoundByFirstAndSurname()
        {
            // A surname containing an apostrophe must still be found; an unknown first name gives
            // 0.
            ulong id = NewUser("O'Brien", "Sean");
            Assert.Equal(id, AbsenceUserManagerStatic.GetUserIdByFirstSurName("Sean", "O'Brien"));
            Assert.Equal(0UL, AbsenceUserManagerStatic.GetUserIdByFirstSurName("Niemand", "O'Brien"));
        }

        [Fact]
        public void AbsenceUserCachesKeepTheFirstItemPerId()
        {
            // Two instances share one cache. A second instance sees the first SetItem, a later
            // SetItem for the same id is ignored, and Refresh empties the cache.
            var mngr = new AbsenceUserManager();
            mngr.SetItem(new AbsenceUser { ID = 5, SurName = "Erster" });
            mngr.SetItem(new AbsenceUser { ID = 5, SurName = "Zweiter" });
            Assert.Equal("Erster", new AbsenceUserManager().GetItem(5).SurName);
            mngr.Refresh();
            Assert.Null(mngr.GetItem(5));

            // The static manager keeps a separate cache that the instance does not see. RemoveItem
            // drops one entry and Clear drops all of them.
            AbsenceUserManagerStatic.AddItem(new AbsenceUser { ID = 6 });
            AbsenceUserManagerStatic.AddItem(new AbsenceUser { ID = 7 });
            AbsenceUserManagerStatic.RemoveItem(6);
            Assert.Null(AbsenceUserManagerStatic.GetItem(6));
            Assert.NotNull(AbsenceUserManagerStatic.GetItem(7));
            Assert.Null(mngr.GetItem(7));
            AbsenceUserManagerStatic.Clear();
            Assert.Null(AbsenceUserManagerStatic.GetItem(7));
        }

        [Fact]
        public void ComparersTakeUsersWithTheSameIdAsEqual()
        {
            // Both comparers match on ID alone, so the two users with ID 1 count as one and 3
            // users give 2.
            var users = new[] { new AbsenceUser { ID = 1, SurName = "A" }, new AbsenceUser { ID = 1, SurName = "B" }, new AbsenceUser { ID = 2 } };
            Assert.Equal(2, users.Distinct(new AbsenceUserByIDComparer()).Count());
            Assert.Equal(2, users.Distinct(new AbsenceUserEqualityComparer()).Count());
        }
    }
}
