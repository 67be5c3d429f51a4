/*
 * Converts menu report records into print-template menu models, one ModelMenuReport per
 * records-and-properties pair in Containers. The properties supply the date, price category,
 * department and schedule names. The selected department is also passed into every product
 * conversion. Each item combines its price and schedule data with product attributes, an outcome
 * text looked up in productsOutcomes, and the nearest report-flagged product group found by
 * GetGroup.
 */
using System.Collections.Generic;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Entity;
using Brarovo.UI.PrintTemplates.Models.Reports.MenuReport;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class MenuReportDataProvider : TemplateDataProvider<IMenuReportRecord, IMenuReportProperties>
    {
        /// <summary>
        /// Maps a product to the text shown as ProductOut; a product missing from the map gets an
        /// empty string. The parameterless constructor supplies an empty dictionary, so the lookup
        /// has a map to search when none is given.
        /// </summary>
        private readonly IDictionary<Product, string> productsOutcomes;

        public MenuReportDataProvider()
            : this(null, null, new Dictionary<Product, string>())
        {
        }

        /// <summary>
        /// The dictionary reference is stored as given, so later changes to it by the caller show
        /// up in the next conversion.
        /// </summary>
        public MenuReportDataProvider(List<IMenuReportRecord> items, IMenuReportProperties properties, IDictionary<Product, string> productsOutcomes)
            : base(items, properties)
        {
            this.productsOutcomes = productsOutcomes;
        }

        public override List<IModelTemplate> ConvertToModels()
        {
            var result = new List<IModelTemplate>();
            foreach (KeyValuePair<List<IMenuReportRecord>, IMenuReportProperties> container in Containers)
            {
                var menu = new ModelMenuReport();
                var items = container.Key;
                var properties = container.Value;
                var selectedDepartment = properties.SelectedDepartment;
                menu.Properties.Date = properties.Date;
                menu.Properties.PriceCategory = properties.UserSelectedPriceCategory.ToModelClientPriceCategory();
                menu.Properties.Department = selectedDepartment.ToModelDepartment();
                menu.Properties.Schedules = properties.ScheduleNames;
                foreach (var item in items)
                {
                    var product = item.ProductSizeKey.Product;
                    // When NextPriceDate is null, NextPrice is forced to 0 whatever item.NextPrice
                    // holds. NextPriceDate then becomes DateTime.MaxValue, so an item with no
                    // scheduled change carries a date later than any real one.
                    var model = new ModelMenuReportItem()
                    {
                        Product = product.ToModelProduct(item.ProductSizeKey.ProductSize, selectedDepartment),
                        ScheduleName = item.ScheduleName,
                        SchedulePeriods = item.SchedulePeriods,
                        Price = item.Price,
                        NextPrice = item.NextPriceDate == null
                            ? 0.0m
                            : item.NextPrice,
                        NextPriceDate = item.NextPriceDate ?? System.DateTime.MaxValue,
                        DocumentNumber = item.DocumentNumber,
                        ProductOut = productsOutcomes.GetOrDefault(product, string.Empty),
                        Group = GetGroup(product),
                        Type = product.Type.ToModelProductType(),
                        AccountingCategory = product.AccountingCategory.ToModelAccountingCategory(),
                        PlaceType = product.PlaceType.ToModelCookingPlaceType(),
                        MainUnit = product.MainUnit.ToModelMeasureUnit(),
                        Category = product.Category.ToModelProductCategory(),
                        TaxCategory = product.TaxCategory.ToModelTaxCategory(),
                        ProductTypeForCooking = product.ProductTypeForCooking.ToModelProductTypeForCooking(),
                        CookingType = product.CookingType.ToModelCookingType(),
                        SourceNature = product.SourceNature.ToModelSourceNature()
                    };
                    menu.Items.Add(model);
                }
                result.Add(menu);
            }

            return result;
        }

        /// <summary>
        /// Walks up from the product's direct parent, not the product itself, until it reaches a
        /// group with IncludeInReportExt set. For example, a product under C, under B, under A,
        /// where only A is flagged, returns A. If the product has no parent or no ancestor is
        /// flagged, the result is null.
        /// </summary>
        private ModelProductGroup GetGroup(Product product)
        {
            var group = product.Parent;
            while (group != null && !group.IncludeInReportExt)
            {
                group = group.Parent;
            }
            return group == null ? null : group.ToModelProductGroup();
        }
    }
}
