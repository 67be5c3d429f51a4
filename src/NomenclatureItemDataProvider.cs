/*
 * Turns nomenclature item data into print-template models, one ModelNomenclatureItem per input
 * element and in input order. Unlike the container-based providers, it implements
 * ITemplateDataProvider directly over a plain sequence, which the second constructor builds from a
 * single datum. ConvertToModel copies product flags, the allergen list, the parent group name and
 * scaled nutrition values. It then fills the modifier, container, barcode, supplier and food-value
 * collections.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Models;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Entity;
using Brarovo.UI.PrintTemplates.Models.Reports.Nomenclature;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class NomenclatureItemDataProvider : ITemplateDataProvider
    {
        /// <summary>
        /// Kept as an IEnumerable without materialising it, so ModelCount and ConvertToModels each
        /// enumerate it separately; a lazy query behind it is evaluated again on every call.
        /// </summary>
        private readonly IEnumerable<INomenclatureItemData> nomenclatureItemData;

        public NomenclatureItemDataProvider(IEnumerable<INomenclatureItemData> nomenclatureItemData)
        {
            this.nomenclatureItemData = nomenclatureItemData;
        }

        public NomenclatureItemDataProvider(INomenclatureItemData nomenclatureItemDatum)
            : this(nomenclatureItemDatum.AsSequence())
        {
        }

        public int ModelCount => nomenclatureItemData.Count();

        private IModelTemplate ConvertToModel(INomenclatureItemData nomenclatureItemDatum)
        {
            var nomenclatureItem = new ModelNomenclatureItem();
            var product = nomenclatureItemDatum.Product;
            var productSize = nomenclatureItemDatum.ProductSize;
            var allergenGroups = nomenclatureItemDatum.AllergenGroups;
            var departmentEntity = nomenclatureItemDatum.Department;

            nomenclatureItem.NomenclatureItem.Product = product.ToModelProduct(productSize, departmentEntity);
            nomenclatureItem.NomenclatureItem.CookWithMainDish = product.CookWithMainDish;
            nomenclatureItem.NomenclatureItem.CanSetOpenPrice = product.CanSetOpenPrice;
            // Allergen groups are sorted by Code and joined with commas using their ToString text;
            // a null collection gives an empty string.
            nomenclatureItem.NomenclatureItem.AllergenGroupsFull = allergenGroups == null
                ? string.Empty
                : allergenGroups.OrderBy(group => group.Code).Select(group => group.ToString()).JoinWithComma();
            // Only the direct parent's local name is used, and a product without a parent gets an
            // empty string.
            nomenclatureItem.NomenclatureItem.ProductGroupName = product.Parent == null ? string.Empty : product.Parent.Name.Local;

            // Nutrition is read for this item's size and department. Each null amount counts as 0
            // before being multiplied by 10 and by UnitWeightMultiplier; for example, FatAmount
            // 1.5 with multiplier 2 gives 1.5 × 10 × 2 = 30.
            var nutritionValue = product.GetNutritionValue(productSize, departmentEntity);
            nomenclatureItem.NomenclatureItem.FatAmountFull = (nutritionValue.FatAmount ?? 0m) * 10 * product.UnitWeightMultiplier;
            nomenclatureItem.NomenclatureItem.FiberAmountFull = (nutritionValue.FiberAmount ?? 0m) * 10 * product.UnitWeightMultiplier;
            nomenclatureItem.NomenclatureItem.CarbohydrateAmountFull = (nutritionValue.CarbohydrateAmount ?? 0m) * 10 * product.UnitWeightMultiplier;
            nomenclatureItem.NomenclatureItem.EnergyAmountFull = (nutritionValue.EnergyAmount ?? 0m) * 10 * product.UnitWeightMultiplier;

            nomenclatureItem.NomenclatureItem.ProductSize = productSize.ToModelProductSize();

            foreach (var modifier in product.NotNullableModifiers)
            {
                var modifierModel = modifier.ToModelModifier();
                nomenclatureItem.Modifiers.Add(modifierModel);
            }

            foreach (var container in product.Containers)
            {
                nomenclatureItem.Containers.Add(container.ToModelContainer());
            }

            // Barcodes may be null, in which case nothing is added; only the dictionary's values
            // are converted and its keys are ignored.
            if (product.Barcodes != null)
            {
                foreach (var barcode in product.Barcodes.Values)
                {
                    nomenclatureItem.Barcodes.Add(barcode.ToModelBarcodeContainer());
                }
            }

            // The supplier's product is converted with this item's size and department, not a size
            // of its own.
            foreach (var supplierInfo in nomenclatureItemDatum.SupplierInfos)
            {
                nomenclatureItem.SupplierInfos.Add(new ModelNomenclatureItemSupplierInfo()
                {
                    Product = supplierInfo.Product.ToModelProduct(productSize, departmentEntity),
                    Supplier = supplierInfo.Supplier.ToModelUser(),
                    Price = supplierInfo.Price,
                    Container = supplierInfo.Container.ToModelContainer()
                });
            }

            // Food-value products are converted with a null size but with this item's department.
            foreach (var foodValue in nomenclatureItemDatum.FoodValueRecords)
            {
                nomenclatureItem.FoodValues.Add(new ModelNomenclatureItemFoodValue()
                {
                    Product = foodValue.Product.ToModelProduct(null, departmentEntity),
                    Amount = foodValue.Amount,
                    Fat = foodValue.Fat,
                    Fiber = foodValue.Fiber,
                    Calories = foodValue.Calories,
                    Carbonhidrates = foodValue.Carbonhidrates,
                    FatOut = foodValue.FatOut,
                    FiberOut = foodValue.FiberOut,
                    CarbonhidratesOut = foodValue.CarbonhidratesOut,
                    CaloriesOut = foodValue.CaloriesOut
                });
            }

            return nomenclatureItem;
        }

        /// <summary>
        /// ToList builds every model eagerly on each call, so two calls produce two separate sets
        /// of model objects.
        /// </summary>
        public List<IModelTemplate> ConvertToModels()
        {
            return nomenclatureItemData.Select(ConvertToModel).ToList();
        }
    }
}
