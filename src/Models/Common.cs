/*
 * Shapes shared by the print models: a marker interface, a base template holding one properties
 * object and a list of items, and the document and item properties used by production documents.
 * Disassembly and transformation models reuse the same properties and item shapes and differ only
 * by type.
 */
using System;
using System.Collections.Generic;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Entity;

namespace Brarovo.UI.PrintTemplates.Models.Common
{
    /// <summary>
    /// Has no members; it only lets templates of different shapes, including ModelNomenclatureItem,
    /// be handled as one type.
    /// </summary>
    public interface IModelTemplate
    {
    }

    public abstract class ModelTemplate<TProperties, TItem> : IModelTemplate where TProperties : new()
    {
        /// <summary>
        /// Created through the new() constraint and get-only, so callers fill the existing object
        /// and list rather than replacing them.
        /// </summary>
        public TProperties Properties { get; } = new TProperties();
        public List<TItem> Items { get; } = new List<TItem>();
    }

    public class BaseModelDocumentItem
    {
        public ModelProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal SumTotal { get; set; }
    }

    public class ModelDocumentProperties
    {
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public ModelConception Conception { get; set; }
        public string Comment { get; set; }
        public decimal SumTotal { get; set; }
    }

    public class ModelProductionDocumentProperties : ModelDocumentProperties
    {
        public ModelStore StoreFrom { get; set; }
        public ModelStore StoreTo { get; set; }
        /// <summary>
        /// A single line beside Items, fitting ProductionDocument's own Product and Amount.
        /// </summary>
        public BaseModelDocumentItem ProductInfo { get; set; }
    }
}

namespace Brarovo.UI.PrintTemplates.Models.Documents.Disassemble
{
    public class ModelDisassembleItem : BaseModelDocumentItem { }
    public class ModelDisassemble : ModelTemplate<ModelProductionDocumentProperties, ModelDisassembleItem> { }
}

namespace Brarovo.UI.PrintTemplates.Models.Documents.Transformation
{
    public class ModelTransformationItem : BaseModelDocumentItem { }
    public class ModelTransformation : ModelTemplate<ModelProductionDocumentProperties, ModelTransformationItem> { }
}
