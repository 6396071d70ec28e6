/*
 * Manages stock balances, one Remains row per goods and store pair, through a new NHibernate
 * session per call. Writers look up the pair's row first and then update it, create it or delete
 * it; a balance that becomes zero is deleted, and DeleteZeroRemains removes rows still stored at
 * exactly zero. Barter moves stock between two stores inside one transaction, while the other
 * writers flush a single session with no explicit transaction. Readers return raw lists or sums of
 * Count, and the emptiness checks compare such sums with zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;
using CalvaRa.Helper;
using NHibernate.Criterion;

namespace CalvaRa.Core.Providers
{
    /// <summary>
    /// Провайдер данных для остатков
    /// </summary>
    public class RemainsProvider : BaseProvider<Remains>
    {
        /// <summary>
        /// Бартер товаров между складами
        /// </summary>
        /// <param name="goodsId"></param>
        /// <param name="fromStore"></param>
        /// <param name="toStore"></param>
        /// <param name="count"></param>
        public void Barter(int goodsId, int fromStore, int toStore, double count)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // With FlushMode.Commit, updates and deletes are written only when the transaction
                // commits, so neither balance reaches the database before both are adjusted.
                session.FlushMode = NHibernate.FlushMode.Commit;
                using (var transaction = session.BeginTransaction())
                {
                    try
                    {
                        var fromRemains = session.CreateCriteria<Remains>()
                            .Add(Restrictions.Eq("GoodsId", goodsId))
                            .Add(Restrictions.Eq("StoreId", fromStore))
                            .UniqueResult<Remains>();

                        // A missing source row counts as no stock, and this check runs before the
                        // destination is touched. Example: source 10 with count 4 passes and
                        // leaves 6; count 12 throws.
                        if ((fromRemains == null) || (fromRemains.Count < count))
                        {
                            throw new CalvaRaException("На складе отсутствует указанный товар в необходимом количестве");
                        }

                        var toRemains = session.CreateCriteria<Remains>()
                            .Add(Restrictions.Eq("GoodsId", goodsId))
                            .Add(Restrictions.Eq("StoreId", toStore))
                            .UniqueResult<Remains>();
                        // With no destination row yet, a new one starts at Count 0 and receives
                        // the moved amount below.
                        if (toRemains == null)
                        {
                            toRemains = new Remains
                            {
                                GoodsId = goodsId,
                                StoreId = toStore
                            };
                        }

                        fromRemains.Count -= count;
                        toRemains.Count += count;

                        // A source emptied by the move is deleted rather than kept at zero.
                        if (fromRemains.Count == 0)
                        {
                            session.Delete(fromRemains);
                        }
                        else
                        {
                            session.Update(fromRemains);
                        }
                        if (toRemains.Count == 0)
                        {
                            session.Delete(toRemains);
                        }
                        else
                        {
                            // SaveOrUpdate handles both a newly created destination row and an
                            // existing one.
                            session.SaveOrUpdate(toRemains);
                        }

                        transaction.Commit();
                    }
                    catch
                    {
                        // Any failure, including the stock check above, rolls back and rethrows,
                        // so neither balance changes.
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Matches only rows whose Count is exactly 0.0; small leftovers such as 0.0001 are kept.
        /// </summary>
        public void DeleteZeroRemains()
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var zeroRemains = session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("Count", 0d))
                    .List<Remains>();

                if (zeroRemains.Count != 0)
                {
                    foreach (var remains in zeroRemains)
                    {
                        session.Delete(remains);
                    }

                    // Without this Flush the deletions would not be written, since no transaction
                    // is opened here.
                    session.Flush();
                }
            }
        }

        /// <summary>
        /// Задаёт значение остатка
        /// </summary>
        /// <param name="goodsId">Код товара</param>        
        /// <param name="storeId">Код склада</param>      
        /// <param name="count">Количество</param>
        public void SetCount(int goodsId, int storeId, double count)
        {
            // Overwrites the balance rather than adding to it. Zero deletes an existing row and
            // creates nothing when the pair has no row, so SetCount with 0 on a missing pair does
            // nothing.
            using (var session = NHibernateConfig.GetNewSession())
            {
                var remains = session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("GoodsId", goodsId))
                    .Add(Restrictions.Eq("StoreId", storeId))
                    .UniqueResult<Remains>();

                if (remains != null)
                {
                    if (count != 0)
                    {
                        remains.Count = count;
                        session.Update(remains);
                    }
                    else
                    {
                        session.Delete(remains);
                    }

                    session.Flush();
                }
                else
                {
                    if (count != 0)
                    {
                        remains = new Remains
                                      {
                                          GoodsId = goodsId,
                                          StoreId = storeId,
                                          Count = count
                                      };

                        session.Save(remains);
                        session.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a signed amount to the balance. Example: an existing 3 plus -3 reaches 0 and the
        /// row is deleted; 3 plus 2 becomes 5.
        /// </summary>
        public void AddCount(int goodsId, int storeId, double count)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var remains = session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("GoodsId", goodsId))
                    .Add(Restrictions.Eq("StoreId", storeId))
                    .UniqueResult<Remains>();

                if (remains != null)
                {
                    remains.Count += count;
                    if (remains.Count == 0)
                    {
                        session.Delete(remains);
                    }
                    else
                    {
                        session.Update(remains);
                    }

                    session.Flush();
                }
                else
                {
                    // With no existing row the amount is stored as given, including zero or a
                    // negative value, because this branch has no zero check.
                    remains = new Remains
                                  {
                                      GoodsId = goodsId,
                                      StoreId = storeId,
                                      Count = count
                                  };

                    session.Save(remains);
                    session.Flush();
                }
            }
        }

        /// <summary>
        /// Очищает остатки на всех складах
        /// </summary>
        /// <param name="goodsId">Код товара</param>
        public void ClearRemains(int goodsId)
        {
            // Deletes the goods' rows in every store one entity at a time, then flushes once; with
            // no rows nothing is flushed.
            using (var session = NHibernateConfig.GetNewSession())
            {
                var remainsList = session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("GoodsId", goodsId))
                    .List<Remains>();

                if (remainsList.Count != 0)
                {
                    foreach (var remains in remainsList)
                    {
                        session.Delete(remains);
                    }

                    session.Flush();
                }
            }
        }

        /// <summary>
        /// Очищает остатки всех товаров на всех складах
        /// </summary>
        public void ClearAllRemains()
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // Every remains row is loaded into the session before deletion, so the work grows
                // with the whole table.
                var remainsList = session.CreateCriteria<Remains>()
                    .List<Remains>();

                if (remainsList.Count != 0)
                {
                    foreach (var remains in remainsList)
                    {
                        session.Delete(remains);
                    }

                    session.Flush();
                }
            }
        }

        /// <summary>
        /// Same pattern as ClearRemains, keyed on the store instead of the goods.
        /// </summary>
        public void ClearRemainsFromStore(int storeId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var remainsList = session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("StoreId", storeId))
                    .List<Remains>();

                if (remainsList.Count != 0)
                {
                    foreach (var remains in remainsList)
                    {
                        session.Delete(remains);
                    }

                    session.Flush();
                }
            }
        }

        /// <summary>
        /// Поиск остатков по коду товара
        /// </summary>
        /// <param name="goodsId">Код товара</param>
        public IList<Remains> FindRemainsByGoodsId(int goodsId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // The session is disposed when this returns, so the caller receives entities no
                // longer attached to it.
                return session.CreateCriteria<Remains>()
                    .Add(Restrictions.Eq("GoodsId", goodsId))
                    .List<Remains>();
            }
        }

        /// <summary>
        /// Поиск остатков по коду товара на складе
        /// </summary>
        /// <param name="goodsId">Код товара</param>      
        /// <param name="storeId">Код склада</param>
        public IList<Remains> FindRemainsByGoodsIdAndStore(int goodsId, int storeId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // Returns a list although writers keep one row per pair; the GetRemains overload
                // sums it, giving 0 when the list is empty.
                return session.CreateCriteria<Remains>()
                   .Add(Restrictions.Eq("GoodsId", goodsId))
                   .Add(Restrictions.Eq("StoreId", storeId))
                   .List<Remains>();
            }
        }

        /// <summary>
        /// Поиск остатков на складе
        /// </summary>
        /// <param name="storeId">Код склада</param>
        public IList<Remains> FindRemainsByStoreId(int storeId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria<Remains>()
                   .Add(Restrictions.Eq("StoreId", storeId))
                   .List<Remains>();
            }
        }

        /// <summary>
        /// Проверка остатков склада на нулевое значение
        /// </summary>
        /// <param name="storeId">Код склада</param>        
        public bool IsEmptyStore(int storeId)
        {
            // Sums the balances of all goods in the store; no rows gives true. Rows of 2 and -2
            // also sum to 0 and give true.
            return FindRemainsByStoreId(storeId).Sum(x => x.Count) == 0;
        }

        /// <summary>
        /// Проверка остатков по товару на нулевое значение
        /// </summary>
        /// <param name="goodsId">Код товара</param>        
        public bool IsZeroRemains(int goodsId)
        {
            // Same sum test as IsEmptyStore, over one goods item in every store.
            return FindRemainsByGoodsId(goodsId).Sum(x => x.Count) == 0;
        }

        public bool IsEmptyRemains()
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // Loads the whole table and sums in memory; an empty table gives true.
                var remainsList = session.CreateCriteria<Remains>().List<Remains>();
                return remainsList.Sum(x => x.Count) == 0;
            }
        }


        /// <summary>
        /// Получение количества остатка на всех складах
        /// </summary>
        /// <param name="goodsId">Код товара</param>        
        public double GetRemains(int goodsId)
        {
            // Total across all stores; goods without rows give 0.
            return FindRemainsByGoodsId(goodsId).Sum(x => x.Count);
        }

        /// <summary>
        /// Получение количества остатка по складу
        /// </summary>
        /// <param name="goodsId">Код товара</param>   
        /// <param name="storeId">Код склада</param>
        public double GetRemains(int goodsId, int storeId)
        {
            // Summing the pair's rows makes a missing row yield 0 instead of an exception.
            return FindRemainsByGoodsIdAndStore(goodsId, storeId).Sum(x => x.Count);
        }
    }
}
