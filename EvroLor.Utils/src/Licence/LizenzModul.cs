using System;

namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// LizenzModul
    /// </summary>
    public class LizenzModul : ILizenzmodul
    {
        private ProduktList _product;
        private ModulList _modul;

        private bool _validityAlways;

        /// <summary>
        /// Both constructors overwrite these defaults, so callers never see them.
        /// </summary>
        private LicenseTypes _licenseType = LicenseTypes.Demolizenz;
        private int _activeUsers = 1000;
        private int _pasiveUsers = 1000;
        private DateTime _validityLimit = new DateTime(2015, 07, 31);
        private bool isMasterProcukt = false;
        private DateTime _createLicensDatelse = DateTime.MinValue;

        private bool isModulDemo = false;

        /// <summary>
        /// Constructor for the master product. An expired licence keeps its limit but gets zero
        /// active and passive users.
        /// </summary>
        public LizenzModul(ProduktList _product, LicenseTypes _type, int _activeUsers, int _pasiveUsers, bool _validityAlways, DateTime validityLimit)
        {
            this._product = _product;
            // A demo licence never counts as always valid, so its users depend only on
            // validityLimit.
            if (_type == LicenseTypes.Demolizenz)
                _validityAlways = false;

            this._licenseType = _type;
            // The limit is compared with the current time, not the date, so a limit at midnight
            // today has already expired.
            if (_validityAlways || (!_validityAlways && validityLimit >= DateTime.Now))
            {
                this._activeUsers = _activeUsers;
                this._pasiveUsers = _pasiveUsers;
            }
            else
            {
                this._activeUsers = 0;
                this._pasiveUsers = 0;
            }

            this._validityAlways = _validityAlways;
            this._validityLimit = validityLimit;
            this.isMasterProcukt = true;
            // The creation date starts at MinValue. It must be set through CreateLicensDatelse, or
            // ModulsUpdate never sees this licence as newer than another.
            this._createLicensDatelse = DateTime.MinValue;
        }

        /// <summary>
        /// wird nur noch zur Kontrolle der Produkte genutzt. Informationen sind für das Produkt nicht enthalten.
        /// </summary>
        /// <param name="_modul"></param>
        /// <param name="_type"></param>
        /// <param name="_validityAlways"></param>
        /// <param name="validityLimit"></param>
        /// <param name="isDemo"></param>
        public LizenzModul(ModulList _modul, LicenseTypes _type, bool _validityAlways, DateTime validityLimit, bool isDemo)
        {
            this._modul = _modul;
            this._licenseType = _type;
            this._activeUsers = 0;
            this._pasiveUsers = 0;

            this._validityAlways = _validityAlways;
            this._validityLimit = validityLimit;
            this.isMasterProcukt = false;
            this._createLicensDatelse = DateTime.MinValue;
            this.isModulDemo = isDemo;
        }

        /// <summary>
        /// gibt an, ob das Master Produkt ist
        /// </summary>
        public bool IsMasterProcukt
        {
            get { return isMasterProcukt; }
        }

        /// <summary>
        /// gibt die Produktliste zurück
        /// </summary>
        public ProduktList Product
        {
            get { return _product; }
        }

        /// <summary>
        /// gibt die Liste der Module zurück
        /// </summary>
        public ModulList Modul
        {
            get { return _modul; }
        }

        /// <summary>
        /// gibt den Produktnamen als string zurück
        /// </summary>
        public string ProductString
        {
            get { return _product.ToString(); }
        }
        /// <summary>
        /// gibt den Lizenztyp zurück
        /// </summary>
        public LicenseTypes LicenseType
        {
            get { return _licenseType; }
            set { _licenseType = value; }
        }
        /// <summary>
        /// gibt den Lizenztyp als string zurück
        /// </summary>
        public string LicenseTypeString
        {
            get { return (LicensManager.getTypInString(_licenseType)); }
        }
        /// <summary>
        /// gibt die Anzahl der aktiven User als int zurück
        /// </summary>
        public int ActiveUsers
        {
            get { return _activeUsers; }
        }
        /// <summary>
        /// gibt die Anzahl der pasiven User als int zurück
        /// </summary>
        public int PasiveUsers
        {
            get { return _pasiveUsers; }
        }

        /// <summary>
        /// gibt an, o die Lizenz immer gültig ist
        /// </summary>
        public bool ValidityAlways
        {
            get { return _validityAlways; }
            set { _validityAlways = value; }
        }

        /// <summary>
        /// gibt das gültigkeits Datum der Lizenz an
        /// </summary>
        public DateTime ValidityLimit
        {
            get { return _validityLimit; }
            set { _validityLimit = value; }
        }

        /// <summary>
        /// speichert das erstell Datum vom diesem Lizens
        /// </summary>
        public DateTime CreateLicensDatelse
        {
            get { return _createLicensDatelse; }
            set { this._createLicensDatelse = value; }
        }

        /// <summary>
        /// aktualisiert die Gültigkeitsdatum des Product und der Module.
        /// </summary>
        /// <param name="liz"></param>
        /// <returns></returns>
        public bool ModulsUpdate(LizenzModul liz)
        {
            bool ret = false;
            if ((liz.Product == _product) && (liz._modul == _modul))
            {
                // Prüfung, ob neue Lizensdatei jünger ist als die Alte
                if (liz.CreateLicensDatelse > this._createLicensDatelse)
                {
                    if (liz.ValidityAlways)// immer gültig
                    {
                        this._validityAlways = liz.ValidityAlways;
                    }
                    else
                        if (!liz.isMasterProcukt)
                    {
                        // kontrolle ob Datum nicht das Min-Datum ist
                        if (!(liz.ValidityLimit.Year == DateTime.MinValue.Year && liz.ValidityLimit.Month == DateTime.MinValue.Month && liz.ValidityLimit.Day == DateTime.MinValue.Day))
                        {
                            // liz.ValidityAlways is false on this path, so a newer module file
                            // with a real date ends "always valid".
                            this._validityAlways = liz.ValidityAlways;
                            this._validityLimit = liz.ValidityLimit;
                        }
                    }
                }
                // nur beim Mastersprodukt werden benutzer summiert.
                if (liz.isMasterProcukt)
                {
                    // wenn wenn die Liz.Datei neuer ist und nicht Typ "Demolizenz" ist, dan übernehme die "Anwendung Kategorie" der Lizenz
                    if ((liz.CreateLicensDatelse > this._createLicensDatelse) && (liz.LicenseType != LicenseTypes.Demolizenz))
                    {
                        this. _licenseType= liz.LicenseType;
                    }

                    // Users from every valid master file are added regardless of creation date, so
                    // merging the same file twice counts its users twice. Expired files add
                    // nothing.
                    if (liz.ValidityAlways || (!liz.ValidityAlways && liz.ValidityLimit >= DateTime.Now))
                    {
                        this._activeUsers = this._activeUsers + liz.ActiveUsers;
                        this._pasiveUsers = this._pasiveUsers + liz.PasiveUsers;
                        // The limit only moves later here.
                        if (liz.ValidityLimit > this._validityLimit)
                            this._validityLimit = liz.ValidityLimit;
                    }
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// stellt die LizenzModul als string dar.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Product: " + _product + " Modul: " + Modul + " LicenseType: " + _licenseType;
        }

    }
}
