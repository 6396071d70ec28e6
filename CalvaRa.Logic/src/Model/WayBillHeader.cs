/*
 * Header of a waybill as read by XmlSerializer: number, dates, parties, base, note and transport.
 * It also offers two computed views of the raw Type and UnitType texts. Dates stay as the strings
 * found in the XML.
 */
using System.Xml.Serialization;

namespace CalvaRa.Logic.Model
{
    public class WayBillHeader
    {
        /// <summary>
        /// Raw Type text, which WBType maps to WayBillType.
        /// </summary>
        [XmlElement("Type")]
        public string _type { get; set; }

        /// <summary>
        /// Raw UnitType text, which WBUnitType maps to WayBillUnitType.
        /// </summary>
        [XmlElement("UnitType")]
        public string _unitType { get; set; }

        [XmlElement("NUMBER")]
        public string DocumentNumber { get; set; }

        [XmlElement("Date")]
        public string Date { get; set; }

        [XmlElement("ShippingDate")]
        public string ShippingDate { get; set; }

        [XmlElement("Shipper")]
        public Client Shipper { get; set; }

        [XmlElement("Consignee")]
        public Client Consignee { get; set; }

        [XmlElement("Supplier")]
        public Client Supplier { get; set; }

        [XmlElement("Base")]
        public string Base { get; set; }

        [XmlElement("Note")]
        public string Note { get; set; }

        [XmlElement("Transport")]
        public Transport Transport { get; set; }

        /// <summary>
        /// Read-only, so XmlSerializer neither fills nor writes it.
        /// </summary>
        public WayBillType WBType
        {
            get
            {
                // Exact, case-sensitive match against the four known names. A missing Type (null)
                // or any other text, such as "WBInvoice", gives Unknown.
                switch (_type)
                {
                    case "WBReturnToMe":
                        return WayBillType.WBReturnToMe;
                    case "WBInvoiceToMe":
                        return WayBillType.WBInvoiceToMe;
                    case "WBReturnFromMe":
                        return WayBillType.WBReturnFromMe;
                    case "WBInvoiceFromMe":
                        return WayBillType.WBInvoiceFromMe;
                    default:
                        return WayBillType.Unknown;
                }
            }
        }

        public WayBillUnitType WBUnitType
        {
            get
            {
                // Only "Packed" and "Unpacked" are recognized. Anything else, null included, gives
                // Unknown.
                switch (_unitType)
                {
                    case "Packed":
                        return WayBillUnitType.Packed;
                    case "Unpacked":
                        return WayBillUnitType.Unpacked;
                    default:
                        return WayBillUnitType.Unknown;
                }
            }
        }
    }
}
