using System;
using System.Collections.Generic;

using CalvaRa.Core.Model;
using CalvaRa.Core.Helpers;
using NHibernate;
using NHibernate.Criterion;
using CalvaRa.Logic.Model;
using CalvaRa.Helper.Converters;

namespace CalvaRa.Core.Providers
{
    ///<summary>
    /// Провайдер работы с организациями
    ///</summary>
    public class OrganizationProvider : BaseProvider<Organization>
    {
        ///<summary>
        /// Обновляет список организаций
        ///</summary>
        ///<param name="clients">Список клиентов</param>
        public void UpdateOrganization(List<Client> clients)
        {
            // All clients are updated in one transaction; on any failure everything is rolled back
            // and the error is passed on to the caller.
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    session.FlushMode = FlushMode.Commit;
                    try
                    {
                        Organization current;

                        foreach (Client client in clients)
                        {
                            // The registration number is the key. A known organization is
                            // overwritten with the incoming data, and a new one is created
                            // otherwise.
                            current = session.CreateCriteria<Organization>()
                                .Add(Restrictions.Eq("ClientRegId", client.ClientRegId))
                                .UniqueResult<Organization>();

                            if (current == null)
                            {
                                current = new Organization {ClientRegId = client.ClientRegId};
                            }

                            // проверить надо все, так как при обновлении
                            // организация с таким регистрационным номером
                            // могла уже загружаться на другой стадии, или
                            // быть записана с другими данными
                            current.Address.Address = client.Address.Description;
                            current.Address.CountryCode = client.Address.Country;
                            current.Address.RegionCode = client.Address.RegionCode;
                            current.FullName = client.FullName;
                            current.INN = client.INN;
                            current.KPP = client.KPP;
                            current.RNN = client.RNN;
                            current.ShortName = client.ShortName;
                            // Unlike a product import, which always marks new organizations as
                            // current, this takes the state from the incoming client data.
                            current.State = OrganizationStateConverter.Convert(client.State);
                            current.UNP = client.UNP;
                            session.SaveOrUpdate(current);
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        throw;
                    }
                }
            }
        }
    }
}
