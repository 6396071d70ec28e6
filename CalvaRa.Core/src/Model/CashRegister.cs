/*
 * Describes a cash register by id, type and factory number; its display name is its type's
 * description text.
 */
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model
{
    public class CashRegister
    {
        public virtual int Id { get; set; }
        public virtual CashRegisterType Type { get; set; }
        public virtual string FactoryNumber { get; set; }

        public virtual string Name
        {
            get
            {
                return Type.GetTypeDescription();
            }
        }
    }
}
