/*
 * Stores and queries sales checks and their positions. A check is saved together with its
 * positions in one transaction, with each position linked to it through CheckId and queried by
 * that id. Reading a full check therefore loads its positions and their goods names in separate
 * steps. Filtered search and filtered delete build the same criteria from a CheckFilter. The
 * unhandled-check query supplies the background worker, which marks checks handled once their
 * remains are applied. The existence checks report whether a goods item or a cash register appears
 * in any check.
 */
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using NHibernate;
using NHibernate.Criterion;
using System.Linq;

namespace CalvaRa.Core.Providers
{
    /// <summary>
    /// Провайдер работы с продажами
    /// </summary>
    public class CheckProvider : BaseProvider<Check>
    {
        /// <summary>
        /// Зарегистрирован ли такой чек
        /// </summary>
        /// <param name="factoryNumber">км</param>
        /// <param name="sessionNumber">с</param>
        /// <param name="receiptNumber">чн</param>
        /// <returns>чек существует</returns>
        public bool CheckIsRegistered(string factoryNumber, int sessionNumber, int receiptNumber)
        {
            // A check is identified by register factory number, shift number and check number
            // together; any matching row counts as registered.
            using (var session = NHibernateConfig.GetNewSession())
            {
                var result = session.CreateCriteria<Check>()
                    .Add(Restrictions.Eq("FactoryNumber", factoryNumber))
                    .Add(Restrictions.Eq("SessionNumber", sessionNumber))
                    .Add(Restrictions.Eq("CheckNumber", receiptNumber))
                    .List<Check>();

                return result.Count != 0;
            }
        }
 
        /// <summary>
        /// Записать чек в БД
        /// </summary>
        /// <param name="check">чек</param>
        public void AddCheck(Check check)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                // The check and all its positions are written at Commit, or none of them if
                // anything fails.
                session.FlushMode = NHibernate.FlushMode.Commit;
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        // The check is saved first so that its Id is set before each position
                        // copies it into CheckId.
                        session.Save(check);
                        foreach(var position in check.Positions)
                        {
                            position.CheckId = check.Id;
                            session.Save(position);
                        }
                        transaction.Commit();
                    }
                    catch(System.Exception ex)
                    {
                        if(transaction != null)
                        {
                            transaction.Rollback();
                        }
                        // The transaction is rolled back and the exception is passed on to the
                        // caller.
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает запись чека с позициями
        /// </summary>
        /// <param name="id">идентификатор чека</param>
        public Check GetFullCheck(int id)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                Check result = session.Get<Check>(id);

                if (result != null)
                {
                    // Positions are found by CheckId and replace whatever Positions held. Each
                    // position's GoodsName is then read from its goods record, so the goods must
                    // exist. When no check has this id, null is returned.
                    result.Positions = session.CreateCriteria<CheckPosition>()
                        .Add(Restrictions.Eq("CheckId", id))
                        .List<CheckPosition>().ToList();

                    foreach (var position in result.Positions)
                    {
                        position.GoodsName = session.Get<Goods>(position.GoodsId).GoodsName;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Найти все чеки по заданному фильтру
        /// </summary>
        /// <param name="filter">фильтр</param>
        public System.Collections.Generic.IList<Check> FindByFilter(CheckFilter filter)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // CheckDate must fall between FromDate and ToDate, both ends included. Every other
                // filter value narrows the result only when it is set, and an empty FactoryNumber
                // means any register. PayType and CalculationType are kept in the filter as ints
                // and cast to their enums to compare against the enum-typed properties.
                var criteria = session.CreateCriteria<Check>()
                    .Add(Restrictions.Between("CheckDate", filter.FromDate, filter.ToDate));
                    if(filter.Session.HasValue)
                    {
                        criteria = criteria.Add(Restrictions.Eq("SessionNumber", filter.Session));
                    }
                    if(filter.CheckNumber.HasValue)
                    {
                        criteria = criteria.Add(Restrictions.Eq("CheckNumber", filter.CheckNumber));
                    }
                    if(filter.PayType.HasValue)
                    {
                        criteria = criteria.Add(Restrictions.Eq("PayType", (Helper.Enums.PayTypeEnum)filter.PayType.Value));
                    }
                    if(filter.CalculationType.HasValue)
                    {
                        criteria = criteria.Add(Restrictions.Eq("CalculationType", (CalvaRa.Helper.Enums.CalculationTypeEnum)filter.CalculationType.Value));
                    }
                    if (!string.IsNullOrEmpty(filter.FactoryNumber))
                    {
                        criteria = criteria.Add(Restrictions.Eq("FactoryNumber", filter.FactoryNumber));
                    }
                    return criteria.List<Check>();
            }
        }

        /// <summary>
        /// Возвращает список не обработанных чеков
        /// </summary>
        /// <returns>список не обработанных чеков</returns>
        public System.Collections.Generic.IList<Check> GetUnhandledChecks()
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                // Returns checks with IsHandle false. The background worker applies these to
                // remains and then sets the flag.
                return session.CreateCriteria<Check>()
                    .Add(Restrictions.Eq("IsHandle", false))
                    .List<Check>();
            }
        }

        /// <summary>
        /// Удаляет чеки по заданному фильтру
        /// </summary>
        /// <param name="filter">фильтр</param>
        public void DeleteChecksByFilter(CheckFilter filter)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                session.FlushMode = FlushMode.Commit;
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        // Checks are selected by the same rules as FindByFilter; the two must stay
                        // in step for a delete to remove exactly what a search shows.
                        var criteria = session.CreateCriteria<Check>()
                            .Add(Restrictions.Between("CheckDate", filter.FromDate, filter.ToDate));
                        if (filter.Session.HasValue)
                        {
                            criteria = criteria.Add(Restrictions.Eq("SessionNumber", filter.Session));
                        }
                        if (filter.CheckNumber.HasValue)
                        {
                            criteria = criteria.Add(Restrictions.Eq("CheckNumber", filter.CheckNumber));
                        }
                        if (filter.PayType.HasValue)
                        {
                            criteria = criteria.Add(Restrictions.Eq("PayType", (Helper.Enums.PayTypeEnum)filter.PayType.Value));
                        }
                        if (filter.CalculationType.HasValue)
                        {
                            criteria = criteria.Add(Restrictions.Eq("CalculationType", (CalvaRa.Helper.Enums.CalculationTypeEnum)filter.CalculationType.Value));
                        }
                        if (!string.IsNullOrEmpty(filter.FactoryNumber))
                        {
                            criteria = criteria.Add(Restrictions.Eq("FactoryNumber", filter.FactoryNumber));
                        }
                        var checksToDelete = criteria.List<Check>();
                        foreach (Check check in checksToDelete)
                        {
                            // Each check's positions are deleted before the check itself, all in
                            // one transaction, so a failure leaves every check and position in
                            // place.
                            var positions = session.CreateCriteria<CheckPosition>()
                                .Add(Restrictions.Eq("CheckId", check.Id))
                                .List<CheckPosition>();
                            foreach (CheckPosition pos in positions)
                            {
                                session.Delete(pos);
                            }
                            session.Delete(check);
                        }
                        transaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Проверяет, есть ли товар в чеках
        /// </summary>
        /// <param name="goodsId">идентификатор товара</param>
        public bool ExistsGoods(int goodsId)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                // True when any check position refers to this goods item.
                return session.CreateCriteria<CheckPosition>()
                    .Add(Restrictions.Eq("GoodsId", goodsId))
                    .List<CheckPosition>().Count != 0;
            }
        }

        /// <summary>
        /// Проверяет, есть ли ккт в чеках
        /// </summary>
        /// <param name="factoryNumber">заводской номер ккт</param>
        public bool ExistsCashregister(string factoryNumber)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                // True when any check was registered on this factory number.
                return session.CreateCriteria<Check>()
                    .Add(Restrictions.Eq("FactoryNumber", factoryNumber))
                    .List<Check>().Count != 0;
            }
        }
    }
}
