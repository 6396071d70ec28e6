/*
 * Store data access that adds creating and editing a store and switching which store is the
 * default.
 */
using System;

using CalvaRa.Core.Model;
using CalvaRa.Core.Helpers;
using NHibernate;
using NHibernate.Criterion;

namespace CalvaRa.Core.Providers
{
    public class StoreProvider : BaseProvider<Store>
    {
        public void AddStore(string name, string description)
        {
            // IsDefault is not set here; MarkAsDefault is the method that changes it.
            Store newStore = new Store()
            {
                StoreName = name,
                Description = description
            };
            this.SaveOrUpdate( newStore);
        }

        /// <summary>
        /// Makes one store the default and clears the flag on the previous default within a single
        /// transaction, so both updates commit together or roll back together.
        /// </summary>
        public void MarkAsDefault(int id)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    // FlushMode.Commit holds back writes until Commit, so the criteria query below
                    // does not trigger an early flush.
                    session.FlushMode = FlushMode.Commit;
                    try
                    {
                        Store store = session.Get<Store>(id);
                        // UniqueResult throws if more than one store is already marked as default.
                        Store oldDefaultStore = session.CreateCriteria<Store>()
                            .Add(Restrictions.Eq("IsDefault", true))
                                .UniqueResult<Store>();
                        store.IsDefault = true;
                        // Same session, so the same row yields the same instance and reference
                        // comparison is enough. There may be no old default at all.
                        if (oldDefaultStore != null && oldDefaultStore != store)
                        {
                            oldDefaultStore.IsDefault = false;
                            session.Update(oldDefaultStore);
                        }
                        session.Update(store);
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // Any failure rolls back and rethrows. This includes an unknown id, where
                        // Get returns null and setting IsDefault throws.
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
        /// Loads, edits and flushes in one session without a transaction. With an unknown id, store
        /// is null and the first assignment throws.
        /// </summary>
        public void EditStore(int id, string name, string description)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                Store store = session.Get<Store>(id);
                store.StoreName = name;
                store.Description = description;
                session.Update(store);
                session.Flush();
            }
        }
    }
}
