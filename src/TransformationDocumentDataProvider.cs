/*
 * Turns transformation documents from the server into print models made of source lines plus one
 * resulting product. OnGetDataFromServer keeps only Data.TransformationDocument records and
 * converts their lines with the supplied costs. It stores those lines in the base class's
 * Containers collection together with header properties and a synthetic record for the result.
 * ConvertToModels reads those entries back and builds one ModelTransformation for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Models;
using Brarovo.Common.Models.Helpers;
using Brarovo.Framework.Common.Currency;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Documents.Transformation;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class TransformationDocumentDataProvider : DocumentTemplateDataProvider<IncomingDocumentRecord, TransformationDocumentProperties>
    {
        // ReSharper disable once UnusedMember.Global
        public TransformationDocumentDataProvider() : this(null, null)
        {
        }

        public TransformationDocumentDataProvider(List<IncomingDocumentRecord> items, TransformationDocumentProperties properties)
            : base(items, properties)
        {
        }

        protected override void OnGetDataFromServer(List<Data.AbstractDocument> serverRecords, Dictionary<Guid, decimal> costs)
        {
            foreach (var item in serverRecords)
            {
                // Other document types in the list are ignored.
                if (item is Data.TransformationDocument document)
                {
                    var properties = new TransformationDocumentProperties
                    {
                        Number = document.DocumentNumber, // Номер документа
                        Date = document.DateIncoming, // Дата документа
                        StoreFrom = document.StoreFrom, // Склад "откуда" проведения
                        StoreTo = document.StoreTo, // Склад "куда" проведения
                        Conception = document.Conception, // Концепция для документа
                        Comment = document.Comment // Комментарий для проведения документа
                    };
                    
                    // Line costs come from the costs dictionary passed in, keyed by Guid; ToList
                    // fixes the converted lines so they can be summed and then stored.
                    var items = ConvertServerItemsToUiItems(document.DocItems, costs).ToList();

                    // The transformation's result is not among DocItems, so a record is built for
                    // it: a new Guid, index 0, default size and amount factor, the document's
                    // amount and unit, and the container id or its type's default when absent.
                    var productRecord = new IncomingDocumentRecord(new Data.IncomingDocumentItem(
                        Guid.NewGuid(),
                        0,
                        document.Product,
                        Data.ProductSizeServerConstants.INSTANCE.DefaultProductSize,
                        Data.ProductSizeServerConstants.INSTANCE.DefaultAmountFactor,
                        document.Amount,
                        document.AmountUnit,
                        document.ContainerId.GetValueOrDefault()));

                    // The result's whole cost equals the summed whole cost of the source lines;
                    // lines of 18 and 12 give 30.
                    productRecord.CostWhole = items.Sum(item => item.CostWhole);
                    // Unit cost is whole cost per unit of amount, rounded to money precision: 30
                    // over 3 gives 10. A zero amount gives 0 rather than a division error.
                    productRecord.CostForOne = productRecord.Amount != 0m ? CurrencyHelper.MoneyPrecisionMoneyRound(productRecord.CostWhole / productRecord.Amount) : 0m;
                    
                    properties.ProductRecord = productRecord;

                    Containers.Add(items, properties);
                }
            }
        }

        public override List<IModelTemplate> ConvertToModels()
        {
            var models = new List<IModelTemplate>();

            foreach (var kvItems in Containers)
            {
                var model = new ModelTransformation();
                var documentItems = kvItems.Key; // Распаковываем пару ключ значение в 2 переменные
                var documentProperties = kvItems.Value;

                model.Properties.Number = documentProperties.Number; // Номер документа
                model.Properties.Date = documentProperties.Date; // Дата документа
                model.Properties.Conception = documentProperties.Conception.ToModelConception(); // Концепция для документа
                model.Properties.Comment = documentProperties.Comment; // Комментарий для проведения документа
                model.Properties.StoreFrom = documentProperties.StoreFrom.ToModelStore(); // Склад "откуда" проведения
                model.Properties.StoreTo = documentProperties.StoreTo.ToModelStore(); // Склад "куда" проведения

                foreach (var documentItem in documentItems)
                {
                    var item = new ModelTransformationItem();
                    // The department is taken from StoreFrom through GetDepartmentEntity and is
                    // null when StoreFrom is null.
                    FillDocumentItemByProduct(item, documentItem, documentProperties.StoreFrom?.GetDepartmentEntity());

                    model.Items.Add(item);
                    // The total covers source lines only; the result product in ProductInfo is not
                    // added.
                    model.Properties.SumTotal += item.SumTotal;
                }

                model.Properties.ProductInfo = new BaseModelDocumentItem();
                // ProductInfo is filled by the same routine as the lines, from the record built in
                // OnGetDataFromServer.
                FillDocumentItemByProduct(model.Properties.ProductInfo, documentProperties.ProductRecord, documentProperties.StoreFrom?.GetDepartmentEntity());

                models.Add(model);
            }

            return models;
        }
    }
}
