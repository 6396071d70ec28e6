/*
 * Builds three report lists: goods remains, check totals per cash register, and aggregated sales.
 * Each report reads entities through a fresh NHibernate session using criteria queries. It then
 * groups, enriches and filters them in memory into view-model objects. A null or empty filter
 * field means no restriction on that field.
 */
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalvaRa.Core.Logic
{
    public static class ReportFacade
    {
        #region remains
        /// <summary>
        /// Works in three passes. The first collects non-deleted goods, optionally limited to one
        /// group, together with their group names. The second fills in each row's remains count
        /// through RemainsProvider after the session has closed. The third keeps only the rows that
        /// meet the count condition.
        /// </summary>
        public static List<Model.ViewModel.GoodsRemains> FindGoodsRemainsByFilter(RemainsFilter filter)
        {
            List<Model.ViewModel.GoodsRemains> result = new List<Model.ViewModel.GoodsRemains>();

            //товары на складах
            IList<Model.Goods> goodsList;
            using (var session = NHibernateConfig.GetNewSession())
            {
                goodsList = session.CreateCriteria<Model.Goods>().List<Model.Goods>();
                if (goodsList.Count != 0)
                {
                    Model.Group group;
                    Model.ViewModel.GoodsRemains goodsRemains;
                    foreach (Model.Goods goods in goodsList)
                    {
                        if (!goods.IsDeleted)
                        {
                            if (filter.GroupId != null)
                            {
                                if (filter.GroupId.Value != goods.GroupId)
                                {
                                    continue;
                                }
                            }
                            group = session.Get<Model.Group>(goods.GroupId);
                            goodsRemains = new Model.ViewModel.GoodsRemains() { GoodsId = goods.GoodsId, GoodsName = goods.GoodsName, GroupId = group.GroupId, GroupName = group.GroupName, Price = goods.Price };
                            result.Add(goodsRemains);
                        }
                    }
                }
            }
            //остатки
            RemainsProvider provider = new RemainsProvider();
            foreach (Model.ViewModel.GoodsRemains goodsRemains in result)
            {                
                // With a StoreId, the count covers that store only. Otherwise the single-argument
                // GetRemains overload is used.
                goodsRemains.Count = filter.StoreId != null ? provider.GetRemains(goodsRemains.GoodsId, filter.StoreId.Value) : provider.GetRemains(goodsRemains.GoodsId);               
            }
            // фильтрация
            List<Model.ViewModel.GoodsRemains> resultData = new List<Model.ViewModel.GoodsRemains>();
            foreach (Model.ViewModel.GoodsRemains goodsRemains in result)
            {
                // An empty Count filter keeps every row, and Sign is then ignored.
                if (string.IsNullOrEmpty(filter.Count))
                {
                    resultData.Add(goodsRemains);
                    continue;
                }
                
                // The threshold is parsed again for each row. For example, with Sign lt and Count
                // "5", a row with 3 is kept and a row with 5 is dropped. Each Sign value matches
                // at most one branch, so a row is added at most once. The eq comparison is exact
                // double equality.
                double count =(double) DecimalParser.Parse(filter.Count);
                if (filter.Sign == Helper.Enums.MathSignEnum.eq && goodsRemains.Count == count)
                {
                    resultData.Add(goodsRemains);
                }
                if (filter.Sign == Helper.Enums.MathSignEnum.lt && goodsRemains.Count < count)
                {
                    resultData.Add(goodsRemains);
                }
                if (filter.Sign == Helper.Enums.MathSignEnum.gt && goodsRemains.Count > count)
                {
                    resultData.Add(goodsRemains);
                }
                if (filter.Sign == Helper.Enums.MathSignEnum.le && goodsRemains.Count <= count)
                {
                    resultData.Add(goodsRemains);
                }
                if (filter.Sign == Helper.Enums.MathSignEnum.ge && goodsRemains.Count >= count)
                {
                    resultData.Add(goodsRemains);
                }
            }

            return resultData;
        }
        #endregion

        #region cashregister statistic
        /// <summary>
        /// Restrictions.Between includes both FromDate and ToDate. Matching checks are grouped by
        /// FactoryNumber using a linear search of the result list, so each register appears once
        /// with its check count and summed Sum.
        /// </summary>
        public static List<Model.ViewModel.CashregisterStatistic> FindCashregisterStatisticByFilter(CashregisterStatisticFilter filter)
        {
            List<Model.ViewModel.CashregisterStatistic> result = new List<Model.ViewModel.CashregisterStatistic>();
            using (var session = NHibernateConfig.GetNewSession())
            {
                ICriteria query = session.CreateCriteria<Model.Check>()
                    .Add(Restrictions.Between("CheckDate", filter.FromDate, filter.ToDate));
                if (filter.PayType != null)
                {
                    // PayType and CalculationType arrive as ints and are cast to their enums, so
                    // the criteria compare against the enum-typed properties.
                    query = query.Add(Restrictions.Eq("PayType", (PayTypeEnum)filter.PayType.Value));
                }
                if (filter.CalculationType != null)
                {
                    query = query.Add(Restrictions.Eq("CalculationType", (CalculationTypeEnum)filter.CalculationType.Value));
                }
                if (!string.IsNullOrEmpty(filter.FactoryNumber))
                {
                    query = query.Add(Restrictions.Eq("FactoryNumber", filter.FactoryNumber));
                }


                IList<Model.Check> checks = query.List<Model.Check>();
                Model.ViewModel.CashregisterStatistic cashregisterStatistic;
                foreach (Model.Check check in checks)
                {
                    cashregisterStatistic = result.FirstOrDefault(x => x.FactoryNumber == check.FactoryNumber);
                    if (cashregisterStatistic == null)
                    {
                        cashregisterStatistic = new Model.ViewModel.CashregisterStatistic() { FactoryNumber = check.FactoryNumber };
                        result.Add(cashregisterStatistic);
                    }
                    ++cashregisterStatistic.CheckCount;
                    cashregisterStatistic.Sum += check.Sum;
                }

                // добавить тип 
                foreach (Model.ViewModel.CashregisterStatistic cr in result)
                {
                    // Still inside the open session, each register's type name is taken from the
                    // CashRegister row with the same factory number. UniqueResult expects at most
                    // one such row, which the cashregister_unique constraint keeps at table level.
                    cr.CashregisterType = session.CreateCriteria<Model.CashRegister>().Add(Restrictions.Eq("FactoryNumber", cr.FactoryNumber)).UniqueResult<Model.CashRegister>().Name;
                }
            }

            return result;
        }
        #endregion

        #region sale
        /// <summary>
        /// Sales rows are keyed by goods, price and tax together, so the same goods sold at two
        /// prices produce two rows. Positions are loaded per check by CheckId, and each new key
        /// gets its goods and group names from the session.
        /// </summary>
        public static List<Model.ViewModel.Sale> FindSaleByFilter(SaleFilter filter)
        {
            List<Model.ViewModel.Sale> result = new List<Model.ViewModel.Sale>();
            using (var session = NHibernateConfig.GetNewSession())
            {
                ICriteria query = session.CreateCriteria<Model.Check>()
                    .Add(Restrictions.Between("CheckDate", filter.FromDate, filter.ToDate));
                if (!string.IsNullOrEmpty(filter.FactoryNumber))
                {
                    query = query.Add(Restrictions.Eq("FactoryNumber", filter.FactoryNumber));
                }

                IList<Model.Check> checks = query.List<Model.Check>();
                Model.ViewModel.Sale saleData;
                Model.Goods goods;
                Model.Group group;
                foreach (Model.Check check in checks)
                {
                    // Positions are fetched with their own query on CheckId and stored on the
                    // check before they are iterated.
                    check.Positions = session.CreateCriteria<Model.CheckPosition>().Add(Restrictions.Eq("CheckId", check.Id)).List<Model.CheckPosition>().ToList();
                    foreach (Model.CheckPosition position in check.Positions)
                    {
                        // For example, two positions of goods 7 at price 10 with the same tax,
                        // with counts 2 and 3, merge into one row with Count 5. Its Sum is the
                        // total of both Cost values.
                        saleData = result.FirstOrDefault(x => x.GoodsId == position.GoodsId && x.Price == position.Price && x.Tax == position.Tax);
                        if (saleData == null)
                        {
                            saleData = new Model.ViewModel.Sale() { GoodsId = position.GoodsId, Count = position.Count, Sum = position.Cost};
                            goods = session.Get<Model.Goods>(saleData.GoodsId);
                            // The tax and group filters are tested only when a new row is about to
                            // be created. A position they reject is skipped without adding a row.
                            if (filter.Tax != null)
                            {
                                if (filter.Tax.Value != (int)position.Tax)
                                {
                                    continue;
                                }
                            }
                            group=session.Get<Model.Group>(goods.GroupId);
                            if (filter.GroupId != null)
                            {
                                if (filter.GroupId != goods.GroupId)
                                {
                                    continue;
                                }
                            }
                            saleData.GoodsName = goods.GoodsName;
                            saleData.GroupName = group.GroupName;
                            saleData.Tax = position.Tax;
                            saleData.Price = position.Price;
                            result.Add(saleData);
                        }
                        else
                        {
                            saleData.Count += position.Count;
                            saleData.Sum += position.Cost;
                        }
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
