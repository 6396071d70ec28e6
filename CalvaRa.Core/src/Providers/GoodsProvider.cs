/*
 * Loads and stores goods records through an NHibernate session opened per call, on top of the
 * generic BaseProvider operations. Saving new goods first checks that the code, barcode and vendor
 * code are not taken, and every save rejects certain names. Deletion only sets a flag, which the
 * code and barcode lookups and GetGoods filter on. GetGoods also attaches each item's total
 * remains over all stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using NHibernate.Criterion;

namespace CalvaRa.Core.Providers
{
    public class GoodsProvider : BaseProvider<Goods>
    {
        /// <summary>
        /// Soft delete: the row stays and IsDeleted is set; an unknown id does nothing. Flush
        /// writes the change before the session is disposed.
        /// </summary>
        public void MarkAsDeleted(int goodsId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var goods = session.Get<Goods>(goodsId);
                if (goods != null)
                {
                    goods.IsDeleted = true;
                    session.Update(goods);
                    session.Flush();
                }
            }
        }

        public override Goods SaveOrUpdate(Goods entity)
        {
            Goods tempProduct = null;
            // Uniqueness checks run only for new goods, whose id is 0; updates to existing goods
            // skip them.
            if (entity.GoodsId == 0)
            {
                if (!string.IsNullOrEmpty(entity.Code))
                {
                    // GetGoodsByValue does not filter on IsDeleted, so a soft-deleted item with
                    // the same code still blocks the new one.
                    tempProduct = GetGoodsByValue(
                        FindField.Code,
                        entity.Code);

                    if (tempProduct != null)
                    {
                        throw new CalvaRaException("Товар с таким кодом уже существует!");
                    }
                }

                if (!string.IsNullOrEmpty(entity.Barcode))
                {
                    tempProduct = GetGoodsByValue(
                        FindField.Barcode,
                        entity.Barcode);

                    if (tempProduct != null)
                    {
                        throw new CalvaRaException("Товар с таким штрих-кодом уже существует!");
                    }
                }

               if (!string.IsNullOrEmpty(entity.Vendorcode))
                {
                    tempProduct = GetGoodsByValue(
                        FindField.VendorCode,
                        entity.Vendorcode);

                    if (tempProduct != null)
                    {
                        throw new CalvaRaException("Товар с таким артикулом уже существует!");
                    }
                }
            }

            // Rejects a name containing a double quote directly followed by a comma; this check
            // runs for updates as well as new goods.
            if (entity.GoodsName.Contains("\","))
            {
                throw new CalvaRaException("Название товара содержит недопустимую последовательность символов!");
            }

            return base.SaveOrUpdate(entity);
        }

        public Goods GetGoodsByCode(string code)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // UniqueResult gives null when no live goods has this code and throws when several
                // match.
                return session.CreateCriteria<Goods>()
                      .Add(Restrictions.Eq("Code", code))
                      .Add(Restrictions.Eq("IsDeleted", false))
                      .UniqueResult<Goods>();
            }
        }

        public Goods GetGoodsByBarcode(string barcode)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria<Goods>()
                      .Add(Restrictions.Eq("Barcode", barcode))
                      .Add(Restrictions.Eq("IsDeleted", false))
                      .UniqueResult<Goods>();
            }
        }

        /// <summary>
        /// All remains are loaded once and summed per goods in memory; goods with no remains get 0.
        /// Example: rows of 3 and 2.5 for one item give Count 5.5.
        /// </summary>
        public List<Goods> GetGoods()
        {
            var result = GetAll().Where(x => x.IsDeleted == false).ToList();

            var remainsList = new RemainsProvider().GetAll();
            foreach (var goods in result)
            {
                goods.Count = remainsList.Where(x => x.GoodsId == goods.GoodsId).Sum(x => x.Count);
            }

            return result;
        }

        /// <summary>
        /// Deleted goods are not filtered out here, so IsEmptyGroup reports false for a group that
        /// holds only deleted goods.
        /// </summary>
        public List<Goods> GetGoodsByGroup(int groupId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria<Goods>()
                    .Add(Restrictions.Eq("GroupId", groupId)).List<Goods>().ToList();
            }
        }

        public bool IsEmptyGroup(int groupId)
        {
            return GetGoodsByGroup(groupId).Count == 0;
        }

        /// <summary>
        /// Counts everything GetAll returns, without the IsDeleted filter that GetGoods applies.
        /// </summary>
        public bool IsEmptyHandbook()
        {
            return GetAll().Count == 0;
        }

        private Goods GetGoodsByValue(FindField field, object value)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                var criteria = session.CreateCriteria<Goods>();
                switch (field)
                {
                    case FindField.Barcode:
                        criteria.Add(Restrictions.Eq("Barcode", value));
                        break;
                    case FindField.Code:
                        criteria.Add(Restrictions.Eq("Code", value));
                        break;
                    case FindField.VendorCode:
                        criteria.Add(Restrictions.Eq("Vendorcode", value));
                        break;
                    case FindField.Id:
                        criteria.Add(Restrictions.Eq("GoodsId", value));
                        break;
                    // FindField values not handled above throw instead of running a query with no
                    // restriction.
                    default:
                        throw new Exception("GetGoodsByValue(FindField field, object value)");
                }
                return criteria.UniqueResult<Goods>();
            }
        }
    }
}
