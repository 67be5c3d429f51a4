/*
 * Builds price-tag print models from price-tag records, one ModelPriceTag per container of records
 * and properties. The properties provide the date, the legal person and the department. That
 * department is also used when converting each item's product together with the item's own size.
 */
using System.Collections.Generic;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Reports;
using Brarovo.UI.PrintTemplates.Models.Reports.PriceTag;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class PriceTagDataProvider : TemplateDataProvider<IPriceTagRecord, IPriceTagProperties>
    {
        public PriceTagDataProvider()
            : this(null, null)
        {
        }

        public PriceTagDataProvider(List<IPriceTagRecord> items, IPriceTagProperties properties)
            : base(items, properties)
        {
        }

        /// <summary>
        /// Each record becomes exactly one tag item, in record order, and the tags follow the order
        /// of Containers.
        /// </summary>
        public override List<IModelTemplate> ConvertToModels()
        {
            var result = new List<IModelTemplate>();
            foreach (KeyValuePair<List<IPriceTagRecord>, IPriceTagProperties> container in Containers)
            {
                var priceTag = new ModelPriceTag();
                var items = container.Key;
                var properties = container.Value;
                var department = properties.DepartmentEntity;
                priceTag.Properties.Date = properties.Date;
                priceTag.Properties.JurPerson = properties.JurPerson.ToModelJurPerson();
                priceTag.Properties.DepartmentEntity = department.ToModelDepartment();
                foreach (var item in items)
                {
                    // A null price becomes 0 on the tag, so a tag is printed even for a product
                    // without a price.
                    var model = new ModelPriceTagItem()
                    {
                        Product = item.Product.ToModelProduct(item.ProductSize, department),
                        ProductSize = item.ProductSize.ToModelProductSize(),
                        Price = item.Price ?? 0.0m
                    };

                    priceTag.Items.Add(model);
                }
                result.Add(priceTag);
            }

            return result;
        }
    }
}
