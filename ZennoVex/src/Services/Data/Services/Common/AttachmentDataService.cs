/*
 * Converts between Attachment app models and AttachmentData records through IAttachmentRepository,
 * adding lookups and bulk writes keyed by owning entity id and type. Reads fetch records from the
 * repository and map them with DataMapper. ReplaceAll and DeleteAllByOwningEntityIds first read
 * the affected records, then write. They return the DataSetId of the rows they touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Xamarin.Forms.Internals;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class AttachmentDataService
        : DeferrableDataService<Attachment, AttachmentData>, IAttachmentDataService
    {
        /// <summary>
        /// Each template is rebuilt on every get and extends the default template with level names
        /// taken from AttachmentData property names via nameof, so renaming those properties
        /// renames the levels.
        /// </summary>
        public DataSetTemplate AttachmentsByOwningEntityId =>
            DefaultDataSetTemplate.CreateTemplateByAppendingLevels(nameof(AttachmentData.OwningEntityId));

        public DataSetTemplate AttachmentsByEntityType =>
            DefaultDataSetTemplate.CreateTemplateByAppendingLevels(nameof(AttachmentData.Type));

        public DataSetTemplate AttachmentsByOwningEntityIdAndType =>
            DefaultDataSetTemplate.CreateTemplateByAppendingLevels(
                nameof(AttachmentData.OwningEntityId),
                nameof(AttachmentData.Type)
            );

        /// <summary>
        /// Hides the base Repository behind the attachment-specific interface so the extra queries
        /// can be called; the constructor hands the base an IAttachmentRepository.
        /// </summary>
        protected new IAttachmentRepository Repository => (IAttachmentRepository)base.Repository;

        public AttachmentDataService(IAttachmentRepository taskAttachmentRepository) : base(taskAttachmentRepository)
        {
        }

        public async Task<IList<Attachment>> GetAll(string owningEntityId, string type = null)
        {
            return DataMapper.Map<IList<AttachmentData>, IList<Attachment>>(
                await Repository.GetAll(owningEntityId, type));
        }

        public async Task<IList<Attachment>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds)
        {
            return DataMapper.Map<IList<AttachmentData>, IList<Attachment>>(
                await Repository.GetAllByOwningEntityIds(owningEntityIds));
        }

        /// <summary>
        /// A non-null owningEntityId or type overwrites that field on every mapped record, and the
        /// same two values filter which previous records are read.
        /// </summary>
        public async Task<DataSetId> ReplaceAll(IList<Attachment> entities, string owningEntityId = null, string type = null, bool deleteLocal = false)
        {
            // Deferred LINQ query, so it is enumerated over entities again for each previous
            // record tested at the Where below.
            var syncGuids = entities.Select(x => x.ClientSynchronizationGuid).Where(x => x != null);
            var data = DataMapper.Map<IList<Attachment>, IList<AttachmentData>>(entities);

            data.ForEach(attachment =>
            {
                if (owningEntityId != null)
                    attachment.OwningEntityId = owningEntityId;

                if (type != null)
                    attachment.Type = type;
            });

            var previousData = await Repository.GetAll(owningEntityId, type);

            // Unless deleteLocal is set, a local previous record stays in the replaced set only if
            // an incoming entity carries its sync guid. Example: previous A (not local), B (local,
            // g1), C (local, g2) with incoming guid g1 gives A and B; C is not passed to the
            // repository.
            if (!deleteLocal)
            {
                previousData = previousData.Where(x => !x.IsLocal || syncGuids.Contains(x.ClientSynchronizationGuid)).ToList();
            }

            // Taken before the write, from the previous records only.
            var previousDataSetId = GetDataSetId(previousData);

            await Repository.ReplaceAll(previousData, data);

            // Covers both the replaced and the new records, so either side's data sets are
            // included.
            return previousDataSetId.Merge(GetDataSetId(data));
        }

        /// <summary>
        /// Uses the same local-record rule as ReplaceAll without deleteLocal. synchronizationGuids
        /// must be non-null whenever any fetched record is local.
        /// </summary>
        public async Task<DataSetId> DeleteAllByOwningEntityIds(List<string> owningEntityIds, IList<string> synchronizationGuids)
        {
            var previousData = await Repository.GetAllByOwningEntityIds(owningEntityIds);
            previousData = previousData.Where(x => !x.IsLocal || synchronizationGuids.Contains(x.ClientSynchronizationGuid)).ToList();

            var datasetId = GetDataSetId(previousData);

            await Repository.DeleteAll(previousData);

            return datasetId;
        }

        public async Task<Attachment> GetBySynchronizationGuid(string synchronizationGuid)
        {
            return DataMapper.Map<AttachmentData, Attachment>(
                await Repository.GetBySynchronizationGuid(synchronizationGuid));
        }

        public async Task<Attachment> GetFirst(string owningEntityId, string type = null)
        {
            return DataMapper.Map<AttachmentData, Attachment>(
                await Repository.GetFirst(owningEntityId, type));
        }
    }
}
