/*
 * Generic data access for one mapped entity type. Each method opens its own NHibernate session
 * from NHibernateConfig, does one read or write, and disposes the session before returning, so the
 * entities it returns are detached and no state is shared between calls. Subclasses override the
 * virtual methods to add checks, as CashRegisterProvider does for saving.
 */
using System.Collections.Generic;
using CalvaRa.Core.Helpers;
using NHibernate;

namespace CalvaRa.Core.Helpers
{
    public class BaseProvider<T>
    {
        public virtual T GetById(object id)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // Get returns null, or the default value of T, when no row has this id.
                return session.Get<T>(id);
            }
        }

        public virtual IList<T> GetAll()
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria(typeof(T)).List<T>();
            }
        }

        public virtual T SaveOrUpdate(T entity)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                session.SaveOrUpdate(entity);
                // Writes use Flush instead of a transaction commit, so the pending statements
                // reach the database before the session is disposed.
                session.Flush();
                return entity;
            }
        }

        public virtual void SaveOrUpdate(IList<T> entities)
        {
            // A null list is ignored, and all entities in a list are flushed together in one
            // session.
            if (entities != null)
            {
                using (var session = NHibernateConfig.GetNewSession())
                {
                    foreach (var entity in entities)
                    {
                        session.SaveOrUpdate(entity);
                    }
                    session.Flush();
                }
            }
        }

        public virtual void Delete(T entity)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                session.Delete(entity);
                session.Flush();
            }
        }

        public virtual void DeleteById(object id)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                T entity = session.Get<T>(id);
                // An unknown id makes this a no-op rather than an error.
                if (entity != null)
                {
                    session.Delete(entity);
                    session.Flush();
                }
            }
        }
    }
}
