/*
 * Loads time-recording data from SQL Server and computes a day's target working time from it. The
 * data covers group assignments of employees and time profiles, user records with their
 * authorisations and attributes, time profiles with per-weekday times, and per-weekday
 * working-time definitions. Each query method opens its own connection from the passed connection
 * string, maps the rows into domain objects and closes the connection in finally. Some methods log
 * and rethrow as SystemException, while others log and return what they have read. GetWorktime
 * chains ErmittleGruppenDesMitarbeiters, ErmittleSchichtenDerGruppeGueltigAm, SchichtenErmitteln,
 * ErmittleZugeordneteKontexte and ErmittleZeitprofil, and one overload of the working-time lookups
 * shares a DBCache dictionary under a lock.
 */
using Evrolor.Common;
using Evrolor.Common.Core;
using Evrolor.Zeiterfassung.Data;
using EvroLor.UserManagement;
using EvroLor.Utils.Data.BL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace EvroLor.Utils
{
	/// <summary>
	/// Klasse für Arbeitszeithandling im Zeiterfassungsumfeld, es werden mehrere gleiche in den Merchandisings und in der Administration vorhandenen Klassen hier in einer Klasse gesammelt.
	/// </summary>
	public class ArbeitszeitUtil : GlobalFieldsDB
	{

        /// <summary>
        /// Reads the non-deleted group assignments of one context whose group is active and returns
        /// one IGruppenKontext per row. The concrete type depends on the context type:
        /// GruppenMitarbeiter for an employee and Schicht for a time profile, each built from the
        /// passed ktx cast to Mitarbeiter or Zeitprofil. Validity dates are widened to whole days.
        /// A row without gueltigBis leaves GueltigBis unset. Database and cast errors are logged
        /// and rethrown as SystemException. A query without rows yields an empty collection.
        /// </summary>
        public static ObservableCollection<IGruppenKontext> ErmittleGruppenkontexte(IKontext ktx, string connectionString)
		{
			// Gruppe.id is aliased as gid so that it can be read apart from the assignment's own
			// id column. The column-name constants used below, such as ZEITPROFIL_ID and
			// ZEITPROFIL_AKTIV, come from the GlobalFieldsDB base class.
			string getQuery = "SELECT "
                + "Gruppe.id as gid,"
				+ " Gruppe_Kontext.id,"
				+ " Gruppe_Kontext.gueltigVon, Gruppe_Kontext.gueltigBis,"
				+ " Gruppe_Kontext.aktiv, Gruppe_Kontext.vFarbe, Gruppe_Kontext.hFarbe FROM [Gruppe], [Gruppe_Kontext] "
				+ "WHERE [Gruppe].aktiv = 1 AND [Gruppe_Kontext].geloescht = 0 "
				+ "AND [Gruppe].id = [Gruppe_Kontext].gruppeId AND [Gruppe_Kontext].kontextTypId = @KTXTYP_ID AND [Gruppe_Kontext].kontextId = @KTX_ID";

			ObservableCollection<IGruppenKontext> kontexte = new ObservableCollection<IGruppenKontext>();
			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = new SqlConnection(connectionString);
			// Every command in this class takes its timeout from MyCommandTimeout, which is
			// inherited from GlobalFieldsDB.
			cmd.CommandTimeout = MyCommandTimeout;

			try
			{
				IGruppenKontext kontext = null;
				SqlDataReader reader;

				cmd.Connection = conn;
				cmd.CommandText = getQuery;
				cmd.Parameters.Clear();

                // The context type id is bound as Int and the context id as BigInt, so neither
                // value is spliced into the SQL text.
                cmd.Parameters.Add("@KTXTYP_ID", SqlDbType.Int).Value = ktx.KtxTyp.id;
                cmd.Parameters.Add("@KTX_ID", SqlDbType.BigInt).Value = ktx.KtxId;

                conn.Open();
				reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						// A new object is created for every row, but all of them are built from
						// the same ktx instance.
						if (ktx.KtxTyp.IsMitarbeiter())
						{
							kontext = new GruppenMitarbeiter((Mitarbeiter)ktx);
						}
						else if (ktx.KtxTyp.IsZeitprofil())
						{
							kontext = new Schicht((Zeitprofil)ktx);
						}

						// A bigint column arrives as a boxed long. It must be unboxed as long
						// before it is converted to ulong, because unboxing it directly to ulong
						// would throw InvalidCastException.
						kontext.Id = (ulong)(long)reader[ZEITPROFIL_ID];
						kontext.GruppeId = (ulong)(long)reader["gid"];
						kontext.GueltigVon = (DateTimeOffset)reader["gueltigVon"];
						// The from-value is moved to the start of its day and cut to whole
						// milliseconds, so a stored 14:37 becomes midnight of that day.
						// GetWorktime's comparisons against a calendar day depend on this.
						kontext.GueltigVon = DateTimeUtil.GetStartOfDateWithOffset(kontext.GueltigVon);
						kontext.GueltigVon = DateTimeUtil.TruncateToMilliseconds(kontext.GueltigVon);
						object tmpValue = reader["gueltigBis"];

						if (tmpValue != DBNull.Value)
						{
							// The to-value is moved to the end of its day, so an assignment ending
							// at 09:00 on a day still counts as valid for that whole day.
							kontext.GueltigBis = (DateTimeOffset)tmpValue;
							kontext.GueltigBis = DateTimeUtil.GetEndOfDateWithOffset(kontext.GueltigBis.Value);
							kontext.GueltigBis = DateTimeUtil.TruncateToMilliseconds(kontext.GueltigBis.Value);
						}
						// The colour columns are optional. When they are NULL, vFarbe and hFarbe
						// keep whatever value the new object already holds.
						kontext.Aktiv = (bool)reader[ZEITPROFIL_AKTIV];
						object colorValue = reader["vFarbe"];

						if (colorValue != DBNull.Value)
						{
							kontext.vFarbe = (int)colorValue;
						}
						colorValue = reader["hFarbe"];

						if (colorValue != DBNull.Value)
						{
							kontext.hFarbe = (int)colorValue;
						}

						kontexte.Add(kontext);
					}
				}
			}
			catch (Exception e)
			{
				// Callers receive a SystemException with a fixed message key and the original
				// error as InnerException.
				AppLogManager.Error(e, LogAppModul.Null);

				throw new SystemException("FehlerDb-ErmittleGruppenkontexte", e);
			}
			finally
			{
				// Closing in finally releases the connection both after success and after a thrown
				// exception.
				conn.Close();
			}

			return kontexte;
		}

        /// <summary>
        /// Narrows ErmittleGruppenkontexte to GruppenMitarbeiter. The cast below only holds when
        /// ma's KtxTyp reports IsMitarbeiter, because only that branch makes
        /// ErmittleGruppenkontexte build GruppenMitarbeiter objects.
        /// </summary>
        public static ObservableCollection<GruppenMitarbeiter> ErmittleGruppenDesMitarbeiters(Mitarbeiter ma, String connectionString)
		{
			ObservableCollection<GruppenMitarbeiter> mGruppen = new ObservableCollection<GruppenMitarbeiter>();
            var gruppen = ErmittleGruppenkontexte(ma, connectionString);

            foreach (var g in gruppen)
            {
				mGruppen.Add((GruppenMitarbeiter)g);
			}

			return mGruppen;
		}

        /// <summary>
        /// Wraps GetUser with its default flags, so no deputy is loaded and no NTSID is decrypted.
        /// Every exception is logged and swallowed, including the SystemException that GetUser
        /// throws, and the caller then gets null. ErmittleZugeordneteKontexte uses that null to
        /// skip the row.
        /// </summary>
        public static Mitarbeiter GetMitarbeiter(ulong mitarbeiterId, string connectionString)
		{
			Mitarbeiter m = null;

			try
			{
				m = new Mitarbeiter(GetUser(mitarbeiterId, connectionString));
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);
			}

			return m;
		}



        #region Mitarbeiter



        /// <summary>
        /// Loads a user through the GetUser procedure into an AbsenceUser. For each row it also
        /// runs further queries for org-unit authorisations, user authorisations and attributes.
        /// GetDeputy loads the default deputy through a recursive call, and GetNTSID decrypts the
        /// ntsid column. Errors are logged and rethrown as SystemException.
        /// </summary>
        public static AbsenceUser GetUser(
			ulong id,
			String connectionString,
			bool GetExclusion = false,
			bool GetRegion = false,
			bool GetDeputy = false,
			bool GetNTSID = false)
		{
			string getQuery = "EXEC GetUser @LANG, @ID";
			AbsenceUser user = new AbsenceUser();
			// This first name is kept only when the procedure returns no row, because every row
			// read overwrites FirstName. In that case the other fields keep their defaults.
			user.FirstName = "Administrator";

			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = new SqlConnection(connectionString);
			cmd.CommandTimeout = MyCommandTimeout;

			try
			{
				cmd.Connection = conn;
				SqlDataReader reader;
				cmd.CommandText = getQuery;
				// The language is the first two characters of the current culture name, so "de-DE"
				// is sent as "de". The id is sent as text.
				cmd.Parameters.Add("@LANG", SqlDbType.VarChar).Value = System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0, 2);
				cmd.Parameters.Add("@ID", SqlDbType.VarChar).Value = id.ToString();
				conn.Open();
				reader = cmd.ExecuteReader();

                if (reader.HasRows)
				{
					// Each row overwrites the same user object, so with several rows the last
					// row's scalar values win, while the attribute lists of all rows are appended.
					while (reader.Read())
					{
						user.ID = (ulong)(long)reader[USER_ID];
						user.SurName = (string)reader["surname"];
						user.FirstName = (string)reader["firstname"];

						if (reader["middlename"] != System.DBNull.Value)
						{
							user.MiddleName = (string)reader["middlename"];
						}

						if (reader["loginName"] != System.DBNull.Value)
						{
							user.LoginName = (string)reader["loginName"];
						}
						else
						{
							user.LoginName = string.Empty;
						}

						object tmpValue;

						tmpValue = reader["email"];

						if (tmpValue != System.DBNull.Value)
						{
							user.Email = (string)tmpValue;
						}

						tmpValue = reader["position"];

						if (tmpValue != System.DBNull.Value)
						{
							user.Position = (string)tmpValue;
						}

						user.Authenticated = false;

						user.Authorisations = new AuthorisationList();

						// A NULL organisationalUnitID becomes 0. organisationalUnitName is cast
						// directly, so a NULL there raises InvalidCastException, which ends in the
						// SystemException below.
						tmpValue = reader["organisationalUnitID"];
						int orgunitid = 0;

						if (tmpValue != System.DBNull.Value)
						{
							orgunitid = (int)tmpValue;
						}

						string orgunitname = (string)reader["organisationalUnitName"];

						user.OrgUnit = new OrganisationalUnit(orgunitid, orgunitname);

						// Convert.ToInt32 accepts any numeric column type here. When the column is
						// NULL, user.OrgUnitLevel keeps its default, and that value is what
						// GetOrgUnitAuthorisation receives below.
						tmpValue = reader["unitUserLevelID"];
						int orgUnitLevel = 0;

						if (tmpValue != System.DBNull.Value)
						{
							orgUnitLevel = Convert.ToInt32(tmpValue);
							user.OrgUnitLevel = orgUnitLevel;
						}

						OrganisationalUnit tmpOrgUnit = GetOrgUnit(orgunitid, connectionString);

						if (tmpOrgUnit != null)
						{
							user.OrgUnit = tmpOrgUnit;
						}

						tmpValue = reader["genderValue"];

						if (tmpValue != System.DBNull.Value)
						{
							// The match is exact and case-sensitive. Any text other than "male" or
							// "female", and NULL as well, gives Gender.UNDEFINED.
							switch ((string)tmpValue)
							{
								case "male":
									user.Gender = Gender.MALE;
									break;

								case "female":
									user.Gender = Gender.FEMALE;
									break;

								default:
									user.Gender = Gender.UNDEFINED;
									break;
							}
						}
						else
						{
							user.Gender = Gender.UNDEFINED;
						}

						tmpValue = reader["personalNumber"];
						string personalNumber = "";

						if (tmpValue != System.DBNull.Value)
						{
							personalNumber = (string)tmpValue;
						}

						user.PersonalNumber = personalNumber;

						// A missing birthday or entry date falls back to a fixed early date, and a
						// missing retirement date to a far-future one. Later date comparisons
						// therefore never meet a null.
						tmpValue = reader["birthday"];

						if (tmpValue != System.DBNull.Value)
						{
							user.Birthday = (DateTime)tmpValue;
						}
						else
						{
							user.Birthday = new DateTime(1900, 1, 1);
						}

						tmpValue = reader["entryDate"];

						if (tmpValue != System.DBNull.Value)
						{
							user.EntryDate = (DateTime)tmpValue;
						}
						else
						{
							user.EntryDate = new DateTime(1900, 1, 1);
						}

						tmpValue = reader["retirementDate"];

						if (tmpValue != System.DBNull.Value)
						{
							user.RetirementDate = (DateTime)tmpValue;
						}
						else
						{
							user.RetirementDate = new DateTime(2200, 1, 1);
						}

						tmpValue = reader["foreColor"];
						// These are fallback ARGB values used when the column is NULL. Both
						// colours are stored on the org unit, not on the user.
						int foreColor = -16777216;

						if (tmpValue != System.DBNull.Value)
						{
							foreColor = (int)tmpValue;
						}

						user.OrgUnit.ForeColor = System.Drawing.Color.FromArgb(foreColor);

						tmpValue = reader["backColor"];
						int backColor = -5383962;

						if (tmpValue != System.DBNull.Value)
						{
							backColor = (int)tmpValue;
						}

						user.OrgUnit.BackColor = System.Drawing.Color.FromArgb(backColor);

						tmpValue = reader["exchangeCalendar"];

						if (tmpValue != System.DBNull.Value)
						{
							user.OrgUnit.ExchangeCalendar = (string)tmpValue;
						}

						// The order matters: OrgUnit and OrgUnitLevel must already be set for the
						// org-unit query, and user.ID for the user query. The empty list assigned
						// to Authorisations earlier is replaced here.
						user.OrgUnit.Authorisations = GetOrgUnitAuthorisation(user.OrgUnit, user.OrgUnitLevel, connectionString);
						user.Authorisations = GetUserAuthorisation(user, connectionString);

						tmpValue = reader["priority"];

						if (tmpValue != System.DBNull.Value)
						{
							user.Priority = (int)tmpValue;
						}
						else
						{
							user.Priority = 0;
						}

						tmpValue = reader["appVisible"];

						if (tmpValue != System.DBNull.Value)
						{
							user.AppVisible = (bool)tmpValue;
						}
						else
						{
							user.AppVisible = true;
						}

						tmpValue = reader["visible"];

						if (tmpValue != System.DBNull.Value)
						{
							user.Visible = (bool)tmpValue;
						}
						else
						{
							user.Visible = true;
						}

						long exclusionUserID = (long)reader["exclusionUserID"];

						// Locked attributes (true) are fetched and appended first, then the
						// unlocked ones (false). Each fetch opens its own connection while this
						// reader is still open on another one.
						user.Attributes.AddRange(GetUserAttributes(user, true, connectionString));
						user.Attributes.AddRange(GetUserAttributes(user, false, connectionString));

						// The NTSID is only read when the caller asks for it and the column is not
						// NULL. The stored text is passed through Cryptor.Decrypt.
						if (GetNTSID && reader["ntsid"] != System.DBNull.Value)
						{
							Cryptor c = new Cryptor();
							user.NTSID = c.Decrypt((string)reader["ntsid"]);
						}

						// For each row read, DefaultDeputy is set on every path. A NULL column
						// gives a stub with ID 0, and GetDeputy being false or an id of 0 gives a
						// stub carrying only the id. A full load happens only for GetDeputy with
						// an id above 0, and because that recursive call passes GetDeputy false,
						// the lookup goes one level deep.
						if (reader["defaultDeputyID"] != System.DBNull.Value)
						{
							ulong defaultDeputyId = (ulong)(long)reader["defaultDeputyID"];

							if (GetDeputy)
							{
								if (defaultDeputyId > 0)
								{
									user.DefaultDeputy = GetUser(defaultDeputyId, connectionString, GetExclusion, GetRegion, false, GetNTSID);
								}
								else
								{
									user.DefaultDeputy = new AbsenceUser();
									user.DefaultDeputy.ID = defaultDeputyId;
								}
							}
							else
							{
								user.DefaultDeputy = new AbsenceUser();
								user.DefaultDeputy.ID = defaultDeputyId;
							}
						}
						else
						{
							user.DefaultDeputy = new AbsenceUser();
							user.DefaultDeputy.ID = 0;
						}

						tmpValue = reader["SubstitutionRequired"];

						if (tmpValue != System.DBNull.Value)
						{
							user.SubstitutionRequired = (bool)tmpValue;
						}
						else
						{
							user.SubstitutionRequired = false;
						}

						tmpValue = reader["memo"];
						String memo = "";

						if (tmpValue != System.DBNull.Value)
						{
							memo = (string)tmpValue;
						}

						user.Memo = memo;

						// hasLogin is cast to int, and only the value 1 marks the user active. A
						// 0, any other value or NULL leaves IsActive false.
						tmpValue = reader["hasLogin"];
						user.IsActive = false;

						if (tmpValue != System.DBNull.Value && (int)tmpValue == 1)
						{
							user.IsActive = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);

				throw new SystemException("FehlerDb-GetUser", e);
			}
			finally
			{
				conn.Close();
			}

			return user;
		}


		/// <summary>
		/// Runs GetUserAttributes with the locked flag sent as "1" or "0". Each row becomes a
		/// UserAttribute, and when predefinedCount is above 0 its possible values are loaded with
		/// another query. Errors are logged and swallowed, so after a failure the list holds the
		/// rows read before it.
		/// </summary>
		private static IEnumerable<UserAttribute> GetUserAttributes(AbsenceUser usr, bool locked, String connectionString)
		{
			uint absoluteLocked = 0;

			if (locked)
			{
				absoluteLocked = 1;
			}

			List<UserAttribute> attributeList = new List<UserAttribute>();

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				SqlDataReader reader;
				cmd.CommandText = "EXEC GetUserAttributes @LANG, @USER_ID, @LOCKED";
				cmd.Parameters.Add("@LANG", SqlDbType.VarChar).Value = System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0, 2);
				cmd.Parameters.Add("@USER_ID", SqlDbType.VarChar).Value = usr.ID.ToString();
				cmd.Parameters.Add("@LOCKED", SqlDbType.VarChar).Value = absoluteLocked.ToString();

				conn.Open();
				reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						int attrID = (int)reader["userAttributeID"];
						string attrName = (string)reader["userAttributeName"];

						object tmpValue;

						tmpValue = reader["userAttribute"];

						string attr = "";

						// An empty but non-NULL text falls back to the attribute name, while NULL
						// leaves it empty. With the name "Region", an empty userAttribute gives
						// "Region" and a NULL one gives "".
						if (tmpValue != System.DBNull.Value)
						{
							attr = (string)tmpValue;

							if (attr.Equals(string.Empty))
							{
								attr = attrName;
							}
						}

						tmpValue = reader["value"];

						string val = "";

						if (tmpValue != System.DBNull.Value)
						{
							val = (string)tmpValue;
						}

						UserAttribute uAttr = new UserAttribute(attrID, attrName, attr, val);

						if ((int)reader["predefinedCount"] > 0)
						{
							uAttr.PossibleValues = GetUserAttributePredefinedValues(uAttr, connectionString);
						}

						attributeList.Add(uAttr);
					}
				}
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);
			}
			finally
			{
				conn.Close();
			}

			return attributeList;
		}

		/// <summary>
		/// Returns an attribute's predefined values. When GlobalParameterManager.DataCacheOnOff()
		/// is true, they come from UserAttributePredefinedManagerStatic and no database call is
		/// made. Otherwise the GetUserAttributePredefinedValues procedure is run, and a failure is
		/// logged and the values read so far are returned.
		/// </summary>
		private static UserAttributePredefinedValueList GetUserAttributePredefinedValues(UserAttribute uAttr, String connectionString)
		{
			string getQuery = "EXEC GetUserAttributePredefinedValues @LANG, @ATTR_ID";
			var predefinedValues = new UserAttributePredefinedValueList();

			if (GlobalParameterManager.DataCacheOnOff())
			{
                foreach (var uapc in UserAttributePredefinedManagerStatic.GetSubList(uAttr.ID))
                {
					UserAttributePredefinedValue predefinedValue = default(UserAttributePredefinedValue);
					predefinedValue.ID = uapc.userAttributePredefindedValueId;
					predefinedValue.Value = uapc.predefinedValue;
					predefinedValue.TranslatedValue = uapc.translatedValue;

					predefinedValues.Add(predefinedValue);
				}

				return predefinedValues;
			}

			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = new SqlConnection(connectionString);
			cmd.CommandTimeout = MyCommandTimeout;

			try
			{
				cmd.Connection = conn;
				SqlDataReader reader;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@LANG", SqlDbType.VarChar).Value = System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0, 2);
				cmd.Parameters.Add("@ATTR_ID", SqlDbType.VarChar).Value = uAttr.ID.ToString();
				conn.Open();
				reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						UserAttributePredefinedValue predefinedValue = default(UserAttributePredefinedValue);

						int predefinedValueId = (int)reader["userAttributePredefinedValueID"];
						string predefinedValueValue = (string)reader["predefinedValue"];
						// Both text columns are cast directly, so a NULL in either one throws,
						// ends the loop and lands in the catch.
						string predefinedValueTranslation = (string)reader["translatedValue"];
						predefinedValue.ID = predefinedValueId;
						predefinedValue.Value = predefinedValueValue;
						predefinedValue.TranslatedValue = predefinedValueTranslation;
						predefinedValues.Add(predefinedValue);
					}
				}
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);
			}
			finally
			{
				conn.Close();
			}

			return predefinedValues;
		}

		/// <summary>
		/// Reads the user's own authorisations as id, name and allowed flag, in the order the
		/// procedure returns them. Errors are logged and the entries read so far are returned.
		/// </summary>
		private static AuthorisationList GetUserAuthorisation(AbsenceUser user, String connectionString)
		{
			string getQuery = "EXEC GetUserAuthorisation @LANG, @USER_ID";
			AuthorisationList authorisations = new AuthorisationList();

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				SqlDataReader reader;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@LANG", SqlDbType.VarChar).Value = System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0, 2);
				cmd.Parameters.Add("@USER_ID", SqlDbType.VarChar).Value = user.ID.ToString();
				conn.Open();
				reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						string id = (string)reader["authorisationID"];
						string name = (string)reader["authorisation"];
						bool allowed = (bool)reader["allowed"];
						Authorisation auth = new Authorisation(id, name, allowed);

						authorisations.Add(auth);
					}
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);
            }
			finally
			{
				conn.Close();
			}

			return authorisations;
		}

		/// <summary>
		/// Holt die Rechte der ubergeordneten OrgUnit auch mit, um erlaubte Zugriffe in
		/// der Berechnung nicht zu kassieren.
		/// </summary>
		/// <param name="orgUnit"></param>
		/// <param name="orgUnitLevel"></param>
		/// <param name="connectionString"></param>
		/// <returns></returns>
		private static AuthorisationList GetOrgUnitAuthorisation(OrganisationalUnit orgUnit, int orgUnitLevel, String connectionString)
		{
			// Every row is added with allowed set to true. An id already in this call's list is
			// skipped, so duplicates within one level collapse. Afterwards the parent unit's list
			// is appended recursively, with the same orgUnitLevel and without checking it against
			// the child's ids. The recursion stops at a unit without a parent or with an ID of 0
			// or less.
			string getQuery = "EXEC GetOrganisationalUnitAuthorisation @LANG, @ORG_UNIT_ID, @ORG_UNIT_LEVEL";
			AuthorisationList authorisations = new AuthorisationList();

			SqlCommand cmd = new SqlCommand();
			SqlConnection conn = new SqlConnection(connectionString);
			cmd.CommandTimeout = MyCommandTimeout;

			try
			{
				cmd.Connection = conn;
				SqlDataReader reader;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@LANG", SqlDbType.VarChar).Value = System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0, 2);
				cmd.Parameters.Add("@ORG_UNIT_ID", SqlDbType.VarChar).Value = orgUnit.ID.ToString();
				cmd.Parameters.Add("@ORG_UNIT_LEVEL", SqlDbType.VarChar).Value = orgUnitLevel.ToString();
				conn.Open();
				reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						string id = (string)reader["authorisationID"];
						string name = (string)reader["authorisation"];
						bool allowed = true;

						bool addEntry = true;

						foreach (Authorisation tmpAuthorisation in authorisations)
						{
							if (tmpAuthorisation.Allowed && tmpAuthorisation.ID.Equals(id))
							{
								addEntry = false;
								break;
							}
						}

						if (!addEntry)
						{
							continue;
						}

						Authorisation auth = new Authorisation(id, name, allowed);

						authorisations.Add(auth);
					}
				}
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);
			}
			finally
			{
				conn.Close();
			}

			if (orgUnit.Parent != null && orgUnit.ID > 0)
			{
				authorisations.AddRange(GetOrgUnitAuthorisation(orgUnit.Parent, orgUnitLevel, connectionString));
			}

			return authorisations;
		}

		private static OrganisationalUnit GetOrgUnit(int orgUnitID, String connectionString)
		{
			return null;
		}

		#endregion


		/// <summary>
		/// Ermittelt die alle Schichten ( = Kontexte) der angegebenen Gruppe aus der Datenbank.
		/// </summary>
		/// <param name="gruppenId"> Id der Gruppe </param>
		/// <param name="connectionString"></param>
		/// <returns>Liste aller Kontexte einer Gruppe als <see cref="ObservableCollection{T}"/> wo T vom Typ <see cref="IGruppenKontext"/> ist </returns>
		public static ObservableCollection<IGruppenKontext> ErmittleZugeordneteKontexte(ulong gruppenId, KontextTyp ktxTyp, String connectionString)
		{
			// Loads the non-deleted assignments of one group for one context type and resolves
			// each kontextId into a full object: an employee through GetMitarbeiter or a time
			// profile through ErmittleZeitprofil. Each row therefore costs at least one more
			// connection. Rows whose lookup returns null are skipped. Unlike
			// ErmittleGruppenkontexte, this query does not check whether the group is active.
			// Errors are logged and swallowed.
			string getQuery = @"SELECT * FROM Gruppe_Kontext WHERE gruppeId = @GRP_ID AND kontextTypId = @KTXTYP_ID AND geloescht = 0";

			ObservableCollection<IGruppenKontext> igKontexte = new ObservableCollection<IGruppenKontext>();
			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = getQuery;
                cmd.Parameters.Add("@GRP_ID", SqlDbType.BigInt).Value = gruppenId;
                cmd.Parameters.Add("@KTXTYP_ID", SqlDbType.BigInt).Value = ktxTyp.id;
				conn.Open();
				SqlDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						long ktxId = (long)reader["kontextId"];
						// This is the assignment's priority. In GetWorktime, the higher Prioritaet
						// wins when one shift per group is chosen.
						int prioritaet = (int)reader[ZEITPROFIL_PRIORITAET];

						if (ktxTyp.IsMitarbeiter())
						{
							// GetUser runs here on its own connection while this reader is still
							// open.
							Mitarbeiter m = GetMitarbeiter((ulong)ktxId, connectionString);
							
							if (m != null)
							{
								GruppenMitarbeiter ma = new GruppenMitarbeiter(m);
								ma.Id = (ulong)(long)reader[ZEITPROFIL_ID];
                                // The group id is taken from the parameter, because the query
                                // already restricts the rows to that group.
                                ma.GruppeId = gruppenId;
                                ma.GueltigVon = (DateTimeOffset)reader["gueltigVon"];
                                ma.GueltigVon = DateTimeUtil.GetStartOfDateWithOffset(ma.GueltigVon);
                                ma.GueltigVon = DateTimeUtil.TruncateToMilliseconds(ma.GueltigVon);

                                object tmpValue = reader["gueltigBis"];

                                if (tmpValue != DBNull.Value)
                                {
                                    ma.GueltigBis = (DateTimeOffset)tmpValue;
                                    ma.GueltigBis = DateTimeUtil.GetEndOfDateWithOffset(ma.GueltigBis.Value);
                                    ma.GueltigBis = DateTimeUtil.TruncateToMilliseconds(ma.GueltigBis.Value);
                                }

                                ma.Aktiv = (bool)reader[ZEITPROFIL_AKTIV];
								tmpValue = reader["vFarbe"];

								if (tmpValue != DBNull.Value)
								{
									ma.vFarbe = (int)tmpValue;
								}

								tmpValue = reader["hFarbe"];

								if (tmpValue != DBNull.Value)
								{
									ma.hFarbe = (int)tmpValue;
								}

								ma.Prioritaet = prioritaet;

								igKontexte.Add(ma);
							}
						}
						else if (ktxTyp.IsZeitprofil())
						{
							// The Schicht is built from the loaded profile. Id, validity, Aktiv
							// and colours then come from the assignment row, and Arbeitszeit and
							// both priority flags are copied from the profile.
							Zeitprofil z = ErmittleZeitprofil((ulong)ktxId, connectionString);

							if (z != null)
							{
								Schicht s = new Schicht(z);

								s.Id = (ulong)(long)reader[ZEITPROFIL_ID];
								s.GruppeId = gruppenId;
								s.GueltigVon = (DateTimeOffset)reader["gueltigVon"];
								s.GueltigVon = DateTimeUtil.GetStartOfDateWithOffset(s.GueltigVon);
								s.GueltigVon = DateTimeUtil.TruncateToMilliseconds(s.GueltigVon);

								object tmpValue = reader["gueltigBis"];

								if (tmpValue != DBNull.Value)
								{
									s.GueltigBis = (DateTimeOffset)tmpValue;
									s.GueltigBis = DateTimeUtil.GetEndOfDateWithOffset(s.GueltigBis.Value);
									s.GueltigBis = DateTimeUtil.TruncateToMilliseconds(s.GueltigBis.Value);
								}

								s.Aktiv = (bool)reader[ZEITPROFIL_AKTIV];
								s.Arbeitszeit = z.Arbeitszeit;
								s.VorrangFeiertage = z.VorrangFeiertage;
								s.VorrangSonntag = z.VorrangSonntag;
								tmpValue = reader["vFarbe"];

								if (tmpValue != DBNull.Value)
								{
									s.vFarbe = (int)tmpValue;
								}

								tmpValue = reader["hFarbe"];

								if (tmpValue != DBNull.Value)
								{
									s.hFarbe = (int)tmpValue;
								}

								// versatzEnde is the number of extra days per cycle that
								// IstTagImSchichtVersatz evaluates. It is cast directly, so the
								// column must not be NULL.
								s.VersatzAmEnde = (int)reader["versatzEnde"];
								s.Prioritaet = prioritaet;

								igKontexte.Add(s);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				AppLogManager.Error(e, LogAppModul.Null);
			}
			finally
			{
				conn.Close();
			}

			return igKontexte;
		}

		/// <summary>
		/// Loads one Zeitprofil by id and maps only the first row. It returns null when no row
		/// exists, and also when reading fails, after logging the error. ZeitprofilId and KtxId are
		/// both set to zpId before the columns are mapped.
		/// </summary>
		public static Zeitprofil ErmittleZeitprofil(ulong zpId, String connectionString)
		{
			string getQuery = "SELECT * FROM Zeitprofil WHERE id = @ID";
			Zeitprofil zp = null;

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@ID", SqlDbType.BigInt).Value = zpId;
				conn.Open();
				SqlDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						zp = new Zeitprofil();
                        zp.ZeitprofilId = zpId;
                        zp.KtxId = zpId;
                        

                        ErmittleZeitprofilAusReader(reader, ref zp);
						break;
					}
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);
            }
			finally
			{
				conn.Close();
			}

			return zp;
        }
        
        /// <summary>
        /// Maps the reader's current row onto zp, so the caller must already have called Read. For
        /// each weekday and for both breaks, a UhrzeitPaar with values is built only when both its
        /// from and to columns are non-NULL. Otherwise it is (null, null), so a pair is never half
        /// filled. Dauer is left unchanged when NULL, while every other column read here is cast
        /// directly.
        /// </summary>
        public static void ErmittleZeitprofilAusReader(SqlDataReader reader,ref Zeitprofil zp)
        {
            zp.Bezeichnung = (string)reader[ZEITPROFIL_BEZEICHNUNG];
            zp.Kurzbezeichnung = (string)reader[ZEITPROFIL_KURZBEZEICHNUNG];
            zp.Kommentar = (string)reader[ZEITPROFIL_KOMMENTAR];
            zp.Aktiv = (bool)reader[ZEITPROFIL_AKTIV];
            zp.Arbeitszeit = (bool)reader[ZEITPROFIL_ARBEITSZEIT];
            zp.VorrangFeiertage = (bool)reader[ZEITPROFIL_VORRANG_FEIERTAGE];
            zp.VorrangSonntag = (bool)reader[ZEITPROFIL_VORRANG_SONNTAG];

            object tmpStart = reader[ZEITPROFIL_VON_AZ_MO];
            object tmpEnd = reader[ZEITPROFIL_BIS_AZ_MO];

            var azMo = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azMo = new UhrzeitPaar(start, end);
            }
            zp.AZMontag = azMo;

            tmpStart = reader[ZEITPROFIL_VON_AZ_DI];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_DI];

            var azDi = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azDi = new UhrzeitPaar(start, end);
            }
            zp.AZDienstag = azDi;

            tmpStart = reader[ZEITPROFIL_VON_AZ_MI];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_MI];

            var azMi = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azMi = new UhrzeitPaar(start, end);
            }
            zp.AZMittwoch = azMi;

            tmpStart = reader[ZEITPROFIL_VON_AZ_DO];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_DO];

            var azDo = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azDo = new UhrzeitPaar(start, end);
            }
            zp.AZDonnerstag = azDo;

            tmpStart = reader[ZEITPROFIL_VON_AZ_FR];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_FR];

            var azFr = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azFr = new UhrzeitPaar(start, end);
            }
            zp.AZFreitag = azFr;

            tmpStart = reader[ZEITPROFIL_VON_AZ_SA];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_SA];

            var azSa = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azSa = new UhrzeitPaar(start, end);
            }
            zp.AZSamstag = azSa;

            tmpStart = reader[ZEITPROFIL_VON_AZ_SO];
            tmpEnd = reader[ZEITPROFIL_BIS_AZ_SO];

            var azSo = new UhrzeitPaar(null, null);
            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                azSo = new UhrzeitPaar(start, end);
            }
            zp.AZSonntag = azSo;

            tmpStart = reader[ZEITPROFIL_VON_PAUSE];
            tmpEnd = reader[ZEITPROFIL_BIS_PAUSE];

            var pause = new UhrzeitPaar(null, null);

            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                pause = new UhrzeitPaar(start, end);
            }
            zp.Pause = pause;

            tmpStart = reader[ZEITPROFIL_VON_PAUSE2];
            tmpEnd = reader[ZEITPROFIL_BIS_PAUSE2];

            var pause2 = new UhrzeitPaar(null, null);

            if (tmpStart != DBNull.Value && tmpEnd != DBNull.Value)
            {
                var start = (DateTime)tmpStart;
                var end = (DateTime)tmpEnd;

                pause2 = new UhrzeitPaar(start, end);
            }
            zp.Pause2 = pause2;

            object dauer = reader[ZEITPROFIL_DAUER];

            if (dauer != DBNull.Value)
            {
                zp.Dauer = (int)dauer;
            }

            zp.ZeitprofilPrio = (int)reader[ZEITPROFIL_PRIORITAET];
        }

        /// <summary>
        /// Returns all time-profile assignments of the group as Schicht. The cast holds because
        /// KontextTyp.Zeitprofil makes ErmittleZugeordneteKontexte build only Schicht objects.
        /// </summary>
        public static ObservableCollection<Schicht> SchichtenErmitteln(ulong gruppenId, String connectionString)
		{
			ObservableCollection<Schicht> schichten = new ObservableCollection<Schicht>();

            foreach (var iGK in ErmittleZugeordneteKontexte(gruppenId, KontextTyp.Zeitprofil, connectionString))
            {
                schichten.Add((Schicht)iGK);
			}

			return schichten;
		}

		/// <summary>
		/// Diese Funktion prüft ob der als Parameter uebergebene Tag in den Schichtwechsel faellt,
		/// in anderen Worten, ob fuer diese Tag ein Schichtwechsel definiert wurde.
		/// </summary>
		/// <param name="schicht"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public static bool IstTagImSchichtVersatz(Schicht schicht, DateTimeOffset t)
		{
			// Treats a shift as a cycle of 7 + VersatzAmEnde days counted from GueltigVon. The
			// first seven days of each cycle are shift days, and the remaining days return true. A
			// VersatzAmEnde of 0 or less gives false for every day.
			bool retValue = false;

			if (schicht.VersatzAmEnde > 0)
			{
				TimeSpan diffval = t - schicht.GueltigVon;
				// Example with VersatzAmEnde 7, giving a 14-day cycle: 3 days after the start
				// gives 3 and false, 10 days gives 10 and true, and 15 days gives 1 and false. The
				// int cast drops partial days, and a day before GueltigVon gives a negative
				// remainder, which is below 7 and yields false.
				int modVal = ((int)diffval.TotalDays) % (schicht.VersatzAmEnde + 7);

				if (modVal < 7 || modVal == (schicht.VersatzAmEnde + 7))
				{
					retValue = false;
				}
				else
				{
					retValue = true;
				}
			}

			return retValue;
		}

		/// <summary>
		/// Keeps the group's shifts that are active on the day, meaning their validity covers it
		/// and it does not fall on a rotation offset day. A missing GueltigBis counts as
		/// open-ended.
		/// </summary>
		private static ObservableCollection<Schicht> ErmittleSchichtenDerGruppeGueltigAm(ulong gruppeId, DateTime tagesdatum, string connectionString)
		{
			ObservableCollection<Schicht> schichten = new ObservableCollection<Schicht>();

            foreach (var s in SchichtenErmitteln(gruppeId, connectionString))
            {
				// The clock fields of tagesdatum are kept and the shift's own offset is attached.
				// The day is therefore compared in the same offset as GueltigVon, and the
				// machine's time zone and the DateTime Kind play no part.
				var tagesdatumMitSchichtOffset = new DateTimeOffset(tagesdatum.Year, tagesdatum.Month, tagesdatum.Day, tagesdatum.Hour, tagesdatum.Minute, tagesdatum.Second, tagesdatum.Millisecond, s.GueltigVon.Offset);

				if (s.Aktiv && s.GueltigVon <= tagesdatumMitSchichtOffset)
				{
					if (s.GueltigBis.HasValue && s.GueltigBis.Value < tagesdatumMitSchichtOffset)
					{
						continue;
					}

					if (!IstTagImSchichtVersatz(s, tagesdatumMitSchichtOffset))
					{
						schichten.Add(s);
					}
				}
			}

			return schichten;
		}

		/// <summary>
		/// Computes an employee's target minutes for a day from shifts. With schichtenmodulAktiv
		/// false, Worktime is null and Schichten stays empty. For each group assignment valid on
		/// the day, one shift is chosen. The result sums each chosen shift's minutes minus its
		/// break deduction. Worktime stays null only when no chosen shift has a time definition and
		/// no shift lacked one.
		/// </summary>
		public static WorktimeInfo GetWorktime(DateTime tagesdatum, Mitarbeiter ma, bool schichtenmodulAktiv, String connectionString)
		{
			WorktimeInfo worktimeInfo = new WorktimeInfo();
			decimal? wt = null;

			if (schichtenmodulAktiv)
			{
				Dictionary<Schicht, UhrzeitPaar> schichten = new Dictionary<Schicht, UhrzeitPaar>();

				Dictionary<Schicht, decimal> abzugsschichten = new Dictionary<Schicht, decimal>();

				ObservableCollection<GruppenMitarbeiter> gruppen = ErmittleGruppenDesMitarbeiters(ma, connectionString);
				List<Schicht> schichtenVonArbeitszeitTyp = new List<Schicht>();

				foreach (GruppenMitarbeiter gruppenMa in gruppen)
				{
					int year = tagesdatum.Year;
					int month = tagesdatum.Month;
					int day = tagesdatum.Day;
					int hour = tagesdatum.Hour;
					int minute = tagesdatum.Minute;
					int second = tagesdatum.Second;
					int millisecond = tagesdatum.Millisecond;
					// Same offset handling as in ErmittleSchichtenDerGruppeGueltigAm, but using
					// the offset of the group assignment's GueltigVon.
					DateTimeOffset tagesdatumMitSchichtOffset = new DateTimeOffset(year, month, day, hour, minute, second, millisecond, gruppenMa.GueltigVon.Offset);

					if (gruppenMa.GueltigVon <= tagesdatumMitSchichtOffset)
					{
						if (gruppenMa.GueltigBis.HasValue && gruppenMa.GueltigBis.Value < tagesdatumMitSchichtOffset)
						{
							continue;
						}

						// The original tagesdatum is passed on, and each shift is re-expressed in
						// its own offset inside that method.
						ObservableCollection<Schicht> schichtenDerGruppeGueltigAmTag = ErmittleSchichtenDerGruppeGueltigAm(gruppenMa.GruppeId, tagesdatum, connectionString);

						//hole die laut Prioristeuerung am Tag X gueltige Schicht
						Schicht gueltigeSchichtFuerGruppe = null;

						foreach (Schicht s in schichtenDerGruppeGueltigAmTag)
						{
							// A null return means the shift has no time definition for this day,
							// which is handled in the else branch below.
							UhrzeitPaar uhrzeiten = s.GetZeitdefinition(tagesdatum);

							List<UhrzeitPaar> pausen = new List<UhrzeitPaar>();

							if (uhrzeiten != null)
							{
								if (!s.Arbeitszeit)
								{
									// Korrektur des Datumsteils fuer Sollzeit-Schichten auf z.B. 01.01.0001 00:00:00
									// da intern in der Schichtdefinition ein Datum hinterlegt werden muss

									if (uhrzeiten.Von.HasValue)
									{
										// Bis is also derived from Von's date, so after this step
										// Von and Bis are equal.
										uhrzeiten.Von = new DateTime(uhrzeiten.Von.Value.Year, uhrzeiten.Von.Value.Month, uhrzeiten.Von.Value.Day, 0, 0, 0);
										uhrzeiten.Bis = new DateTime(uhrzeiten.Von.Value.Year, uhrzeiten.Von.Value.Month, uhrzeiten.Von.Value.Day, 0, 0, 0);
									}
								}

								// Every shift with a time definition is recorded here, not only
								// the one that wins. Only the winners are kept in the transfer
								// step after the loop.
								schichten.Add(s, uhrzeiten);

								// Breaks are only considered for working-time shifts, and each
								// break only when IstGueltig is true.
								if (s.Arbeitszeit)
								{
									if (s.Pause.IstGueltig())
									{
										pausen.Add(s.Pause);
									}

									if (s.Pause2.IstGueltig())
									{
										pausen.Add(s.Pause2);
									}
								}

								if (pausen.Count > 0)
								{
									decimal dauer = 0;

									foreach (UhrzeitPaar p in pausen)
									{
										dauer += p.GetMinuten();
									}

									// A deduction is only recorded when the breaks are shorter
									// than the shift. If GetMinuten gives 480 for the shift and 30
									// and 15 for the breaks, 45 is stored. Breaks that add up to
									// the whole span or more are not deducted at all.
									if (dauer < uhrzeiten.GetMinuten())
									{
										abzugsschichten.Add(s, dauer);
									}
								}

								// Example: A has Prioritaet 1 and ZeitprofilPrio 5, B has 2 and 0,
								// C has 2 and 3. A is taken first, B replaces it by Prioritaet,
								// and C replaces B through the tie-break. A later shift that is
								// equal on both keys leaves the earlier one in place.
								if (gueltigeSchichtFuerGruppe == null)
								{
									gueltigeSchichtFuerGruppe = s;
								}
								else if (s.Prioritaet > gueltigeSchichtFuerGruppe.Prioritaet)
								{
									gueltigeSchichtFuerGruppe = s;
								}
								else if (s.Prioritaet == gueltigeSchichtFuerGruppe.Prioritaet && s.ZeitprofilPrio > gueltigeSchichtFuerGruppe.ZeitprofilPrio)
								{
									gueltigeSchichtFuerGruppe = s;
								}
							}
							else
							{
								// A shift without a definition sets the result to 0 instead of
								// null. The minutes of chosen shifts are still added to it later.
								wt = 0;
							}
						}

						if (gueltigeSchichtFuerGruppe != null)
						{
							schichtenVonArbeitszeitTyp.Add(gueltigeSchichtFuerGruppe);
						}
					}
				}

				// Uebertragung der gueltig gewordenen Schichten
				Dictionary<Schicht, UhrzeitPaar> gueltigeSchichten = new Dictionary<Schicht, UhrzeitPaar>();

				// Keeps only the stored pairs of shifts that won in some group. Matching uses
				// Schicht.Equals.
				foreach (Schicht s in schichten.Keys)
				{
					foreach (Schicht s2 in schichtenVonArbeitszeitTyp)
					{
						if (s.Equals(s2))
						{
							UhrzeitPaar uhrzeittmp = null;

							if (schichten.TryGetValue(s, out uhrzeittmp))
							{
								gueltigeSchichten.Add(s, uhrzeittmp);
							}
						}
					}
				}
				schichten.Clear();

				foreach (Schicht s in gueltigeSchichten.Keys)
				{
					worktimeInfo.Schichten.Add(s);
					UhrzeitPaar uhrzeiten = null;

					if (gueltigeSchichten.TryGetValue(s, out uhrzeiten))
					{
						// The first chosen shift with a stored pair turns null into 0, even when
						// its pair is not IstGueltig and adds no minutes.
						if (!wt.HasValue)
						{
							wt = 0;
						}

						if (uhrzeiten.IstGueltig())
						{
							decimal minutenDifferenz = uhrzeiten.GetMinuten();

							decimal abzugszeit;

							if (abzugsschichten.TryGetValue(s, out abzugszeit))
							{
								// Continuing the example above, 480 − 45 = 435 minutes are added
								// for that shift.
								minutenDifferenz -= abzugszeit;
							}

							wt = wt + minutenDifferenz;
						}
					}
				}
			}

			worktimeInfo.Worktime = wt;

			return worktimeInfo;
		}



        #region Zeitdefinition

        #region Arbeitszeitdefinierung

        /// <summary>
        /// Returns the definition valid on date, taken from the employee's cached historic
        /// definitions for date's weekday. The newest one with ValidFrom on or before date wins.
        /// When none matches, an empty ArbeitszeitDefinition is returned, never null. The whole
        /// method holds DBCache.Instance.AZDefinition_lock, so callers going through it serialise
        /// their cache reads and additions.
        /// </summary>
        public static ArbeitszeitDefinition ErmittleArbeitszeitDefinitionMitGueltigkeitAmTag(ulong maId, DateTime date, String connectionString)
		{
			lock (DBCache.Instance.AZDefinition_lock)
			{
				ArbeitszeitDefinition arbeitsZeit = new ArbeitszeitDefinition();
				List<ArbeitszeitDefinition> WorkDays = ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter(maId, date, connectionString);
                // ToList creates a new list, so sorting here leaves the cached list's order
                // untouched.
                WorkDays = WorkDays.OrderByDescending(x => x.ValidFrom).ToList();

                if (WorkDays.Count > 0)
				{
					for (int i = 0; i < WorkDays.Count; i++)
					{
						// With definitions valid from the 1st and the 15th of a month and a date
						// on the 10th, the 15th is skipped and the 1st is returned. A null
						// ValidFrom makes this comparison false, so such an entry is never chosen.
						if (date >= WorkDays[i].ValidFrom)
						{
							arbeitsZeit = WorkDays[i];
							break;
						}
					}
				}

				return arbeitsZeit;
			}
		}

		/// <summary>
		/// Prüfen, ob für einen Mitarbeiter bereits eine historische Arbeitszeitdefinition vorhanden ist
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="connectionString"></param>
		/// <returns></returns>
		public static bool HistArbeitszeitBereitsAktiviert(ulong userId, String connectionString)
		{
			// Hole einen aktiven Arbeitstag mit historischer Arbeitszeitdefinition
			string getQuery = @"SELECT TOP 1 * FROM UserWorkDay WHERE userID = @USER_ID AND aktiv = 1 AND geloescht = 0 AND HistArbeitszeitDef = 1 AND contextTyp = 0";

			// Returns true when at least one active, non-deleted historic definition with
			// contextTyp 0 exists for the user. HasRows alone decides. Errors are rethrown.
			bool aktiv = false;

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@USER_ID", SqlDbType.BigInt).Value = userId;
				conn.Open();

				SqlDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					aktiv = true;
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);

                throw new SystemException("FehlerDb-HistArbeitszeitBereitsAktiviert", e);
			}
			finally
			{
				conn.Close();
			}

			return aktiv;
		}

		/// <summary>
		/// Returns the historic definitions for date's weekday, using
		/// DBCache.Instance.AZDefinitionenDerTage with the key "maId_" plus
		/// date.ToShortDateString(). The key depends on the current culture's date format and on
		/// the full date, so each date gets its own cache entry even though the query uses only the
		/// weekday. Empty results are cached too, while a failed query throws before anything is
		/// stored. The cached list instance itself is returned.
		/// </summary>
		private static List<ArbeitszeitDefinition> ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter(ulong maId, DateTime date, String connectionString)
		{
			string getQuery = @"SELECT id, workTime, gueltigVon, prozentual, abzugProzent FROM UserWorkDay WHERE userID = @USERID AND weekDayID = @WEEKDAYID AND geloescht = @GELOESCHT AND aktiv = @AKTIV AND HistArbeitszeitDef = 1 AND contextTyp = 0 ORDER BY gueltigVon DESC";

			List<ArbeitszeitDefinition> definitionen = null;
			string identifier = maId + "_" + date.ToShortDateString();
			WorkWeekDay weekDay = ArbeitszeitDefinition.TransformToWorkWeekDay(date.DayOfWeek);

			if (!DBCache.Instance.AZDefinitionenDerTage.TryGetValue(identifier, out definitionen))
			{
				definitionen = new List<ArbeitszeitDefinition>();
				SqlCommand cmd = new SqlCommand();
				cmd.CommandTimeout = MyCommandTimeout;
				SqlConnection conn = new SqlConnection(connectionString);

				try
				{
					cmd.Connection = conn;
					cmd.CommandText = getQuery;
					cmd.Parameters.Add("@USERID", SqlDbType.BigInt).Value = maId;
					cmd.Parameters.Add("@WEEKDAYID", SqlDbType.TinyInt).Value = (byte)weekDay;
					cmd.Parameters.Add("@GELOESCHT", SqlDbType.Bit).Value = false;
					cmd.Parameters.Add("@AKTIV", SqlDbType.Bit).Value = true;

					conn.Open();

					SqlDataReader reader = cmd.ExecuteReader();

					if (reader.HasRows)
					{
						while (reader.Read())
						{
							ArbeitszeitDefinition wDefinition = new ArbeitszeitDefinition();

							wDefinition.Id = (ulong)(long)reader[ZEITPROFIL_ID];
							// workTime is stored in minutes and converted to hours, so 450 becomes
							// 7.5.
							wDefinition.WorkTime = ((int)reader["workTime"]) / 60d;

							if (reader["gueltigVon"] != DBNull.Value)
							{
								// The stored offset is dropped here, and ValidFrom keeps only the
								// wall-clock DateTime.
								wDefinition.ValidFrom = ((DateTimeOffset)reader["gueltigVon"]).DateTime;
							}

							wDefinition.Prozentual = (double)reader["prozentual"];
							wDefinition.AbzugProzent = (int)reader["abzugProzent"];
                            wDefinition.WeekDay = weekDay;

							definitionen.Add(wDefinition);
						}
					}
				}
				catch (Exception e)
				{
                    AppLogManager.Error(e, LogAppModul.Null);

                    throw new SystemException("FehlerDb-ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter", e);
				}
				finally
				{
					conn.Close();
				}

				// Checking again before Add avoids an ArgumentException if the key was added
				// meanwhile.
				if (!DBCache.Instance.AZDefinitionenDerTage.ContainsKey(identifier))
				{
					DBCache.Instance.AZDefinitionenDerTage.Add(identifier, definitionen);
				}
			}

			return definitionen;
		}

		/// <summary>
		/// Returns all historic definitions of the employee, for every weekday, with gueltigVon on
		/// or after date, newest first. The weekday is read from each row. new DateTimeOffset(date)
		/// applies the local offset for Local or Unspecified kinds and a zero offset for Utc.
		/// </summary>
		public static List<ArbeitszeitDefinition> ErmittleArbeitszeitDefinitionenFuerMitarbeiterAbDatum(ulong maId, DateTime date, string connectionString)
		{
			string getQuery = @"SELECT * FROM UserWorkDay WHERE userID = @USERID AND geloescht = @GELOESCHT AND aktiv = @AKTIV AND gueltigVon >= @DATE AND HistArbeitszeitDef = 1 AND contextTyp = 0 ORDER BY gueltigVon DESC";
			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);
			List<ArbeitszeitDefinition> definitionen = new List<ArbeitszeitDefinition>();

			try
			{
				DateTimeOffset dateWithOffset = new DateTimeOffset(date);
				cmd.Connection = conn;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@USERID", SqlDbType.BigInt).Value = maId;

				cmd.Parameters.Add("@DATE", SqlDbType.DateTimeOffset).Value = dateWithOffset;
				cmd.Parameters.Add("@GELOESCHT", SqlDbType.Bit).Value = false;
				cmd.Parameters.Add("@AKTIV", SqlDbType.Bit).Value = true;

				conn.Open();

				SqlDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						ArbeitszeitDefinition wDefinition = new ArbeitszeitDefinition();

						wDefinition.Id = (ulong)(long)reader[ZEITPROFIL_ID];
						wDefinition.WorkTime = ((int)reader["workTime"]) / 60d;

						if (reader["gueltigVon"] != DBNull.Value)
						{
							wDefinition.ValidFrom = ((DateTimeOffset)reader["gueltigVon"]).DateTime;
						}

						wDefinition.Prozentual = (double)reader["prozentual"];
						wDefinition.AbzugProzent = (int)reader["abzugProzent"];
						wDefinition.WeekDay = (WorkWeekDay)(byte)reader["weekDayID"];

						definitionen.Add(wDefinition);
					}
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);

                throw new SystemException("FehlerDb-ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter", e);
			}
			finally
			{
				conn.Close();
			}

			return definitionen;
		}

		/// <summary>
		/// Builds one WorkDay per WorkWeekDay value in the order Enum.GetValues returns them. Each
		/// day runs its own query.
		/// </summary>
		public static WorkDayList ErmittleWorkDayKistMitAktuellenGueltigkeit(ulong userId, string connectionString)
		{
			var workDayList = new WorkDayList();

			foreach (WorkWeekDay dayEnum in Enum.GetValues(typeof(WorkWeekDay)))
			{
				var workDay = ErmittleWorkDayMitAktuellenGueltigkeit(userId, dayEnum, connectionString);
				workDayList.Add(workDay);
			}

			return workDayList;
		}

		/// <summary>
		/// Gives the minutes of the current definition for the weekday, or 0 when there is none.
		/// </summary>
		public static WorkDay ErmittleWorkDayMitAktuellenGueltigkeit(ulong userId, WorkWeekDay workWeekDay, string connectionString)
		{
			var arbeitszeitDefinition = ErmittleDefinitionMitAktuellenGueltigkeit(userId, workWeekDay, connectionString);
			int worktime = 0;

			if (arbeitszeitDefinition != null)
			{
				worktime = arbeitszeitDefinition.WorkTimeInMinuten();
			}

			return new WorkDay(workWeekDay, worktime);
		}

		/// <summary>
		/// Loads the historic definitions for the weekday and takes the newest one that is not
		/// after DateTime.Now. Entries without ValidFrom sort last when ordered descending, so such
		/// an entry is only taken when every dated entry lies in the future. Returns null when
		/// nothing qualifies.
		/// </summary>
		public static ArbeitszeitDefinition ErmittleDefinitionMitAktuellenGueltigkeit(ulong userId, WorkWeekDay workWeekDay, string connectionString)
		{
			ArbeitszeitDefinition arbeitsZeit = null;
			var WorkDays = ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter(userId, workWeekDay, connectionString, true);
			WorkDays = WorkDays.Where(x => x.HistArbeitszeitDef).ToList();
			WorkDays = WorkDays.OrderByDescending(x => x.ValidFrom).ToList();

			if (WorkDays.Count > 0)
			{
				for (int i = 0; i < WorkDays.Count; i++)
				{
					if (DateTime.Now >= WorkDays[i].ValidFrom || WorkDays[i].ValidFrom == null)
					{
						arbeitsZeit = WorkDays[i];
						break;
					}
				}
			}

			return arbeitsZeit;
		}

		/// <summary>
		/// An uncached overload in which histArbeitszeitDef selects historic or non-historic rows.
		/// Unlike the DateTime overload, it also sets userID and HistArbeitszeitDef on each result.
		/// </summary>
		public static List<ArbeitszeitDefinition> ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter(ulong maId, WorkWeekDay wwDay, String connectionString, bool histArbeitszeitDef = false)
		{
			string getQuery = @"SELECT id, workTime, gueltigVon, prozentual, abzugProzent FROM UserWorkDay WHERE userID = @USERID AND weekDayID = @WEEKDAYID AND geloescht = @GELOESCHT AND aktiv = @AKTIV AND HistArbeitszeitDef =  @HITS_ARZ_DEF AND contextTyp = 0 ORDER BY gueltigVon DESC";

			List<ArbeitszeitDefinition> definitionen = new List<ArbeitszeitDefinition>();

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = getQuery;
				cmd.Parameters.Add("@USERID", SqlDbType.BigInt).Value = maId;
				cmd.Parameters.Add("@WEEKDAYID", SqlDbType.TinyInt).Value = (byte)wwDay;
				cmd.Parameters.Add("@GELOESCHT", SqlDbType.Bit).Value = false;
				cmd.Parameters.Add("@AKTIV", SqlDbType.Bit).Value = true;
				cmd.Parameters.Add("@HITS_ARZ_DEF", SqlDbType.Bit).Value = histArbeitszeitDef;

				conn.Open();

				SqlDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						ArbeitszeitDefinition wDefinition = new ArbeitszeitDefinition();

						wDefinition.Id = (ulong)(long)reader[ZEITPROFIL_ID];
						wDefinition.WorkTime = ((int)reader["workTime"]) / 60d;

						if (reader["gueltigVon"] != DBNull.Value)
						{
							wDefinition.ValidFrom = ((DateTimeOffset)reader["gueltigVon"]).DateTime;
						}

						wDefinition.Prozentual = (double)reader["prozentual"];
						wDefinition.AbzugProzent = (int)reader["abzugProzent"];
						wDefinition.userID = maId;
						wDefinition.WeekDay = wwDay;
						wDefinition.HistArbeitszeitDef = histArbeitszeitDef;

						definitionen.Add(wDefinition);
					}
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);

                throw new SystemException("FehlerDb-ErmittleArbeitszeitDefinitionFuerTagUndMitarbeiter", e);
			}
			finally
			{
				conn.Close();
			}

			return definitionen;
		}

		#endregion

		#region Teilzeitdefinierung

		/// <summary>
		/// Inserts one historic definition with contextTyp 0 and returns the new id, read through
		/// OUTPUT INSERTED.id and ExecuteScalar, or 0 when the scalar is DBNull. WorkTime is stored
		/// as minutes. ValidFrom must have a value, otherwise .Value throws and the error is
		/// wrapped. Both creation and change tracking parameters are added, because the statement
		/// fills both sets of columns.
		/// </summary>
		public static ulong PartWorkDaysErstellen(ArbeitszeitDefinition partWorkTime, String connectionString, ulong loggedUserId)
		{
			ulong newPartWorkDaysId = 0;
			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = @"INSERT INTO UserWorkDay (userID, weekDayID, workTime, gueltigVon, prozentual, HistArbeitszeitDef, contextTyp, erstelltUserID, erstelltAm, geaendertUserID, geaendertAm) output INSERTED.id VALUES (@USER_ID, @WEEK_DAY_ID, @WORK_TIME, @QUELTIG_VON, @PROZENTUAL, 1, 0, @ERSTELLT_USER_ID, @ERSTELLT_DATUM, @GEAENDERT_USER_ID, @GEAENDERT_DATUM)";

				cmd.Parameters.Add("@USER_ID", SqlDbType.BigInt).Value = partWorkTime.userID;
				cmd.Parameters.Add("@WEEK_DAY_ID", SqlDbType.TinyInt).Value = (byte)partWorkTime.WeekDay;
				cmd.Parameters.Add("@WORK_TIME", SqlDbType.Int).Value = partWorkTime.WorkTimeInMinuten();
				// Converting the DateTime to DateTimeOffset attaches the local offset for Local or
				// Unspecified values.
				cmd.Parameters.Add("@QUELTIG_VON", SqlDbType.DateTimeOffset).Value = (DateTimeOffset)partWorkTime.ValidFrom.Value;
				cmd.Parameters.Add("@PROZENTUAL", SqlDbType.Float).Value = partWorkTime.Prozentual;

				AddTrackingDataInsert(cmd, loggedUserId);
				AddTrackingDataUpdate(cmd, loggedUserId);

				conn.Open();
				object tmp = cmd.ExecuteScalar();

				if (tmp != DBNull.Value)
				{
					newPartWorkDaysId = (ulong)Convert.ToInt64(tmp);
				}
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);

                throw new SystemException("FehlerDbPartWorkDaysErstellen", e);
			}
			finally
			{
				conn.Close();
			}

			return newPartWorkDaysId;
		}

		/// <summary>
		/// Soft delete: the row is kept with geloescht set to 1, and every UserWorkDay read in this
		/// class filters it out. It returns true once the statement has run, even if no row matched
		/// the id, and throws on failure.
		/// </summary>
		public static bool DeletePartWorkDays(ulong PartWorkDaysId, String connectionString, ulong loggedUserId)
		{
			bool erfolg = false;
			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = MyCommandTimeout;
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				cmd.Connection = conn;
				cmd.CommandText = @"UPDATE UserWorkDay SET geloescht = 1, geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM WHERE id = @PART_ID";
				cmd.Parameters.Add("@PART_ID", SqlDbType.BigInt).Value = PartWorkDaysId;

				AddTrackingDataUpdate(cmd, loggedUserId);

				conn.Open();
				cmd.ExecuteNonQuery();
				erfolg = true;
			}
			catch (Exception e)
			{
                AppLogManager.Error(e, LogAppModul.Null);

                throw new SystemException("FehlerDbPartWorkDaysId", e);
			}
			finally
			{
				conn.Close();
			}

			return erfolg;
		}

		#endregion

		#region Feiertagsberechnung

		/// <summary>
		/// Ermittlung des TimeSpans (der negativ sein kann) der angibt, wie viele Minuten von der Sollarbeitszeit abgezogen oder hinzugerechnet werden sollen
		/// </summary>
		/// <param name="vorrangFeiertage">der Vorrang für Sollstunden gegenüber Feiertage einer etwaigen Schicht welche am aktiven Tag stattfindet</param>
		/// <param name="um4maFeiertage">die enthaltenen Feiertage in den Kalendereinträgen</param>
		/// <param name="wtSollWertMinuten">die SollAZ des Tages in Minuten</param>
		/// <param name="referenzTagAnfang">der Tag dessen AZ berechnet werden soll</param>
		/// <param name="anwEintraege">die Kalendereinträge von Anwesenheiten</param>
		/// <param name="abwEintraege">die Kalendereinträge von Abwesenheiten</param>
		/// <param name="predefinedAbsence">ist die Abwesenheit vom Typ "Vordefiniert"</param>
		/// <returns>Timespan mit der Abweichung des AZ-Wertes</returns>
		public static TimeSpan MultiplikationsfaktorFeiertage(bool vorrangFeiertage, List<CalendarDate> um4maFeiertage, decimal wtSollWertMinuten, DateTime referenzTagAnfang, IEnumerable<CalendarEntry> anwEintraege, IEnumerable<CalendarEntry> abwEintraege, bool predefinedAbsence = false)
		{
			// The morning and afternoon flags each stand for half of the day's target time.
			// Holidays clear halves, but only when vorrangFeiertage is true. Presence entries can
			// set halves again. Absences clear halves or add fixed time to the correction, and
			// custom overtime subtracts from it. The result is the target minutes times 0, 0.5 or
			// 1, plus the correction, and never goes below zero.
			bool morgens = true;
			bool nachmittags = true;

			if (vorrangFeiertage)
			{
				DateTime feiertagDatum;
				var anzFeiertage = new List<decimal>();

				foreach (CalendarDate s in um4maFeiertage)
				{
                    
					// Only holidays whose IsVacationLabel contains "Ja" or "Yes" and whose date in
					// the reference year matches the day are counted. Each one contributes its
					// VacationSubtractionValue.
					feiertagDatum = s.GetHolidayValue(referenzTagAnfang.Year);

					if (s.IsVacationLabel.Contains("Ja") || s.IsVacationLabel.Contains("Yes"))
					{
						if (DateTimeUtil.IsYearMonthDaySame(feiertagDatum, referenzTagAnfang))
						{
							anzFeiertage.Add(s.VacationSubtractionValue);
						}
					}
				}

				if (anzFeiertage.Count > 0)
				{
					// Without a predefined absence, the afternoon is always cleared, and the
					// morning too unless the smallest value is exactly 0.5. A value of 1 therefore
					// gives factor 0 and 0.5 gives factor 0.5. With a predefined absence, only a
					// minimum of 0.5 clears the afternoon.
					if (!predefinedAbsence)
					{
						nachmittags = false;

						if (anzFeiertage.Min() != 0.5M)
						{
							morgens = false;
						}
					}
					else
					{
						if (anzFeiertage.Min() == 0.5M)
						{
							nachmittags = false;
						}
					}
				}
			}

			// An ALL_DAY presence entry ends the loop, and only a charge value of exactly 1 sets
			// both halves. A charge of 0 or any other value ends the loop without changes, so
			// later entries are ignored. MORNING and AFTERNOON entries set their own half again.
			foreach (CalendarEntry ce in anwEintraege)
			{
				if (ce.GetEntryDayTime(referenzTagAnfang) == "ALL_DAY")
				{
					if (ce.TotalChargeValueInDaysWithCurrentRules == 0)
					{
						break;
					}

					if (ce.TotalChargeValueInDaysWithCurrentRules != 1)
					{
						break;
					}

					morgens = true;
					nachmittags = true;
					break;
				}
				else if (ce.GetEntryDayTime(referenzTagAnfang) == "MORNING")
				{
					morgens = true;
				}
				else if (ce.GetEntryDayTime(referenzTagAnfang) == "AFTERNOON")
				{
					nachmittags = true;
				}
			}

			TimeSpan tsSollzeitKorrektur = new TimeSpan();

			// ABSENCE_MIT_SOLLZEIT with a SollZeit adds that time to the correction and clears
			// both halves. Without a SollZeit, both halves are cleared only for predefined
			// absences. For other classes, MORNING and AFTERNOON clear one half, and ALL_DAY ends
			// the loop.
			foreach (CalendarEntry ce2 in abwEintraege)
			{
				if (ce2.Type.CalClass == "ABSENCE_MIT_SOLLZEIT")
				{
					if (ce2.Type.SollZeit.HasValue)
					{
						tsSollzeitKorrektur = tsSollzeitKorrektur + ce2.Type.SollZeit.Value;
						morgens = false;
						nachmittags = false;
					}
					else if (predefinedAbsence)
					{
						morgens = false;
						nachmittags = false;
					}
				}
				else
				{
					if (ce2.Type.CalClass == "ZE_MOD_ABSENCE_DAYS" && ce2.IstOverTimeCustom)
					{
						// Custom overtime writes its duration into the entry's OverTime, so the
						// passed entry is changed. An entry from 14:00 to 16:30 stores 150 and
						// subtracts 2:30 from the correction.
						TimeSpan überstunden = ce2.EntryEnd - ce2.EntryStart;
						ce2.OverTime = (int)(überstunden.TotalMinutes);
						tsSollzeitKorrektur = tsSollzeitKorrektur - überstunden;
					}

					if (ce2.GetEntryDayTime(referenzTagAnfang) == "ALL_DAY")
					{
						// A non-predefined ALL_DAY absence clears both halves. A predefined one
						// clears them only for ZE_MOD_ABSENCE_DAYS, but both cases stop looking at
						// further entries.
						if (predefinedAbsence == false)
						{
							morgens = false;
							nachmittags = false;
							break;
						}
						else
						{
							//Abweichender Fall bei Zeit- und Überstundenabbau bei 100% vordefinierten Abwesenheiten -> ticket 8884
							if (ce2.Type.CalClass == "ZE_MOD_ABSENCE_DAYS")
							{
								morgens = false;
								nachmittags = false;
							}

							break;
						}
					}
					else if (ce2.GetEntryDayTime(referenzTagAnfang) == "MORNING")
					{
						morgens = false;
					}
					else if (ce2.GetEntryDayTime(referenzTagAnfang) == "AFTERNOON")
					{
						nachmittags = false;
					}
				}
			}

			decimal azZuBerechnenderWertDezimal = 0;

			if (morgens)
			{
				azZuBerechnenderWertDezimal = azZuBerechnenderWertDezimal + 0.5M;
			}

			if (nachmittags)
			{
				azZuBerechnenderWertDezimal = azZuBerechnenderWertDezimal + 0.5M;
			}

			// Example: 480 target minutes with only the morning left gives 240 minutes, which is
			// 14400 seconds or 4 hours. Fractional seconds are dropped, so 225.25 minutes become
			// 13515 seconds. A correction of −2:30 then leaves 1:30, and any negative total is
			// raised to zero.
			decimal sollzeitMinutenAngepasstDezimal = wtSollWertMinuten * azZuBerechnenderWertDezimal;
			TimeSpan tsSollzeitMinutenAngepasst = new TimeSpan(0, 0, (int)(Math.Floor(sollzeitMinutenAngepasstDezimal * 60M)));

			tsSollzeitMinutenAngepasst = tsSollzeitMinutenAngepasst + tsSollzeitKorrektur;

			if (tsSollzeitMinutenAngepasst < new TimeSpan(0))
			{     
				tsSollzeitMinutenAngepasst = new TimeSpan(0);
			}

			return tsSollzeitMinutenAngepasst;
		}

		#endregion
		#endregion
	}
}
