/*
 * Print model for an inventory document. Properties add the store, the shortage and surplus
 * accounts and their totals. Each item holds product, container and cost data, with actual,
 * expected, excess and shortage quantities as count and sum pairs.
 */
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Entity;

namespace Brarovo.UI.PrintTemplates.Models.Documents.Inventory
{
    public class ModelInventoryProperties : ModelDocumentProperties
    {
        public ModelStore DefaultStore { get; set; }
        public ModelAccount ShortageAccount { get; set; }
        public decimal ShortageSum { get; set; }
        public ModelAccount SurplusAccount { get; set; }
        public decimal SurplusSum { get; set; }
    }

    public class ModelInventoryItem
    {
        /// <summary>
        /// Immutable pair; the parameterless constructor leaves both values at zero.
        /// </summary>
        public class CountSumValue
        {
            public CountSumValue()
            {
            }

            public CountSumValue(decimal count, decimal sum)
            {
                Count = count;
                Sum = sum;
            }

            public decimal Count { get; }
            public decimal Sum { get; }
        }

        public ModelProduct Product { get; set; }
        public ModelBarcodeContainer Barcode { get; set; }
        public ModelContainer Container { get; set; }
        public decimal ContainerCount { get; set; }
        public ModelMeasureUnit MainUnit { get; set; }
        /// <summary>
        /// Nullable, like the cost an EvaluableDecimalValue may hold.
        /// </summary>
        public decimal? CostPrice { get; set; }
        public CountSumValue ActualRemain { get; set; }
        public CountSumValue ExpectedRemain { get; set; }
        public CountSumValue Excess { get; set; }
        public CountSumValue Shortage { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Reads ActualRemain, so that must be set before this is read, including when the item is
        /// serialized.
        /// </summary>
        public decimal SumTotal => ActualRemain.Sum;
    }

    public class ModelInventory : ModelTemplate<ModelInventoryProperties, ModelInventoryItem> { }
}
