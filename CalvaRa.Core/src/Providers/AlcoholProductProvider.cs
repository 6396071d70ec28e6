/*
 * Stores and reads alcohol products, each keyed by its alcohol code, together with the
 * organizations that produce or import them. An import adds only products whose code is not yet
 * stored. Each new product is linked to its producer and importer by organization id; those are
 * found by registration id and created when missing, while products already stored are left
 * unchanged. Reading loads the linked organizations into each product by those ids before the
 * session closes. A separate lookup reports whether any product still refers to a given
 * organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;
using CalvaRa.Logic.Model;
using NHibernate;
using NHibernate.Criterion;

namespace CalvaRa.Core.Providers
{
    /// <summary>
    /// Провайдер работы со справочниками алкогольной продукции
    /// </summary>
    public class AlcoholProductProvider : BaseProvider<AlcoholProduct>
    {
        /// <summary>
        /// Обновить информации об алкогольной продукции
        /// </summary>
        /// <param name="products">Список продукции</param>
        public void UpdateProducts(List<Product> products)
        {
            // One session and one transaction cover the whole list, so a failure on any product
            // undoes every product and organization added before it.
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // Changes are written to the database only at Commit.
                    session.FlushMode = FlushMode.Commit;
                    try
                    {
                        AlcoholProduct importProduct;
                        Organization importProducer, importImporter;

                        foreach (Product product in products)
                        {
                            // Lookup is by primary key, since the alcohol code is the product's
                            // identifier. A code already present is skipped entirely, and its
                            // stored data is not refreshed from the incoming product.
                            importProduct = session.Get<AlcoholProduct>(product.AlcoholCode);
                            if (importProduct == null)
                            {
                                importProduct = new AlcoholProduct
                                                    {
                                                        Capacity = product.Capacity,
                                                        Code = product.AlcoholCode,
                                                        FullName = product.FullName,
                                                        ShortName = product.ShortName,
                                                        TypeCode = product.ProductTypeCode,
                                                        Volume = product.AlcoholVolume
                                                    };
                                if (product.Producer != null)
                                {
                                    // Organizations are matched by ClientRegId, and UniqueResult
                                    // expects at most one row per registration id. An existing
                                    // organization is linked as it is, without copying the
                                    // incoming fields over it.
                                    importProducer = session.CreateCriteria<Organization>()
                                        .Add(Restrictions.Eq("ClientRegId", product.Producer.ClientRegId))
                                        .UniqueResult<Organization>();

                                    if (importProducer == null)
                                    {
                                        importProducer = new Organization();
                                        importProducer.Address.Address = product.Producer.Address.Description;
                                        importProducer.Address.CountryCode = product.Producer.Address.Country;
                                        importProducer.Address.RegionCode = product.Producer.Address.RegionCode;
                                        importProducer.ClientRegId = product.Producer.ClientRegId;
                                        importProducer.FullName = product.Producer.FullName;
                                        importProducer.ShortName = product.Producer.ShortName;
                                        importProducer.INN = product.Producer.INN;
                                        importProducer.KPP = product.Producer.KPP;
                                        importProducer.RNN = product.Producer.RNN;
                                        importProducer.State = Helper.Enums.OrganizationState.Actual;
                                        importProducer.UNP = product.Producer.UNP;
                                        // Save must give the new organization its OrganizationId
                                        // here, because the product keeps only that id.
                                        session.Save(importProducer);
                                    }
                                    importProduct.ProducerId = importProducer.OrganizationId;
                                }
                                // The importer is handled the same way as the producer. Either may
                                // be absent, which leaves the matching id unset on the product.
                                if (product.Importer != null)
                                {
                                    importImporter = session.CreateCriteria<Organization>()
                                        .Add(Restrictions.Eq("ClientRegId", product.Importer.ClientRegId))
                                        .UniqueResult<Organization>();

                                    if (importImporter == null)
                                    {
                                        importImporter = new Organization();
                                        importImporter.Address.Address = product.Importer.Address.Description;
                                        importImporter.Address.CountryCode = product.Importer.Address.Country;
                                        importImporter.Address.RegionCode = product.Importer.Address.RegionCode;
                                        importImporter.ClientRegId = product.Importer.ClientRegId;
                                        importImporter.FullName = product.Importer.FullName;
                                        importImporter.ShortName = product.Importer.ShortName;
                                        importImporter.INN = product.Importer.INN;
                                        importImporter.KPP = product.Importer.KPP;
                                        importImporter.RNN = product.Importer.RNN;
                                        importImporter.State = Helper.Enums.OrganizationState.Actual;
                                        importImporter.UNP = product.Importer.UNP;
                                        session.Save(importImporter);
                                    }
                                    importProduct.ImporterId = importImporter.OrganizationId;
                                }

                                session.Save(importProduct);
                            }
                        }

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // On any failure the whole import is rolled back and the exception is
                        // passed on to the caller.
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
        /// Producer and Importer are filled in from the nullable ids while the session is still
        /// open; a product with neither id keeps both references unset. ToList hands back a List
        /// built from the query result.
        /// </summary>
        public List<AlcoholProduct> GetProducts()
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                var result = session.CreateCriteria<AlcoholProduct>()
                    .List<AlcoholProduct>();

                if (result.Count != 0)
                {
                    foreach (AlcoholProduct alcoholProduct in result)
                    {
                        if (alcoholProduct.ProducerId.HasValue)
                        {
                            alcoholProduct.Producer = session.Get<Organization>(alcoholProduct.ProducerId);
                        }
                        if (alcoholProduct.ImporterId.HasValue)
                        {
                            alcoholProduct.Importer = session.Get<Organization>(alcoholProduct.ImporterId);
                        }
                    }
                }

                return result.ToList();
            }
        }

        /// <summary>
        /// True when at least one product names the organization as its producer or importer.
        /// </summary>
        public bool ExistsOrganization(int organizationId)
        {
            using (ISession session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria<AlcoholProduct>()
                    .Add(Restrictions.Or(Restrictions.Eq("ProducerId", organizationId),
                    Restrictions.Eq("ImporterId", organizationId)))
                    .List<AlcoholProduct>().Count != 0;
            }
        }
    }
}
