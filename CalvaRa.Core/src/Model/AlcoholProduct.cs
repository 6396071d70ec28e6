/*
 * Holds one alcohol product record: its code, names, capacity, volume and type code, plus its
 * producer and importer organizations, kept both as nullable ids and as Organization objects. The
 * two name properties read the linked organization's FullName and give an empty string when no
 * organization is linked.
 */
namespace CalvaRa.Core.Model
{
    public class AlcoholProduct
    {
        public virtual string Code
        {
            get;
            set;
        }

        public virtual string FullName
        {
            get;
            set;
        }

        public virtual string ShortName
        {
            get;
            set;
        }

        public virtual string Capacity
        {
            get;
            set;
        }

        public virtual string Volume
        {
            get;
            set;
        }

        public virtual string TypeCode
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no producer id is recorded; the code here does not fill Producer from this
        /// id.
        /// </summary>
        public virtual int? ProducerId
        {
            get;
            set;
        }

        public virtual int? ImporterId
        {
            get;
            set;
        }

        public virtual Organization Producer
        {
            get;
            set;
        }

        public virtual Organization Importer
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only and derived on each read: an unset Producer yields an empty string, otherwise
        /// the organization's FullName is returned.
        /// </summary>
        public virtual string ProducerName
        {
            get 
            {
                if (Producer == null)
                {
                    return string.Empty;
                }

                return Producer.FullName; 
            }
        }

        /// <summary>
        /// Same rule as ProducerName, applied to Importer.
        /// </summary>
        public virtual string ImporterName
        {
            get
            {
                if (Importer == null)
                {
                    return string.Empty;
                }

                return Importer.FullName;
            }
        }
    }
}
