using System;
using System.Linq;
using LorvoZo.CRM2013.Plugin.RecycleBin.Async.Entities;
using LorvoZo.CRM2013.Plugin.RecycleBin.Async.RecycleBin;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin;
using LorvoZo.CRM2013.Plugin.RecycleBin.Stubs;
using LorvoZo.CRM2013.Plugin.RecycleBin.Sync.Entities;
using LorvoZo.CRM2013.Plugin.RecycleBin.Sync.RecycleBinJob;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    /// <summary>
    /// What the tests share: the CRM server's part, played on the stand-in in stubs/.
    /// </summary>
    internal static class Crm
    {
        /// <summary>
        /// These match the SdkMessageProcessingStepStage values Preoperation and Postoperation.
        /// </summary>
        public const int PreOperation = 20;
        public const int PostOperation = 40;

        /// <summary>
        /// A server with the Settings web resource, after a PublishAll.
        /// </summary>
        public static OrganizationService Server()
        {
            var service = new OrganizationService();
            service.CreateWebResource("ics_RecycleBin/Data/Settings.xml");
            PluginHost.Run(new ManageEntityMetadata(), service, "PublishAll", PostOperation, new ParameterCollection());
            return service;
        }

        public static PluginHost Run(IPlugin plugin, IOrganizationService service, string messageName, int stage, object target)
        {
            return PluginHost.Run(plugin, service, messageName, stage, new ParameterCollection { { "Target", target } });
        }

        public static DataCollection<Entity> All(IOrganizationService service, string entityName)
        {
            return service.RetrieveMultiple(new QueryExpression(entityName) { ColumnSet = new ColumnSet(true) }).Entities;
        }

        /// <summary>
        /// Deletes records as CRM does, a parent before the children its deletion cascades to: the recycling step for
        /// each, the records removed, then the asynchronous step on each new recycle bin entry.
        /// </summary>
        public static void Delete(IOrganizationService service, params EntityReference[] records)
        {
            // Recording the existing entries keeps the asynchronous step to the entries this call
            // creates, so earlier entries are not processed twice.
            var before = All(service, "ics_recyclebin").Select(entry => entry.Id).ToList();
            // Every recycling step runs before any record is removed, so each pre-operation step
            // still finds its record and its children. Callers must pass parents before children.
            foreach (var record in records)
                Run(new RecycleEntity(), service, "Delete", PreOperation, record);
            foreach (var record in records)
                service.Delete(record.LogicalName, record.Id);
            // Each new entry is passed as the Target of a post-operation Create, as if it had just
            // been saved.
            foreach (var entry in All(service, "ics_recyclebin").Where(entry => !before.Contains(entry.Id)))
                Run(new SyncRecycleBin(), service, "Create", PostOperation, entry);
        }

        /// <summary>
        /// Creates a recycle bin job as CRM does with the step registered pre-operation, and gives its ics_output.
        /// </summary>
        public static string RunJob(IOrganizationService service, JobType jobType, string input)
        {
            var job = new Entity("ics_recyclebinjob") { ["ics_jobtype"] = new OptionSetValue((int)jobType), ["ics_input"] = input };
            // The plug-in runs on the job before Create, so whatever it writes into the target,
            // such as ics_output, is saved with the record.
            Run(new ManageRecycleBinJob(), service, "Create", PreOperation, job);
            return service.Retrieve(job.LogicalName, service.Create(job), new ColumnSet("ics_output")).GetAttributeValue<string>("ics_output");
        }

        public static Entity EntryOf(IOrganizationService service, Guid recordId)
        {
            // Entries are matched by the record ID stored as text. Single throws if the record has
            // no entry or more than one.
            return All(service, "ics_recyclebin").Single(entry => entry.GetAttributeValue<string>("ics_entityreferenceid") == recordId.ToString());
        }
    }
}
