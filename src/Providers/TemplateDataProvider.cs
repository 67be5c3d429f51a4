/*
 * Holds record lists, each paired with its properties. Each pair is one model to convert, so
 * ModelCount is the number of stored pairs.
 */
using System.Collections.Generic;
using Brarovo.UI.PrintTemplates.Models.Common;

namespace Brarovo.UI.PrintTemplates.Core.Providers
{
    public interface ITemplateDataProvider
    {
        int ModelCount { get; }

        List<IModelTemplate> ConvertToModels();
    }

    public abstract class TemplateDataProvider<TRecord, TProperties> : ITemplateDataProvider
    {
        protected TemplateDataProvider(List<TRecord> items, TProperties properties)
        {
            // A null list adds nothing, which leaves ModelCount at zero.
            if (items != null)
            {
                Containers.Add(items, properties);
            }
        }

        /// <summary>
        /// List keys compare by reference, so two lists with equal contents are kept as separate
        /// entries.
        /// </summary>
        protected Dictionary<List<TRecord>, TProperties> Containers { get; } = new Dictionary<List<TRecord>, TProperties>();

        public int ModelCount => Containers.Count;

        public abstract List<IModelTemplate> ConvertToModels();
    }
}
