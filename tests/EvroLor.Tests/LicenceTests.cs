/*
 * Checks LizenzModul, the licence record for a product or module. The tests cover how the validity
 * limit and licence type decide the user counts it reports, and how ModulsUpdate merges another
 * licence into it. All licences are built directly in memory and need no database.
 */
using System;
using EvroLor.Utils.Licence;
using Xunit;

namespace EvroLor.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void ProductLicencePastItsDateCarriesNoUsers()
        {
            var expired = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Vollversion, 10, 5, false, DateTime.Now.AddDays(-1));
            var valid = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Vollversion, 10, 5, false, DateTime.Now.AddDays(1));

            // A product licence whose limit lies one day in the past reports zero active and
            // passive users. One valid until tomorrow reports the 10 and 5 it was given.
            Assert.Equal(0, expired.ActiveUsers);
            Assert.Equal(0, expired.PasiveUsers);
            Assert.Equal(10, valid.ActiveUsers);
            Assert.Equal(5, valid.PasiveUsers);
        }

        [Fact]
        public void DemoLicenceIsNeverValidAlways()
        {
            var demo = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Demolizenz, 10, 5, true, DateTime.Now.AddDays(-1));

            // Even with the flag argument set to true, a demo licence does not count as always
            // valid, and past its date it reports no users.
            Assert.False(demo.ValidityAlways);
            Assert.Equal(0, demo.ActiveUsers);
            Assert.Equal("Demolizenz", demo.LicenseTypeString);
        }

        [Fact]
        public void ModulsUpdateMergesNewerValidLicenceOfSameProduct()
        {
            var limit = DateTime.Now.AddDays(30);
            var liste = new LizenzModulListe
            {
                new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Demolizenz, 10, 5, false, limit)
            };
            var newer = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Vollversion, 20, 2, false, limit.AddDays(300))
            {
                CreateLicensDatelse = DateTime.Now
            };

            // Same product, a creation date of now and a later limit. The counts are added, 10 +
            // 20 = 30 active and 5 + 2 = 7 passive, and the type and limit are taken from the
            // newer licence.
            Assert.True(liste[0].ModulsUpdate(newer));
            Assert.Equal(30, liste[0].ActiveUsers);
            Assert.Equal(7, liste[0].PasiveUsers);
            Assert.Equal(LicenseTypes.Vollversion, liste[0].LicenseType);
            Assert.Equal(limit.AddDays(300), liste[0].ValidityLimit);
        }

        [Fact]
        public void ModulsUpdateIgnoresOtherProductAndExpiredLicence()
        {
            var lizenz = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Vollversion, 10, 5, false, DateTime.Now.AddDays(30));
            var other = new LizenzModul(ProduktList.UrlaubsManager4, LicenseTypes.Vollversion, 20, 2, true, DateTime.Now);
            var expired = new LizenzModul(ProduktList.Zeiterfassung, LicenseTypes.Vollversion, 20, 2, false, DateTime.Now.AddDays(-1));

            // A licence of another product is refused with false. An expired licence of the same
            // product returns true, yet the active users stay at 10.
            Assert.False(lizenz.ModulsUpdate(other));
            Assert.True(lizenz.ModulsUpdate(expired));
            Assert.Equal(10, lizenz.ActiveUsers);
        }

        [Fact]
        public void ModuleLicenceTakesLimitOfNewerFileOnly()
        {
            // The module constructor takes no user counts, so ActiveUsers stays 0.
            var modul = new LizenzModul(ModulList.WebModule, LicenseTypes.Vollversion, false, DateTime.Now.AddDays(10), false);
            var older = new LizenzModul(ModulList.WebModule, LicenseTypes.Vollversion, false, DateTime.Now.AddDays(99), false);
            var newer = new LizenzModul(ModulList.WebModule, LicenseTypes.Vollversion, false, DateTime.Now.AddDays(50), false)
            {
                CreateLicensDatelse = DateTime.Now
            };

            // older has no creation date set, so its later limit of 99 days is not taken and the
            // 10-day limit stays.
            modul.ModulsUpdate(older);
            Assert.True(modul.ValidityLimit < DateTime.Now.AddDays(11));
            // newer carries a creation date of now, so its 50-day limit replaces the current one.
            modul.ModulsUpdate(newer);
            Assert.Equal(newer.ValidityLimit, modul.ValidityLimit);
            Assert.Equal(0, modul.ActiveUsers);
        }
    }
}
