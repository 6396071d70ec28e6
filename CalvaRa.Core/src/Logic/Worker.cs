/*
 * Runs an endless background loop that, every 30 seconds, takes stored checks not yet marked
 * handled and applies their positions to the goods remains. Sales and purchase returns subtract
 * each position's quantity from remains records across stores, and any shortfall is recorded as a
 * negative count in the default store. Every other calculation type adds the quantity to the
 * default store's record. Each check is processed in its own session and transaction and is marked
 * handled in that same transaction, so a failed check is rolled back and picked up again on a
 * later pass. The default store is read once per pass and shared by all checks in it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CalvaRa.Core.Providers;
using CalvaRa.Core.Model;
using CalvaRa.Core.Helpers;
using NHibernate;
using NHibernate.Criterion;
using CalvaRa.Helper;

namespace CalvaRa.Core.Logic
{
    public static class Worker
    {
        /// <summary>
        /// Meant to run on a dedicated thread, because it never returns. If an exception reaches
        /// the catch, the 30-second sleep is skipped and the next pass starts at once.
        /// </summary>
        public static void Work()
        {
            while (true)
            {
                try
                {
                    Worker.HandleChecks();

                    Thread.Sleep(TimeSpan.FromSeconds(30));
                }
                catch (Exception ex)
                {
                }
            }
        }

        private static void HandleChecks()
        {
            try
            {
                CheckProvider checkProvider = new CheckProvider();
                // These checks come from a session that is already closed when they are used. Each
                // one serves only as the source of an Id and is re-read in a fresh session below.
                var checks = checkProvider.GetUnhandledChecks();
                if (checks.Count != 0)
                {
                    RemainsProvider remainsProvider = new RemainsProvider();
                    // Looked up once per pass by IsDefault = true. UniqueResult expects at most
                    // one default store.
                    Store defaultStore = null;
                    using (var session = NHibernateConfig.GetNewSession())
                    {
                        defaultStore = session.CreateCriteria<Store>()
                            .Add(Restrictions.Eq("IsDefault", true))
                            .UniqueResult<Store>();
                    }
                    foreach (var check in checks)
                    {
                        try
                        {
                            using (var session = NHibernateConfig.GetNewSession())
                            {
                                // Nothing is written before Commit, so every remains change and
                                // the IsHandle flag land together or not at all.
                                session.FlushMode = FlushMode.Commit;
                                using (var transaction = session.BeginTransaction())
                                {
                                    try
                                    {
                                        // The check is re-read inside this session so that the
                                        // IsHandle change below is tracked and committed with the
                                        // remains changes.
                                        Check updateCheck = session.Get<Check>(check.Id);

                                        var positions = session.CreateCriteria<CheckPosition>()
                                            .Add(Restrictions.Eq("CheckId", updateCheck.Id))
                                            .List<CheckPosition>();

                                        foreach (var checkPos in positions)
                                        {
                                            double count = checkPos.Count;
                                            if (updateCheck.CalculationType == Helper.Enums.CalculationTypeEnum.Sale ||
                                                updateCheck.CalculationType == Helper.Enums.CalculationTypeEnum.ReturnBuy)
                                            {
                                                // в случае продажи или возврата покупки
                                                // ищем по всем розничным магазина количество товара
                                                var postRemains = session.CreateCriteria<Remains>()
                                                    .Add(Restrictions.Eq("GoodsId", checkPos.GoodsId))
                                                    .AddOrder(Order.Asc("RemainsId"))
                                                    .List<Remains>();
                                                Remains defaultRemains = null;
                                                // Records are visited in RemainsId order, so earlier
                                                // records are emptied first. Example: selling 5
                                                // against A=3, default=1, B=4 leaves A=0, default=0,
                                                // B=3 and count 0.
                                                foreach (Remains remains in postRemains)
                                                {
                                                    // This test comes before the early break. If count
                                                    // is still non-zero after the loop, then every
                                                    // record was visited, so defaultRemains holds the
                                                    // default store's record whenever one exists.
                                                    if (remains.StoreId == defaultStore.StoreId)
                                                    {
                                                        defaultRemains = remains;
                                                    }
                                                    if (count == 0)
                                                    {
                                                        break;
                                                    }
                                                    // Records at zero are skipped. A negative record
                                                    // fails the >= test, so it is reset to zero and its
                                                    // size is added to count: with count 5 and a record
                                                    // of -2, count becomes 7.
                                                    if (remains.Count != 0)
                                                    {
                                                        if (remains.Count >= count)
                                                        {
                                                            remains.Count -= count;
                                                            count = 0;
                                                        }
                                                        else
                                                        {
                                                            count -= remains.Count;
                                                            remains.Count = 0;
                                                        }
                                                        session.Update(remains);
                                                    }
                                                }
                                                // если осталось еще продать, значит товара меньше, чем фактически продано
                                                // записать в дефолтный склад оставшееся количество, но отрицательным
                                                // чтобы было понятно, что остаток отрицательный
                                                // причем, если записи в дефолтном нет, создать её
                                                if (count != 0)
                                                {
                                                    // Example: selling 5 against A=2, default=1 leaves
                                                    // count 2 after the loop, and the default record
                                                    // ends at 0 - 2 = -2. With no default record, a new
                                                    // one is created and ends at -2.
                                                    if (defaultRemains == null)
                                                    {
                                                        defaultRemains = new Remains
                                                        {
                                                            GoodsId = checkPos.GoodsId,
                                                            StoreId = defaultStore.StoreId
                                                        };
                                                    }
                                                    defaultRemains.Count -= count;
                                                    count = 0;
                                                    session.SaveOrUpdate(defaultRemains);
                                                }
                                            }
                                            else
                                            {
                                                // Types other than Sale and ReturnBuy touch only the
                                                // default store's record. UniqueResult expects one
                                                // row per goods and store.
                                                Remains defaultRem = session.CreateCriteria<Remains>()
                                                    .Add(Restrictions.Eq("GoodsId", checkPos.GoodsId))
                                                    .Add(Restrictions.Eq("StoreId", defaultStore.StoreId))
                                                    .UniqueResult<Remains>();

                                                if (defaultRem == null)
                                                {
                                                    defaultRem = new Remains
                                                    {
                                                        GoodsId = checkPos.GoodsId,
                                                        StoreId = defaultStore.StoreId,
                                                        Count = count
                                                    };
                                                    session.Save(defaultRem);
                                                }
                                                else
                                                {
                                                    // Example: a record at -3 plus a quantity of 3
                                                    // becomes 0 and is deleted rather than kept as a
                                                    // zero row. A missing record is created with the
                                                    // position's quantity.
                                                    defaultRem.Count += count;
                                                    if (defaultRem.Count == 0)
                                                    {
                                                        session.Delete(defaultRem);
                                                    }
                                                    else
                                                    {
                                                        session.Update(defaultRem);
                                                    }
                                                }
                                            }
                                        }
                                        // Setting IsHandle in the same transaction keeps a check
                                        // from being applied twice, because GetUnhandledChecks
                                        // returns only checks with IsHandle false.
                                        updateCheck.IsHandle = true;
                                        session.Update(updateCheck);
                                        transaction.Commit();
                                    }
                                    catch
                                    {
                                        // After rollback the check keeps IsHandle false and is
                                        // retried on the next pass; the failure itself goes no
                                        // further.
                                        if (transaction != null)
                                        {
                                            transaction.Rollback();
                                        }
                                    }
                                }
                            }
                            // Runs after each check's session is closed, whether that check
                            // committed or was rolled back. An exception here is caught below and
                            // only moves on to the next check.
                            remainsProvider.DeleteZeroRemains();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
