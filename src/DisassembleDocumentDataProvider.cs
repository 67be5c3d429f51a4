/*
 * Turns disassemble documents fetched from the server into print models. OnGetDataFromServer keeps
 * only Data.DisassembleDocument records. For each one it converts the component lines with the
 * supplied costs, then stores them in the base class's Containers collection together with header
 * properties and a synthetic record for the disassembled product. ConvertToModels later walks
 * Containers and builds one ModelDisassemble per stored entry, so its output depends on what has
 * been stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common.Models;
using Brarovo.Common.Models.Helpers;
using Brarovo.Framework.Common.Currency;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Documents.Disassemble;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class DisassembleDocumentDataProvider : DocumentTemplateDataProvider<IncomingDocumentRecord, DisassembleDocumentProperties>
    {
        // ReSharper disable once UnusedMember.Global
        public DisassembleDocumentDataProvider() : this(null, null)
        {
        }

        public DisassembleDocumentDataProvider(List<IncomingDocumentRecord> items, DisassembleDocumentProperties properties)
            : base(items, properties)
        {
        }

        protected override void OnGetDataFromServer(List<Data.AbstractDocument> serverRecords, Dictionary<Guid, decimal> costs)
        {
            foreach (var item in serverRecords)
            {
                // Records of any other document type are skipped, so a mixed list contributes only
                // its disassemble documents.
                if (item is Data.DisassembleDocument document)
                {
                    var properties = new DisassembleDocumentProperties
                    {
                        Number = document.DocumentNumber, // Номер документа
                        Date = document.DateIncoming, // Дата документа
                        StoreFrom = document.StoreFrom, // Склад "откуда" проведения
                        StoreTo = document.StoreTo, // Склад "куда" проведения
                        Conception = document.Conception, // Концепция для документа
                        Comment = document.Comment // Комментарий для проведения документа
                    };

                    var items = ConvertServerItemsToUiItems(document.DocItems, costs).ToList();

					// The disassembled product has no line of its own in DocItems, so one is built
					// here: a fresh Guid, index 0, default size and amount factor, the document's
					// amount and unit, and the container id or its type's default value when it is
					// absent.
					var productRecord = new IncomingDocumentRecord(new Data.IncomingDocumentItem(
						Guid.NewGuid(),
						0,
						document.Product,
						Data.ProductSizeServerConstants.INSTANCE.DefaultProductSize,
						Data.ProductSizeServerConstants.INSTANCE.DefaultAmountFactor,
						document.Amount,
						document.AmountUnit,
						document.ContainerId.GetValueOrDefault()));

					// The product's whole cost is the sum of its component lines' whole costs;
					// lines of 30 and 20 give 50.
					productRecord.CostWhole = items.Sum(item => item.CostWhole);
					// Unit cost is whole cost over amount, rounded to money precision: 50 over an
					// amount of 4 gives 12.5 before rounding. A zero amount yields 0 instead of
					// dividing by zero.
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
                var model = new ModelDisassemble();
                var documentItems = kvItems.Key;
                var documentProperties = kvItems.Value;

                model.Properties.Number = documentProperties.Number;
                model.Properties.Date = documentProperties.Date;
                model.Properties.Conception = documentProperties.Conception.ToModelConception();
                model.Properties.Comment = documentProperties.Comment;
                model.Properties.StoreFrom = documentProperties.StoreFrom.ToModelStore();
                model.Properties.StoreTo = documentProperties.StoreTo.ToModelStore();

                foreach (var documentItem in documentItems)
                {
                    var item = new ModelDisassembleItem();
                    // Each line's department comes from StoreFrom and is null when StoreFrom is
                    // null.
                    FillDocumentItemByProduct(item, documentItem, documentProperties.StoreFrom?.DepartmentEntity);

                    model.Items.Add(item);
                    // SumTotal collects component lines only; the product line placed in
                    // ProductInfo below is not added to it.
                    model.Properties.SumTotal += item.SumTotal;
                }

                model.Properties.ProductInfo = new BaseModelDocumentItem();
                FillDocumentItemByProduct(model.Properties.ProductInfo, documentProperties.ProductRecord, documentProperties.StoreFrom?.DepartmentEntity);

                models.Add(model);
            }

            return models;
        }
    }
}
