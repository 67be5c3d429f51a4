/*
 * Builds inventory print models from server inventory documents. OnGetDataFromServer keeps only
 * IncomingInventory records and derives their form records through InventoryFormRecordHelper in
 * two stages. It totals shortage and surplus, then stores each document's records with its header
 * in the base class's Containers collection. ConvertToModels produces one ModelInventory per
 * stored entry. Each line's difference between book count and actual amount becomes either an
 * excess or a shortage, never both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Common.Models;
using Brarovo.Common.Models.Helpers;
using Brarovo.Data;
using Brarovo.UI.PrintTemplates.Core.Converter;
using Brarovo.UI.PrintTemplates.Models.Common;
using Brarovo.UI.PrintTemplates.Models.Documents.Inventory;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public class InventoryDocumentDataProvider : DocumentTemplateDataProvider<InventoryFormRecord, InventoryDocumentProperties>
  {
    // ReSharper disable once UnusedMember.Global
    public InventoryDocumentDataProvider() : this(null, null)
    {
    }

      public InventoryDocumentDataProvider(List<InventoryFormRecord> items, InventoryDocumentProperties properties)
            : base(items, properties)
      {
      }
      protected override void OnGetDataFromServer(List<AbstractDocument> serverRecords, Dictionary<Guid, decimal> costs)
      {
          foreach (var item in serverRecords)
          {
              if (item is IncomingInventory document)
              {
                  // В инвентаризациях до 005475 какие-то проблемы с количествами в документах - исправляем.
                  document.BugFixInventory();

                  // GenerateItems runs only after BugFixInventory, so the records are built from
                  // the document as that call leaves it.
                  var managedItems = GenerateItems(document).ToList();
                  // Both sums are taken over the finished record list, with a predicate that
                  // always returns true.
                  var properties = new InventoryDocumentProperties
                  {
                      Number = document.DocumentNumber, // Номер документа
                      Date = document.DateIncoming, // Дата документа
                      Store = document.Store,
                      Conception = document.Conception, // Концепция для документа
                      Comment = document.Comment, // Комментарий для проведения документа
                      
                      ShortageAccount = document.AccountShortage, // Счет списания при недостачах
                      ShortageSum = managedItems.GetShortageSum(() => true),
                      
                      SurplusAccount = document.AccountSurplus, // Счет оприходования при излишках
                      SurplusSum = managedItems.GetSurplusSum(() => true)
                  };
                  
                  // The record list is the key of the entry; ConvertToModels reads it back as Key
                  // and the properties as Value.
                  Containers.Add(managedItems, properties);
              }
          }
      }

      private IEnumerable<InventoryFormRecord> GenerateItems(IncomingInventory document)
      {
          // Second-step records are materialized once because they feed the third step as a list.
          var secondStepRecords = InventoryFormRecordHelper.GetSecondStepRecords(document).ToList();
          
          // The third step combines fixed item costs loaded by document id with the second-step
          // records, the document date and the store. Records without a product are dropped, which
          // ConvertToModels relies on when it reads Product and its MainUnit.
          var thirdStepRecords= InventoryFormRecordHelper.GetThirdStepRecords(
                  InventoryFormRecordHelper.GetFixedItemsCosts(document.Id),
                  secondStepRecords,
                  document.DateIncoming,
                  document.Store,
                  document.Id)
              .Where(r => r.Product != null)
              .ToList();
          
          return thirdStepRecords;
      }

      public override List<IModelTemplate> ConvertToModels()
      {
          var models = new List<IModelTemplate>();

          foreach (var kvItems in Containers)
          {
              var model = new ModelInventory();
              var documentItems = kvItems.Key;
              var documentProperties = kvItems.Value;

              model.Properties.Number = documentProperties.Number;
              model.Properties.Date = documentProperties.Date;
              model.Properties.Conception = documentProperties.Conception.ToModelConception();
              model.Properties.Comment = documentProperties.Comment;
              model.Properties.DefaultStore = documentProperties.Store.ToModelStore();
              model.Properties.ShortageAccount = documentProperties.ShortageAccount.ToModelAccount();
              model.Properties.ShortageSum = documentProperties.ShortageSum;
              model.Properties.SurplusAccount = documentProperties.SurplusAccount.ToModelAccount();
              model.Properties.SurplusSum = documentProperties.SurplusSum;
              
              foreach (var formRecord in documentItems)
              {
                  // Missing SumAfter or SumBefore values count as 0 in the actual and expected
                  // remains, and a null Barcode leaves the item's barcode null.
                  var item = new ModelInventoryItem
                  {
                       Product = formRecord.Product.ToModelProduct(formRecord.ProductSize, documentProperties.Store?.GetDepartmentEntity()), // Продукт в документе
                       Barcode = formRecord.Barcode != null ? formRecord.Barcode.BarcodeContainer.ToModelBarcodeContainer() : null, // Шаблон штрихкода
                       Container = formRecord.Container.ToModelContainer(), // Тип упаковки товара
                       ContainerCount = formRecord.ContainerCount,
                       MainUnit = formRecord.Product.MainUnit.ToModelMeasureUnit(),
                       CostPrice = formRecord.CostPrice.ToModelEvaluableDecimalValue(), // Себестоимость товара
                       ActualRemain = new ModelInventoryItem.CountSumValue(formRecord.FullAmount, EvaluableDecimalValue.GetNullableDecimal(formRecord.SumAfter) ?? 0), // Фактический остаток
                       ExpectedRemain = new ModelInventoryItem.CountSumValue(formRecord.BookCount, EvaluableDecimalValue.GetNullableDecimal(formRecord.SumBefore) ?? 0), // Ожидаемый остаток
                       Comment = formRecord.Info // Комментарий
                  };

                  // A line is an excess when the actual amount is above the book count and a
                  // shortage when it is below. With equal counts the sign of FullAdditionCostPrice
                  // decides, and a missing value counts as 0, which means excess. For example,
                  // FullAmount 12 against BookCount 10 is an excess; 10 against 10 with a cost of
                  // -5 is a shortage.
                  var isExcess = formRecord.FullAmount.CompareTo(formRecord.BookCount) switch
                  {
                      > 0 => true,
                      < 0 => false,
                      _ => formRecord.FullAdditionCostPrice.Value.GetValueOrDefault() >= 0
                  };
                  
                  // Only one of Excess and Shortage carries values; the other stays an empty
                  // CountSumValue.
                  item.Excess = isExcess 
                      ? new ModelInventoryItem.CountSumValue(formRecord.FullAdditionCount, formRecord.FullAdditionCostPrice.Value.GetValueOrDefault()) 
                      : new ModelInventoryItem.CountSumValue();
                  // Shortage negates the addition count and cost, so an addition count of -2 with
                  // a cost of -40 prints as a shortage of 2 worth 40.
                  item.Shortage = !isExcess
                      ? new ModelInventoryItem.CountSumValue(-formRecord.FullAdditionCount, -formRecord.FullAdditionCostPrice.Value.GetValueOrDefault()) 
                      : new ModelInventoryItem.CountSumValue();

                  model.Items.Add(item);
                  // The document total accumulates each line's SumTotal, whichever side that line
                  // falls on.
                  model.Properties.SumTotal += item.SumTotal;
              }
                
              models.Add(model);
          }
          
          return models;
      }
  }
}
