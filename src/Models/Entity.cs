/*
 * Flat print-side copies of entities: each keeps only an id and a plain string name, and
 * ModelProduct also holds its size and department. ModelConverter creates these, one new object
 * per conversion.
 */
using System;

namespace Brarovo.UI.PrintTemplates.Models.Entity
{
    public class ModelEntity
    {
        /// <summary>
        /// Copied from the entity's Id; Name is the entity's local name and may be null.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Only ModelConverter.ToModelProduct sets ProductSize and Department; either stays null when
    /// its source is null.
    /// </summary>
    public class ModelProduct : ModelEntity
    {
        public ModelProductSize ProductSize { get; set; }
        public ModelDepartment Department { get; set; }
    }

    public class ModelProductGroup : ModelEntity { }
    public class ModelStore : ModelEntity { }
    public class ModelDepartment : ModelEntity { }
    public class ModelConception : ModelEntity { }
    public class ModelAccount : ModelEntity { }
    public class ModelMeasureUnit : ModelEntity { }
    public class ModelProductCategory : ModelEntity { }
    public class ModelClientPriceCategory : ModelEntity { }
    public class ModelJurPerson : ModelEntity { }
    public class ModelUser : ModelEntity { }
    public class ModelProductSize : ModelEntity { }
    public class ModelContainer : ModelEntity { }
    public class ModelBarcodeContainer : ModelEntity { }
    public class ModelModifier : ModelEntity { }
    public class ModelProductType : ModelEntity { }
    public class ModelAccountingCategory : ModelEntity { }
    public class ModelCookingPlaceType : ModelEntity { }
    public class ModelTaxCategory : ModelEntity { }
    public class ModelProductTypeForCooking : ModelEntity { }
    public class ModelCookingType : ModelEntity { }
    public class ModelSourceNature : ModelEntity { }
    public class ModelTransactionType : ModelEntity { }
}
