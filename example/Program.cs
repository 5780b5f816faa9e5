// The start: plays the CRM server's part for the registered steps (README), on the stand-in in stubs/,
// and prints what comes back.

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

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Example
{
    public static class Program
    {
        /// <summary>
        /// Pipeline stage numbers CRM uses: 20 runs before the core operation writes to the
        /// database, 40 runs after it.
        /// </summary>
        private const int PreOperation = 20;
        private const int PostOperation = 40;

        public static void Main()
        {
            // One in-memory service serves every plug-in run and every direct call below, so what
            // one step writes the next one reads.
            var service = new OrganizationService();

            // 1. the Settings web resource, as the solution brings it
            service.CreateWebResource("ics_RecycleBin/Data/Settings.xml");

            // 2. PublishAll
            PluginHost.Run(new ManageEntityMetadata(), service, "PublishAll", PostOperation, new ParameterCollection());
            // Lists the ics_recyclebinentity records present once PublishAll has run; each one
            // needs ics_name, ics_logicalname and ics_typecode, or the indexer throws.
            foreach (var configuration in service.RetrieveMultiple(new QueryExpression("ics_recyclebinentity") { ColumnSet = new ColumnSet(true) }).Entities)
                Console.WriteLine("ics_recyclebinentity: {0} ({1}, type code {2})", configuration["ics_name"], configuration["ics_logicalname"], configuration["ics_typecode"]);

            // 3. an account with a contact under it; the account deleted, and the contact with it by the cascade
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso", ["revenue"] = new Money(12.5m), ["accountcategorycode"] = new OptionSetValue(1) });
            var contactId = service.Create(new Entity("contact") { ["fullname"] = "Ada Lovelace", ["parentcustomerid"] = new EntityReference("account", accountId) });
            var deletedRecords = new[] { new EntityReference("account", accountId), new EntityReference("contact", contactId) };
            foreach (var deleted in deletedRecords)
                PluginHost.Run(new RecycleEntity(), service, "Delete", PreOperation, new ParameterCollection { { "Target", deleted } });
            foreach (var deleted in deletedRecords)
                service.Delete(deleted.LogicalName, deleted.Id);
            // Each entry present now gets the post-operation Create step, as if it had just been
            // created; this list is kept so the account's entry can be found later.
            var entries = service.RetrieveMultiple(new QueryExpression("ics_recyclebin") { ColumnSet = new ColumnSet(true) }).Entities;
            foreach (var entry in entries)
                PluginHost.Run(new SyncRecycleBin(), service, "Create", PostOperation, new ParameterCollection { { "Target", entry } });
            // Queried again so that attributes SyncRecycleBin wrote are shown; the parent lookup
            // is checked first because a missing one reads as null.
            foreach (var entry in service.RetrieveMultiple(new QueryExpression("ics_recyclebin") { ColumnSet = new ColumnSet(true) }).Entities)
                Console.WriteLine("ics_recyclebin: {0} (record {1}), parent entry: {2}", entry["ics_name"], entry["ics_entityreferenceid"],
                    entry.Contains("ics_parentrecyclebinid") ? entry.GetAttributeValue<EntityReference>("ics_parentrecyclebinid").Id.ToString() : "none");

            // 4. the account restored
            var accountEntry = entries.Single(entry => (string)entry["ics_entityreferenceid"] == accountId.ToString());
            // The input is a JSON array of one object, such as [{"RecycleBinId":"<entry id>"}],
            // naming the entry whose ics_entityreferenceid equals the account's id.
            Console.WriteLine("RestoreJob ics_output: {0}", RunJob(service, JobType.RestoreJob, "[{\"RecycleBinId\":\"" + accountEntry.Id + "\"}]"));
            var account = service.Retrieve("account", accountId, new ColumnSet(true));
            Console.WriteLine("account read back: {0}, revenue {1}, accountcategorycode {2}, statecode {3}", account["name"],
                account.GetAttributeValue<Money>("revenue").Value, account.GetAttributeValue<OptionSetValue>("accountcategorycode").Value, account.GetAttributeValue<OptionSetValue>("statecode").Value);

            // 5. the recycle bin emptied, and that job's status
            var jobId = RunJob(service, JobType.DeleteJob, null);
            // The DeleteJob takes no input; its ics_output is kept and becomes the StatusJob's
            // input.
            Console.WriteLine("DeleteJob ics_output: {0}", jobId);
            Console.WriteLine("StatusJob ics_output: {0}", RunJob(service, JobType.StatusJob, jobId));
        }

        /// <summary>
        /// Creates an ics_recyclebinjob as CRM does, ManageRecycleBinJob running before the record is written.
        /// </summary>
        private static string RunJob(IOrganizationService service, JobType jobType, string input)
        {
            var job = new Entity("ics_recyclebinjob") { ["ics_jobtype"] = new OptionSetValue((int)jobType), ["ics_input"] = input };
            // Runs before Create, as a pre-operation step would, so anything it sets on the job,
            // ics_output included, is stored by the Create below; run afterwards, its changes
            // would be lost.
            PluginHost.Run(new ManageRecycleBinJob(), service, "Create", PreOperation, new ParameterCollection { { "Target", job } });
            // Only ics_output is read back; it is null if the plug-in set none.
            return service.Retrieve(job.LogicalName, service.Create(job), new ColumnSet("ics_output")).GetAttributeValue<string>("ics_output");
        }
    }
}
