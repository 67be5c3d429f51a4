/*
 * Converts goods-movement records into print-template report models, one ModelGoodsMoveReport per
 * entry in the base class's Containers. Each entry pairs a list of records (Key) with report
 * properties (Value). The properties supply the date range, product category and stores. Each
 * record becomes an item whose movement figures are copied through ToDataContainer. A department
 * is passed to product conversion only when the selected stores resolve to a single department.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Reports.GoodsMove;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class GoodsMoveReportDataProvider : TemplateDataProvider<GoodsMoveRecord, GoodsMoveReportProperties>
    {
        public GoodsMoveReportDataProvider()
            : this(null, null)
        {
        }

        public GoodsMoveReportDataProvider(List<GoodsMoveRecord> items, GoodsMoveReportProperties properties)
            : base(items, properties)
        {
        }

        /// <summary>
        /// Reports come out in the order Containers enumerates them, and items keep the order of
        /// their records; an empty Containers gives an empty list.
        /// </summary>
        public override List<IModelTemplate> ConvertToModels()
        {
            var result = new List<IModelTemplate>();
            foreach (var container in Containers)
            {
                var goodsMove = new ModelGoodsMoveReport();
                var items = container.Key;
                var properties = container.Value;
                goodsMove.Properties.DateFrom = properties.DateFrom;
                goodsMove.Properties.DateTo = properties.DateTo;
                goodsMove.Properties.Category = properties.Category.ToModelProductCategory();
                goodsMove.Properties.Stores = properties.Stores.Select(x => x.ToModelStore()).ToList();
                // The department stays null unless the stores map to exactly one distinct
                // department entity. Stores in two departments give a set count of 2, and no
                // stores give 0; in both cases products are converted without a department.
                DepartmentEntity departmentEntity = null;
                var departments = properties.Stores.Select(store => store.GetDepartmentEntity()).ToHashSet();
                if (departments.Count == 1)
                {
                    departmentEntity = departments.Single();
                }
                foreach (var item in items)
                {
                    // The record carries no size of its own, so each product is shown with its
                    // default size.
                    var size = item.Product.DefaultSize;
                    var model = new ModelGoodsMoveReportItem()
                    {
                        Product = item.Product.ToModelProduct(size, departmentEntity),
                        SalePrice = item.SalePrice,
                        MainUnit = item.Product.MainUnit.ToModelMeasureUnit(),
                        InventoryExcess = ToDataContainer(item.InventoryExcess),
                        InventoryShortage = ToDataContainer(item.InventoryShortage),
                        Invoice = ToDataContainer(item.Invoice),
                        RemainsStart = ToDataContainer(item.RemainsStart),
                        RemainsEnd = ToDataContainer(item.RemainsEnd),
                        Sale = ToDataContainer(item.Sale),
                        Transfer = ToDataContainer(item.Transfer),
                        Writeoff = ToDataContainer(item.Writeoff)
                    };
                    goodsMove.Items.Add(model);
                }
                result.Add(goodsMove);
            }

            return result;
        }

        /// <summary>
        /// A null input stays null rather than becoming zeros, so an absent movement column differs
        /// from a zero one. A present container with null fields gets 0 for them; for example,
        /// Amount=5, Nds=null, Sum=null becomes 5, 0, 0.
        /// </summary>
        private ModelGoodsMoveReportItem.DataContainer ToDataContainer(GoodsMoveRecord.DataContainer value)
        {
            return value == null
                ? null
                : new ModelGoodsMoveReportItem.DataContainer()
                {
                    Amount = value.Amount ?? 0.0m,
                    Nds = value.Nds ?? 0.0m,
                    Sum = value.Sum ?? 0.0m,
                };
        }
    }
}
