/*
 * Turns back-office entities into print model objects. Every converter funnels into ToModel, which
 * copies only Id and the local name, so all other entity fields are dropped; ToModelProduct adds
 * the size and department. The methods are extensions with a null check inside, so they can be
 * called on a null entity and then return null.
 */
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Models.Entity;

namespace Brarovo.UI.PrintTemplates.Core.Converter
{
    public static class ModelConverter
    {
        private static T ToModel<T>(Entity entity) where T : ModelEntity, new()
        {
            // Builds a new object on each call, so converting one entity twice gives two separate
            // models; a null Name gives a null model Name.
            return entity == null ? null : new T { Id = entity.Id, Name = entity.Name?.Local };
        }

        public static ModelProduct ToModelProduct(this Product product, ProductSize size, DepartmentEntity department)
        {
            // A null product returns null before size and department are touched; a null size or
            // department only leaves that property null.
            var model = ToModel<ModelProduct>(product);
            if (model != null)
            {
                model.ProductSize = size.ToModelProductSize();
                model.Department = department.ToModelDepartment();
            }
            return model;
        }

        /// <summary>
        /// Null both for a null wrapper and for a wrapper holding null.
        /// </summary>
        public static decimal? ToModelEvaluableDecimalValue(this EvaluableDecimalValue value) => value?.Value;
        /// <summary>
        /// Gives the enum member's name, e.g. INCOMING_INVOICE; a value with no named member comes
        /// out as its number.
        /// </summary>
        public static string ToModelDocumentType(this DocumentType type) => type.ToString();

        /// <summary>
        /// Each of these passes straight to ToModel, so for example a ProductGroup's Parent and
        /// flags are not carried into ModelProductGroup.
        /// </summary>
        public static ModelProductGroup ToModelProductGroup(this ProductGroup entity) => ToModel<ModelProductGroup>(entity);
        public static ModelStore ToModelStore(this Store entity) => ToModel<ModelStore>(entity);
        public static ModelDepartment ToModelDepartment(this DepartmentEntity entity) => ToModel<ModelDepartment>(entity);
        public static ModelConception ToModelConception(this Conception entity) => ToModel<ModelConception>(entity);
        public static ModelAccount ToModelAccount(this Account entity) => ToModel<ModelAccount>(entity);
        public static ModelMeasureUnit ToModelMeasureUnit(this MeasureUnit entity) => ToModel<ModelMeasureUnit>(entity);
        public static ModelProductCategory ToModelProductCategory(this ProductCategory entity) => ToModel<ModelProductCategory>(entity);
        public static ModelClientPriceCategory ToModelClientPriceCategory(this ClientPriceCategory entity) => ToModel<ModelClientPriceCategory>(entity);
        public static ModelJurPerson ToModelJurPerson(this JurPerson entity) => ToModel<ModelJurPerson>(entity);
        public static ModelUser ToModelUser(this User entity) => ToModel<ModelUser>(entity);
        public static ModelProductSize ToModelProductSize(this ProductSize entity) => ToModel<ModelProductSize>(entity);
        public static ModelContainer ToModelContainer(this Container entity) => ToModel<ModelContainer>(entity);
        public static ModelBarcodeContainer ToModelBarcodeContainer(this BarcodeContainer entity) => ToModel<ModelBarcodeContainer>(entity);
        public static ModelModifier ToModelModifier(this ProductModifier entity) => ToModel<ModelModifier>(entity);
        public static ModelProductType ToModelProductType(this ProductType entity) => ToModel<ModelProductType>(entity);
        public static ModelAccountingCategory ToModelAccountingCategory(this AccountingCategory entity) => ToModel<ModelAccountingCategory>(entity);
        public static ModelCookingPlaceType ToModelCookingPlaceType(this CookingPlaceType entity) => ToModel<ModelCookingPlaceType>(entity);
        public static ModelTaxCategory ToModelTaxCategory(this TaxCategory entity) => ToModel<ModelTaxCategory>(entity);
        public static ModelProductTypeForCooking ToModelProductTypeForCooking(this ProductTypeForCooking entity) => ToModel<ModelProductTypeForCooking>(entity);
        public static ModelCookingType ToModelCookingType(this CookingType entity) => ToModel<ModelCookingType>(entity);
        public static ModelSourceNature ToModelSourceNature(this SourceNature entity) => ToModel<ModelSourceNature>(entity);
        public static ModelTransactionType ToModelTransactionType(this TransactionType entity) => ToModel<ModelTransactionType>(entity);
    }
}
