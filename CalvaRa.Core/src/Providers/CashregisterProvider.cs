/*
 * Cash register data access that adds lookup by factory number and refuses to save a register
 * whose factory number already belongs to a different register.
 */
using CalvaRa.Core.Model;
using NHibernate;
using CalvaRa.Core.Helpers;
using NHibernate.Criterion;
using CalvaRa.Helper;

namespace CalvaRa.Core.Providers
{
    public class CashRegisterProvider :BaseProvider<CashRegister>
    {
        public CashRegister GetCashRegisterByFactoryNumber(string factoryNumber)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var resultQuery = session.CreateCriteria<CashRegister>();
                resultQuery.Add(Restrictions.Eq("FactoryNumber", factoryNumber));
                // UniqueResult returns null when no register has this number.
                return resultQuery.UniqueResult< CashRegister>();
            }
        }

        /// <summary>
        /// The uniqueness check runs before every save; a register that keeps its own number passes it.
        /// </summary>
        public override CashRegister SaveOrUpdate(CashRegister entity)
        {
            // When CheckFactoryNumber returns false, some register already holds the number, and
            // the second lookup compares ids. For example, editing register 3 with its own number
            // saves, while a different register using register 3's number throws.
            if (!CheckFactoryNumber(entity.FactoryNumber) && GetCashRegisterByFactoryNumber(entity.FactoryNumber).Id != entity.Id)
            {
                throw new CalvaRaException("ККТ с таким заводским номером уже существует!");
            }
            return base.SaveOrUpdate(entity);
        }

        public bool CheckFactoryNumber(string factoryNumber)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var resultQuery = session.CreateCriteria<CashRegister>();
                resultQuery.Add(Restrictions.Eq("FactoryNumber", factoryNumber));
                CashRegister result = resultQuery.UniqueResult<CashRegister>();
                // True means the factory number is free.
                return result==null;
            }
        }
    }
}
