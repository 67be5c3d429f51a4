/*
 * Print models for five reports: goods movement, menu, nomenclature, price tags and trade. Each
 * report except nomenclature is a ModelTemplate pairing a properties class with an item list. The
 * nomenclature model implements IModelTemplate itself and holds one data object plus several
 * lists. Several types here are non-nullable where the matching Brarovo.Common.Models records
 * allow null.
 */
using System;
using System.Collections.Generic;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Entity;

namespace Brarovo.UI.PrintTemplates.Models.Reports.GoodsMove
{
    public class ModelGoodsMoveReportProperties
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public ModelProductCategory Category { get; set; }
        public List<ModelStore> Stores { get; set; }
    }

    public class ModelGoodsMoveReportItem
    {
        /// <summary>
        /// Non-nullable, unlike GoodsMoveRecord.DataContainer, so an amount, NDS or sum left unset
        /// reads as zero.
        /// </summary>
        public class DataContainer
        {
            public decimal Amount { get; set; }
            public decimal Nds { get; set; }
            public decimal Sum { get; set; }
        }

        public ModelProduct Product { get; set; }
        public decimal SalePrice { get; set; }
        /// <summary>
        /// Has no GoodsMoveRecord counterpart; the main unit belongs to the product.
        /// </summary>
        public ModelMeasureUnit MainUnit { get; set; }
        public DataContainer InventoryExcess { get; set; }
        public DataContainer InventoryShortage { get; set; }
        public DataContainer Invoice { get; set; }
        public DataContainer RemainsStart { get; set; }
        public DataContainer RemainsEnd { get; set; }
        public DataContainer Sale { get; set; }
        public DataContainer Transfer { get; set; }
        public DataContainer Writeoff { get; set; }
    }

    public class ModelGoodsMoveReport : ModelTemplate<ModelGoodsMoveReportProperties, ModelGoodsMoveReportItem> { }
}

namespace Brarovo.UI.PrintTemplates.Models.Reports.MenuReport
{
    public class ModelMenuReportProperties
    {
        public DateTime Date { get; set; }
        /// <summary>
        /// PriceCategory and Department match IMenuReportProperties.UserSelectedPriceCategory and
        /// SelectedDepartment under shorter names.
        /// </summary>
        public ModelClientPriceCategory PriceCategory { get; set; }
        public ModelDepartment Department { get; set; }
        public List<string> Schedules { get; set; }
    }

    public class ModelMenuReportItem
    {
        public ModelProduct Product { get; set; }
        public string ScheduleName { get; set; }
        public string SchedulePeriods { get; set; }
        public decimal Price { get; set; }
        public decimal NextPrice { get; set; }
        /// <summary>
        /// A plain DateTime, while IMenuReportRecord.NextPriceDate is nullable; when unset it holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime NextPriceDate { get; set; }
        public string DocumentNumber { get; set; }
        public string ProductOut { get; set; }
        /// <summary>
        /// From here on the fields match Product's references, such as Parent as Group and Type as
        /// Type.
        /// </summary>
        public ModelProductGroup Group { get; set; }
        public ModelProductType Type { get; set; }
        public ModelAccountingCategory AccountingCategory { get; set; }
        public ModelCookingPlaceType PlaceType { get; set; }
        public ModelMeasureUnit MainUnit { get; set; }
        public ModelProductCategory Category { get; set; }
        public ModelTaxCategory TaxCategory { get; set; }
        public ModelProductTypeForCooking ProductTypeForCooking { get; set; }
        public ModelCookingType CookingType { get; set; }
        public ModelSourceNature SourceNature { get; set; }
    }

    public class ModelMenuReport : ModelTemplate<ModelMenuReportProperties, ModelMenuReportItem> { }
}

namespace Brarovo.UI.PrintTemplates.Models.Reports.Nomenclature
{
    public class ModelNomenclatureItemData
    {
        public ModelProduct Product { get; set; }
        public ModelProductSize ProductSize { get; set; }
        /// <summary>
        /// These flags match Product's; the amounts below are plain decimals, while
        /// NutritionValue's amounts are nullable.
        /// </summary>
        public bool CookWithMainDish { get; set; }
        public bool CanSetOpenPrice { get; set; }
        /// <summary>
        /// A single string, where INomenclatureItemData exposes a sequence of AllergenGroup
        /// entities.
        /// </summary>
        public string AllergenGroupsFull { get; set; }
        public string ProductGroupName { get; set; }
        public decimal FatAmountFull { get; set; }
        public decimal FiberAmountFull { get; set; }
        public decimal CarbohydrateAmountFull { get; set; }
        public decimal EnergyAmountFull { get; set; }
    }

    public class ModelNomenclatureItemSupplierInfo
    {
        public ModelProduct Product { get; set; }
        public ModelUser Supplier { get; set; }
        public decimal Price { get; set; }
        public ModelContainer Container { get; set; }
    }

    public class ModelNomenclatureItemFoodValue
    {
        public ModelProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Fat { get; set; }
        public decimal Fiber { get; set; }
        public decimal Calories { get; set; }
        public decimal Carbonhidrates { get; set; }
        public decimal FatOut { get; set; }
        public decimal FiberOut { get; set; }
        public decimal CarbonhidratesOut { get; set; }
        public decimal CaloriesOut { get; set; }
    }

    /// <summary>
    /// Implements IModelTemplate directly rather than extending ModelTemplate. Its data object and
    /// lists are get-only and created with the instance, so they are never null.
    /// </summary>
    public class ModelNomenclatureItem : IModelTemplate
    {
        public ModelNomenclatureItemData NomenclatureItem { get; } = new ModelNomenclatureItemData();
        public List<ModelModifier> Modifiers { get; } = new List<ModelModifier>();
        public List<ModelContainer> Containers { get; } = new List<ModelContainer>();
        public List<ModelBarcodeContainer> Barcodes { get; } = new List<ModelBarcodeContainer>();
        public List<ModelNomenclatureItemSupplierInfo> SupplierInfos { get; } = new List<ModelNomenclatureItemSupplierInfo>();
        public List<ModelNomenclatureItemFoodValue> FoodValues { get; } = new List<ModelNomenclatureItemFoodValue>();
    }
}

namespace Brarovo.UI.PrintTemplates.Models.Reports.PriceTag
{
    public class ModelPriceTagProperties
    {
        public DateTime Date { get; set; }
        public ModelJurPerson JurPerson { get; set; }
        /// <summary>
        /// Holds a ModelDepartment despite the property name, matching
        /// IPriceTagProperties.DepartmentEntity.
        /// </summary>
        public ModelDepartment DepartmentEntity { get; set; }
    }

    public class ModelPriceTagItem
    {
        public ModelProduct Product { get; set; }
        public ModelProductSize ProductSize { get; set; }
        /// <summary>
        /// A plain decimal, while IPriceTagRecord.Price may be null.
        /// </summary>
        public decimal Price { get; set; }
    }

    public class ModelPriceTag : ModelTemplate<ModelPriceTagProperties, ModelPriceTagItem> { }
}

namespace Brarovo.UI.PrintTemplates.Models.Reports.Trade
{
    /// <summary>
    /// Same six values as TradeReportProperties.
    /// </summary>
    public class ModelTradeReportProperties
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal IncomeSum { get; set; }
        public decimal OutcomeSum { get; set; }
        public decimal StartSum { get; set; }
        public decimal EndSum { get; set; }
    }

    /// <summary>
    /// One type for both trade row kinds: the document fields of Torg29Record and the product
    /// fields of Torg29GoodsRecord. Their names differ in places, e.g. ProductSum for GoodsSumm and
    /// Product for Nomenclature.
    /// </summary>
    public class ModelTradeReportItem
    {
        public class DocumentInfo
        {
            public string Comment { get; set; }
            public DateTime Date { get; set; }
            public string Num { get; set; }
            public string IncomeNum { get; set; }
            /// <summary>
            /// A string; ModelConverter.ToModelDocumentType turns a DocumentType into its member
            /// name as a string of this kind.
            /// </summary>
            public string Type { get; set; }
        }

        public bool IsIncome { get; set; }
        public DocumentInfo Document { get; set; }
        /// <summary>
        /// Has no counterpart among the Torg29 record fields.
        /// </summary>
        public bool HasProceeds { get; set; }
        public ModelAccount RevenueAccount { get; set; }
        public ModelAccount ExpenseAccount { get; set; }
        public ModelTransactionType TransactionType { get; set; }
        public ModelStore IncomeStore { get; set; }
        public ModelStore OutgoneStore { get; set; }
        public string Name { get; set; }
        public string ReportName { get; set; }
        public decimal ProductSum { get; set; }
        public decimal ContainerSum { get; set; }
        public decimal DocumentSum { get; set; }
        public ModelProduct Product { get; set; }
        public decimal AmountInMeasureUnit { get; set; }
        public decimal CostPricePerUnit { get; set; }
        public decimal CostPrice { get; set; }
        public decimal CostPriceWithoutNds { get; set; }
        public decimal NdsSum { get; set; }
        public decimal NdsPercent { get; set; }
    }

    public class ModelTradeReport : ModelTemplate<ModelTradeReportProperties, ModelTradeReportItem> { }
}
