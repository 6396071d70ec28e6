namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Представляет адрес организации
    /// </summary>
    public class OrganizationAddress
    {
        /// <summary>
        /// Код страны
        /// </summary>
        public virtual int CountryCode
        {
            get;
            set;
        }

        /// <summary>
        /// Код региона
        /// </summary>
        public virtual int RegionCode
        {
            get;
            set;
        }

        /// <summary>
        /// Адрес
        /// </summary>
        public virtual string Address
        {
            get;
            set;
        }
    }
}
