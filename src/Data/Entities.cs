/*
 * Declares the back-office entities: every entity carries a generated Guid id and a localizable
 * name, and most subclasses add nothing else. Product gathers the references used by reports and
 * print models, plus its containers, barcodes and nutrition values.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Data
{
    public class LocalizableValue
    {
        public LocalizableValue(string local)
        {
            Local = local;
        }

        public string Local { get; }

        /// <summary>
        /// Lets a string be assigned directly where a name is expected, as in Name = "Main".
        /// </summary>
        public static implicit operator LocalizableValue(string local) => new LocalizableValue(local);
    }

    /// <summary>
    /// No Equals or GetHashCode override, so entities compare by reference; grouping items by
    /// product and looking up Product.Barcodes by container both depend on using the same
    /// instances.
    /// </summary>
    public abstract class Entity
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public LocalizableValue Name { get; set; }

        /// <summary>
        /// Gives null when the name is not set.
        /// </summary>
        public override string ToString() => Name?.Local;
    }

    public class Store : Entity
    {
        public DepartmentEntity DepartmentEntity { get; set; }

        public DepartmentEntity GetDepartmentEntity() => DepartmentEntity;
    }

    public class ProductGroup : Entity
    {
        public ProductGroup Parent { get; set; }
        public bool IncludeInReportExt { get; set; }
    }

    public class AllergenGroup : Entity
    {
        public int Code { get; set; }
    }

    public class Container : Entity
    {
        /// <summary>
        /// Amount held by one container; IncomingInventory multiplies it by the container count for
        /// low-numbered documents.
        /// </summary>
        public decimal Count { get; set; }
    }

    public class DepartmentEntity : Entity { }
    public class Conception : Entity { }
    public class Account : Entity { }
    public class MeasureUnit : Entity { }
    public class ProductCategory : Entity { }
    public class ClientPriceCategory : Entity { }
    public class JurPerson : Entity { }
    public class User : Entity { }
    public class ProductSize : Entity { }
    public class BarcodeContainer : Entity { }
    public class ProductModifier : Entity { }
    public class ProductType : Entity { }
    public class AccountingCategory : Entity { }
    public class CookingPlaceType : Entity { }
    public class TaxCategory : Entity { }
    public class ProductTypeForCooking : Entity { }
    public class CookingType : Entity { }
    public class SourceNature : Entity { }
    public class TransactionType : Entity { }

    public enum DocumentType
    {
        INCOMING_INVOICE,
        OUTGOING_INVOICE,
        /// <summary>
        /// Member names are turned into strings by ModelConverter.ToModelDocumentType, so renaming
        /// a member changes printed text.
        /// </summary>
        SALES_DOCUMENT
    }

    public class NutritionValue
    {
        public decimal? FatAmount { get; set; }
        public decimal? FiberAmount { get; set; }
        public decimal? CarbohydrateAmount { get; set; }
        public decimal? EnergyAmount { get; set; }
    }

    public class Product : Entity
    {
        public ProductSize DefaultSize { get; set; }
        public MeasureUnit MainUnit { get; set; }
        public ProductGroup Parent { get; set; }
        public ProductType Type { get; set; }
        public AccountingCategory AccountingCategory { get; set; }
        public CookingPlaceType PlaceType { get; set; }
        public ProductCategory Category { get; set; }
        public TaxCategory TaxCategory { get; set; }
        public ProductTypeForCooking ProductTypeForCooking { get; set; }
        public CookingType CookingType { get; set; }
        public SourceNature SourceNature { get; set; }
        public bool CookWithMainDish { get; set; }
        public bool CanSetOpenPrice { get; set; }
        public decimal UnitWeightMultiplier { get; set; }
        public List<ProductModifier> NotNullableModifiers { get; set; } = new List<ProductModifier>();
        public List<Container> Containers { get; set; } = new List<Container>();
        /// <summary>
        /// Unlike the lists above, this has no initializer and stays null until set;
        /// InventoryFormRecordHelper checks for that.
        /// </summary>
        public Dictionary<Container, BarcodeContainer> Barcodes { get; set; }
        public NutritionValue NutritionValue { get; set; } = new NutritionValue();

        /// <summary>
        /// Ignores size and department and returns the same NutritionValue object for any
        /// arguments.
        /// </summary>
        public NutritionValue GetNutritionValue(ProductSize size, DepartmentEntity department) => NutritionValue;
    }
}
