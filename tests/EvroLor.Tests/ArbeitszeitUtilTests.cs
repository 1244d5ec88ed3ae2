/*
 * Checks ArbeitszeitUtil and HistorischeArbeitszeitManager against the shared database. Helpers
 * insert users, time profiles and group contexts with plain SQL through Contect and read back the
 * generated keys via OUTPUT INSERTED. The tests then check user loading, groups and shifts, shift
 * rotation, choosing the worktime, holiday factors, historical worktime definitions and the shadow
 * table of work days. The constructor sets the German culture and Dispose restores the old one.
 * xUnit creates a new instance for each test, so every test gets this setup. Global parameters
 * saved in the shadow-table test change what the manager's reads return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Evrolor.Zeiterfassung.Data;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class ArbeitszeitUtilTests : IDisposable
    {
        /// <summary>
        /// The connection string comes from the DatabaseFixture that the collection injects.
        /// </summary>
        private readonly string cs;
        /// <summary>
        /// Captured before the constructor switches cultures, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;

        public ArbeitszeitUtilTests(DatabaseFixture db)
        {
            cs = db.ConnectionString;
            // GetUser übergibt die ersten zwei Buchstaben der Kultur als Sprache; unter Mono ist sie hier oft die invariante
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
        }

        /// <summary>
        /// Runs an INSERT with OUTPUT INSERTED and returns the new key as ulong.
        /// </summary>
        private static ulong Id(string insert)
        {
            return (ulong)Contect.ExecuteScalarLong(insert);
        }

        /// <summary>
        /// Both extra and values start with a comma and are appended after entryDate. For example,
        /// ", loginName" goes with ", 'elang'". The first name is always 'Eva'.
        /// </summary>
        private static ulong NewUser(string surname, string extra = "", string values = "")
        {
            return Id("INSERT INTO [User] (surname, firstname, entryDate" + extra + ") OUTPUT INSERTED.userID VALUES ('" + surname + "', 'Eva', '2020-01-01'" + values + ")");
        }

        /// <summary>
        /// Times are stored as datetimes on 1900-01-01, and only the time part is used. von and bis
        /// fill only the Monday columns. The default pause is two NULLs, which means no break.
        /// </summary>
        private static ulong NewZeitprofil(string name, string von, string bis, int prio = 0, string pause = "NULL, NULL")
        {
            return Id("INSERT INTO Zeitprofil (bezeichnung, vonAzMo, bisAzMo, vonPause, bisPause, prioritaet) OUTPUT INSERTED.id VALUES ('" + name + "', '1900-01-01 " + von + "', '1900-01-01 " + bis + "', " + pause + ", " + prio + ")");
        }

        /// <summary>
        /// Links a group to a context of the given type, valid from 2024-01-01. The priority
        /// decides between competing shifts.
        /// </summary>
        private static void Kontext(ulong gruppe, int typ, ulong kontext, int prioritaet = 0)
        {
            Contect.OpenCommand("INSERT INTO Gruppe_Kontext (gruppeId, kontextTypId, kontextId, gueltigVon, prioritaet) VALUES (" + gruppe + ", " + typ + ", " + kontext + ", '2024-01-01 00:00:00.0000000 +01:00', " + prioritaet + ")");
        }

        [Fact]
        public void GetUserLoadsNamesOrgUnitAttributesAuthorisationsDeputyAndNtsid()
        {
            // The deputy is created first so its id can go into defaultDeputyID.
            ulong deputy = NewUser("Vertreter");
            // NTSID is stored encrypted with Cryptor and read back in plain text when GetNTSID is
            // set.
            ulong id = NewUser("Lang", ", loginName, defaultDeputyID, NTSID, genderValue", ", 'elang', " + deputy + ", '" + new Cryptor().Encrypt("S-1-5-21-7") + "', 'female'");
            Contect.OpenCommand("INSERT INTO OrganisationalUnit (organisationalUnitID, organisationalUnitName) VALUES (7101, 'Lager')");
            Contect.OpenCommand("INSERT INTO OrganisationalUnit_has_User (organisationalUnitID, userID, unitUserLevelID, unitUserTypeID) VALUES (7101, " + id + ", 2, 'NORMAL')");
            Contect.OpenCommand("INSERT INTO Authorisation VALUES ('AZ_LESEN', 'Arbeitszeit lesen'), ('AZ_ORG', 'Abteilung')");
            Contect.OpenCommand("INSERT INTO User_has_Authorisation VALUES (" + id + ", 'AZ_LESEN', 1)");
            // The grant to the unit shows up in user.OrgUnit.Authorisations, and the grant to the
            // user shows up in user.Authorisations.
            Contect.OpenCommand("INSERT INTO OrganisationalUnit_has_Authorisation VALUES (7101, 2, 'AZ_ORG')");
            ulong attr = Id("INSERT INTO UserAttribute (userAttributeName) OUTPUT INSERTED.userAttributeID VALUES ('AZ_Schuhgröße')");
            Contect.OpenCommand("INSERT INTO UserAttributePredefinedValue (userAttributeID, predefinedValue) VALUES (" + attr + ", '42')");
            Contect.OpenCommand("INSERT INTO User_has_UserAttribute VALUES (" + id + ", " + attr + ", '42')");

            AbsenceUser user = ArbeitszeitUtil.GetUser(id, cs, GetDeputy: true, GetNTSID: true);

            // The full name is formatted as "surname, firstname".
            Assert.Equal("Lang, Eva", user.UserFullName);
            Assert.Equal(Gender.FEMALE, user.Gender);
            Assert.True(user.IsActive);
            Assert.Equal("S-1-5-21-7", user.NTSID);
            Assert.Equal("Vertreter", user.DefaultDeputy.SurName);
            Assert.Equal("Lager", user.OrgUnit.Name);
            Assert.Equal(2, user.OrgUnitLevel);
            Assert.Equal("AZ_ORG", user.OrgUnit.Authorisations.Single().ID);
            Assert.True(user.Authorisations.Single().Allowed);
            var attribute = user.Attributes.Single(a => a.ID == (int)attr);
            Assert.Equal("42", attribute.PossibleValues.Single().Value);
            Assert.Equal("Lang", ArbeitszeitUtil.GetMitarbeiter(id, cs).SurName);
            // An unknown id does not return null. It returns a user whose first name is
            // "Administrator".
            Assert.Equal("Administrator", ArbeitszeitUtil.GetUser(999999, cs).FirstName);
            // Assert.Throws needs the exact type, so a failed connection must come out as a plain
            // SystemException.
            Assert.Throws<SystemException>(() => ArbeitszeitUtil.GetUser(id, DatabaseFixture.UnreachableConnectionString()));
        }

        [Fact]
        public void GroupsShiftsAndTimeProfilesAreRead()
        {
            // No User row exists for 7201. The employee is known only through its Gruppe_Kontext
            // link.
            var ma = new Mitarbeiter { ID = 7201 };
            ulong zp = NewZeitprofil("Früh", "06:00", "14:00", 3);
            ulong gruppe = Id("INSERT INTO Gruppe (bezeichnung) OUTPUT INSERTED.id VALUES ('Team 7201')");
            Kontext(gruppe, KontextTyp.Mitarbeiter.id, ma.ID);
            Kontext(gruppe, KontextTyp.Zeitprofil.id, zp, 5);

            Assert.Equal(gruppe, ArbeitszeitUtil.ErmittleGruppenDesMitarbeiters(ma, cs).Single().GruppeId);
            var zeitprofil = ArbeitszeitUtil.ErmittleZeitprofil(zp, cs);
            // Monday 06:00 to 14:00 with no break is 480 minutes. Tuesday has no times, so it is
            // not valid.
            Assert.Equal(480m, zeitprofil.AZMontag.GetMinuten());
            Assert.False(zeitprofil.AZDienstag.IstGueltig());
            // This goes from the profile back to its groups and returns them as Schicht objects.
            Assert.Equal(gruppe, ((Schicht)ArbeitszeitUtil.ErmittleGruppenkontexte(zeitprofil, cs).Single()).GruppeId);
            var schicht = ArbeitszeitUtil.SchichtenErmitteln(gruppe, cs).Single();
            Assert.Equal("Früh", schicht.Zeitprofil.Bezeichnung);
            // The priority is taken from the group link (5), not from the profile's own priority
            // (3).
            Assert.Equal(5, schicht.Prioritaet);
            Assert.Single(ArbeitszeitUtil.ErmittleZugeordneteKontexte(gruppe, KontextTyp.Mitarbeiter, cs));
        }

        [Fact]
        public void ShiftRotationLeavesVersatzDaysFreeAfterSevenDays()
        {
            var start = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero);
            var schicht = new Schicht(new Zeitprofil()) { GueltigVon = start, VersatzAmEnde = 2 };

            // Days 0 to 6 from GueltigVon form the seven-day cycle. Days 7 and 8 are the two
            // Versatz days, and day 9 is a normal day again.
            Assert.Equal(new[] { false, true, true, false }, new[] { 6, 7, 8, 9 }.Select(d => ArbeitszeitUtil.IstTagImSchichtVersatz(schicht, start.AddDays(d))));
            schicht.VersatzAmEnde = 0;
            // With VersatzAmEnde at 0, day 8 is no longer a Versatz day.
            Assert.False(ArbeitszeitUtil.IstTagImSchichtVersatz(schicht, start.AddDays(8)));
        }

        [Fact]
        public void WorktimeTakesTheHighestPriorityShiftPerGroupMinusBreaks()
        {
            var ma = new Mitarbeiter { ID = 7202 };
            // 4 March 2024 is a Monday, so it matches the Monday-only profile columns.
            var monday = new DateTime(2024, 3, 4);
            ulong gruppe = Id("INSERT INTO Gruppe (bezeichnung) OUTPUT INSERTED.id VALUES ('Team 7202')");
            Kontext(gruppe, KontextTyp.Mitarbeiter.id, ma.ID);
            // Halbtag has group priority 1, while the two long profiles share group priority 2 and
            // differ only in their own priority.
            Kontext(gruppe, KontextTyp.Zeitprofil.id, NewZeitprofil("Halbtag", "08:00", "12:00"), 1);
            Kontext(gruppe, KontextTyp.Zeitprofil.id, NewZeitprofil("Lang", "08:00", "17:00", 0, "'1900-01-01 12:00', '1900-01-01 12:45'"), 2);
            Kontext(gruppe, KontextTyp.Zeitprofil.id, NewZeitprofil("Lang-Prio", "08:00", "16:30", 1, "'1900-01-01 12:00', '1900-01-01 12:30'"), 2);

            var info = ArbeitszeitUtil.GetWorktime(monday, ma, true, cs);

            // Group priority 2 beats 1, and the profile priority 1 beats 0, so Lang-Prio wins.
            // That gives 08:00 to 16:30, 510 minutes, less a 30-minute break, which is 480. Lang
            // would have given 540 - 45 = 495.
            Assert.Equal(480m, info.Worktime);
            Assert.Equal("Lang-Prio", info.Schichten.Single().Zeitprofil.Bezeichnung);
            // Passing false as the third argument leaves Worktime null.
            Assert.Null(ArbeitszeitUtil.GetWorktime(monday, ma, false, cs).Worktime);
        }

        [Fact]
        public void HolidayFactorRemovesHalvesOfTheTargetTime()
        {
            var day = new DateTime(2024, 12, 24);
            // The holiday's date is in 2000, yet it still applies to 24 December 2024 in the
            // checks below.
            Func<decimal, CalendarDate> holiday = v => new CalendarDate { DateValue = new DateTime(2000, 12, 24), VacationSubtractionValue = v, IsVacationLabel = "Ja" };
            Func<string, CalendarEntry> entry = cls => new CalendarEntry { EntryStart = day, EntryEnd = day, Type = new CalendarEntryType { CalClass = cls } };
            var none = new CalendarEntry[0];
            var morning = entry("ABSENCE");
            morning.EndVormittag = true;
            var sollzeit = entry("ABSENCE_MIT_SOLLZEIT");
            sollzeit.Type.SollZeit = TimeSpan.FromHours(2);

            // The target time is 480 minutes. A subtraction value of 1 removes all of it, and 0.5
            // leaves 4 hours.
            Assert.Equal(TimeSpan.Zero, ArbeitszeitUtil.MultiplikationsfaktorFeiertage(true, new List<CalendarDate> { holiday(1m) }, 480, day, none, none));
            Assert.Equal(TimeSpan.FromHours(4), ArbeitszeitUtil.MultiplikationsfaktorFeiertage(true, new List<CalendarDate> { holiday(0.5m) }, 480, day, none, none));
            // With the trailing true, the holiday leaves the full 8 hours.
            Assert.Equal(TimeSpan.FromHours(8), ArbeitszeitUtil.MultiplikationsfaktorFeiertage(true, new List<CalendarDate> { holiday(1m) }, 480, day, none, none, true));
            // With the first flag false, the holiday is not applied.
            Assert.Equal(TimeSpan.FromHours(8), ArbeitszeitUtil.MultiplikationsfaktorFeiertage(false, new List<CalendarDate> { holiday(1m) }, 480, day, none, none));
            // An ABSENCE that ends in the morning halves the 8 hours to 4.
            Assert.Equal(TimeSpan.FromHours(4), ArbeitszeitUtil.MultiplikationsfaktorFeiertage(false, new List<CalendarDate>(), 480, day, none, new[] { morning }));
            // An ABSENCE_MIT_SOLLZEIT yields its own SollZeit of 2 hours.
            Assert.Equal(TimeSpan.FromHours(2), ArbeitszeitUtil.MultiplikationsfaktorFeiertage(false, new List<CalendarDate>(), 480, day, none, new[] { sollzeit }));
        }

        /// <summary>
        /// Builds a Monday definition with WorkTime in hours at 100 percent.
        /// </summary>
        private static ArbeitszeitDefinition Definition(ulong user, int year, int month, int day, double hours)
        {
            return new ArbeitszeitDefinition { userID = user, WeekDay = WorkWeekDay.MONDAY, WorkTime = hours, ValidFrom = new DateTime(year, month, day), Prozentual = 100 };
        }

        [Fact]
        public void HistoricalDefinitionsAreReadByDateAndWeekDay()
        {
            ulong user = NewUser("Historie");
            // There are two Monday definitions: 8 hours from 2020-01-06 and 6 hours from
            // 2023-01-02.
            ArbeitszeitUtil.PartWorkDaysErstellen(Definition(user, 2020, 1, 6, 8), cs, 1);
            ArbeitszeitUtil.PartWorkDaysErstellen(Definition(user, 2023, 1, 2, 6), cs, 1);

            // 2 May 2022 falls between the two start dates, so the 2020 definition applies.
            Assert.Equal(8, ArbeitszeitUtil.ErmittleArbeitszeitDefinitionMitGueltigkeitAmTag(user, new DateTime(2022, 5, 2), cs).WorkTime);
            Assert.True(ArbeitszeitUtil.HistArbeitszeitBereitsAktiviert(user, cs));
            Assert.False(ArbeitszeitUtil.HistArbeitszeitBereitsAktiviert(user + 1000, cs));
            // Only the 2023 definition starts after 1 January 2021.
            Assert.Equal(6, ArbeitszeitUtil.ErmittleArbeitszeitDefinitionenFuerMitarbeiterAbDatum(user, new DateTime(2021, 1, 1), cs).Single().WorkTime);
            ulong zweiTage = NewUser("Zwei Tage");
            var dienstag = Definition(zweiTage, 2023, 1, 3, 4);
            dienstag.WeekDay = WorkWeekDay.TUESDAY;
            ArbeitszeitUtil.PartWorkDaysErstellen(Definition(zweiTage, 2023, 1, 2, 6), cs, 1);
            ArbeitszeitUtil.PartWorkDaysErstellen(dienstag, cs, 1);
            // Tuesday, valid from 2023-01-03, comes before Monday, valid from 2023-01-02. The
            // newest ValidFrom comes first, as in the full list below.
            Assert.Equal(new[] { WorkWeekDay.TUESDAY, WorkWeekDay.MONDAY }, ArbeitszeitUtil.ErmittleArbeitszeitDefinitionenFuerMitarbeiterAbDatum(zweiTage, new DateTime(2021, 1, 4), cs).Select(d => d.WeekDay).ToArray());
            // With true, both historical Monday rows are returned.
            Assert.Equal(2, ArbeitszeitUtil.ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter(user, WorkWeekDay.MONDAY, cs, true).Count);
            // The current definition is the latest one, with 6 hours.
            Assert.Equal(6, ArbeitszeitUtil.ErmittleDefinitionMitAktuellenGueltigkeit(user, WorkWeekDay.MONDAY, cs).WorkTime);
            var week = ArbeitszeitUtil.ErmittleWorkDayKistMitAktuellenGueltigkeit(user, cs);
            // The week list starts with Sunday. WorkTime is in minutes here, so 6 hours is 360 and
            // is at index 1.
            Assert.Equal(new[] { 0, 360, 0, 0, 0, 0, 0 }, week.Select(w => w.WorkTime));
            Assert.Equal(360, ArbeitszeitUtil.ErmittleWorkDayMitAktuellenGueltigkeit(user, WorkWeekDay.MONDAY, cs).WorkTime);

            var all = HistorischeArbeitszeitManager.ErmittleArbeitszeitFuerTagUndMitarbeiter(user);
            Assert.Equal(new DateTime?[] { new DateTime(2023, 1, 2), new DateTime(2020, 1, 6) }, all.Select(d => d.ValidFrom));
            HistorischeArbeitszeitManager.FillLocalCache();
            Assert.Contains(HistorischeArbeitszeitManager.Ermittle_All_ArbeitszeitFuerTagUndMitarbeiter(), d => d.userID == user);
            // 2 May 2022 is a Monday and 3 May a Tuesday, and the user has only a Monday
            // definition.
            Assert.True(HistorischeArbeitszeitManager.ErmittleIsArbeitTag(user, new DateTime(2022, 5, 2)));
            Assert.False(HistorischeArbeitszeitManager.ErmittleIsArbeitTag(user, new DateTime(2022, 5, 3)));
            HistorischeArbeitszeitManager.FRemoveLocalCache();
            Assert.Empty(HistorischeArbeitszeitManager.LocalCacheOfDefinition);
        }

        [Fact]
        public void PartWorkDaysAreCreatedAndSoftDeleted()
        {
            // User 7401 has no User row, and 9 is recorded as the user who makes the change.
            ulong id = ArbeitszeitUtil.PartWorkDaysErstellen(Definition(7401, 2024, 1, 1, 4), cs, 9);

            Assert.Equal(id, HistorischeArbeitszeitManager.ErmittleArbeitszeitFuerTagUndMitarbeiter(7401).Single().Id);
            // The delete is soft: the row stays with geaendertUserID set to 9, but it is no longer
            // listed.
            Assert.True(ArbeitszeitUtil.DeletePartWorkDays(id, cs, 9));
            Assert.Empty(HistorischeArbeitszeitManager.ErmittleArbeitszeitFuerTagUndMitarbeiter(7401));
            Assert.Equal(9L, Contect.ExecuteScalarLong("SELECT geaendertUserID FROM UserWorkDay WHERE id = " + id));
        }

        [Fact]
        public void WorkDaysInPeriodComeFromTheShadowTableInsideItsRange()
        {
            ulong id = NewUser("Schatten");
            // Only Monday has time in the weekday pattern. Days without a shadow row fall back to
            // it.
            var user = new AbsenceUser(id, "Eva", "Schatten") { WorkDays = new WorkDayList { new WorkDay(WorkWeekDay.SATURDAY, 0), new WorkDay(WorkWeekDay.SUNDAY, 0), new WorkDay(WorkWeekDay.MONDAY, 480) } };
            // The shadow rows are 1 June with 300 minutes and 3 June with 0 minutes.
            foreach (var tag in new[] { Tuple.Create(1, 300), Tuple.Create(3, 0) })
            {
                using (var conn = new SqlConnection(cs))
                using (var cmd = new SqlCommand("INSERT INTO WorkDaysShadowNew (userID, datum, isWorkDay, workTime) VALUES (@USERID, @DATUM, 1, @WORKTIME)", conn))
                {
                    cmd.Parameters.Add("@USERID", SqlDbType.BigInt).Value = (long)id;
                    cmd.Parameters.Add("@DATUM", SqlDbType.DateTime).Value = new DateTime(2024, 6, tag.Item1);
                    cmd.Parameters.Add("@WORKTIME", SqlDbType.Int).Value = tag.Item2;
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            // These settings turn the shadow table on and mark 1 to 30 June as filled.
            GlobalParameterManager.Save("WORKDAYSHADOW_ISAKTIVIERT", "True");
            GlobalParameterManager.Save("SHADOWTABELLE_IS_ON", "0");
            GlobalParameterManager.Save("WORKDAYSHADOW_GEFUELLTE_ERSTESDATUM", "2024-06-01");
            GlobalParameterManager.Save("WORKDAYSHADOW_GEFUELLTE_LETZTESDATUM", "2024-06-30");
            Assert.True(HistorischeArbeitszeitManager.IsShadowTabelleAktiviert(true) && HistorischeArbeitszeitManager.ShadowTabelleIsON(true));
            Assert.Equal(new DateTime(2024, 6, 30), HistorischeArbeitszeitManager.ShadowTabelleEndDate(true));
            Assert.Equal(new DateTime(2024, 6, 1), HistorischeArbeitszeitManager.ShadowTabelleStartDate(true));

            // The period runs for nine days, from Monday 27 May to Tuesday 4 June. On 3 June the
            // shadow row with 0 minutes overrides Monday's 480.
            var days = HistorischeArbeitszeitManager.GetIsUserWorkDayInPeriod(user, new DateTime(2024, 5, 27), new DateTime(2024, 6, 4));

            // Mo-Fr vor dem Bereich nach Wochentag, Sa 01.06. und Mo 03.06. aus der Schattentabelle, So und Di ohne Zeile nach Wochentag
            Assert.Equal(new[] { true, false, false, false, false, true, false, false, false }, days.Values);
            // der letzte Tag des Zeitraums kommt ebenfalls aus der Schattentabelle (Mo 03.06. ohne Arbeitszeit)
            Assert.False(HistorischeArbeitszeitManager.GetIsUserWorkDayInPeriod(user, new DateTime(2024, 6, 1), new DateTime(2024, 6, 3))[new DateTime(2024, 6, 3)]);
            HistorischeArbeitszeitManager.WorkWithLocalCache = true;   // Schattentabelle aller Benutzer auf einmal (ErmittleWorkDayShadowDataForAll)
            // Reading through the local cache gives the same nine values.
            Assert.Equal(days.Values, HistorischeArbeitszeitManager.GetIsUserWorkDayInPeriod(user, new DateTime(2024, 5, 27), new DateTime(2024, 6, 4)).Values);
            HistorischeArbeitszeitManager.WorkWithLocalCache = false;
            // The cache holds the user's June shadow rows in date order, 300 and then 0.
            HistorischeArbeitszeitManager.RefreshHistorischeArbeitszeitCache(id, new DateTime(2024, 6, 1), new DateTime(2024, 6, 30));
            Assert.Equal(new[] { 300, 0 }, HistorischeArbeitszeitManager.HistorischeArbeitszeitCache.Select(s => s.WorkTime));

            GlobalParameterManager.Save("WORKDAYSHADOW_ISAKTIVIERT", "False");
            GlobalParameterManager.Save("SHIFT_MODULE", "1");
            Assert.False(HistorischeArbeitszeitManager.IsShadowTabelleAktiviert(true));
            Assert.True(HistorischeArbeitszeitManager.IsSchichtenModulAktiv(true));
            // With the shadow table off and the shift module on, the period result is empty.
            Assert.Empty(HistorischeArbeitszeitManager.GetIsUserWorkDayInPeriod(user, new DateTime(2024, 5, 27), new DateTime(2024, 6, 3)));
            GlobalParameterManager.Save("SHIFT_MODULE", "0");
            // The module is switched off again and read once more before other tests of the
            // collection run.
            HistorischeArbeitszeitManager.IsSchichtenModulAktiv(true);
        }
    }
}
