/*
 * Drives the ManageRecycleBinJob step through Crm.RunJob, one test per job type. A restore job
 * recreates deleted records from their bin entries, parents first, and reports each requested
 * entry in the JSON ics_output. A delete job clears the bin tables by a bulk delete and returns
 * its async operation Id, which a status job takes as input. The last tests cover the
 * post-operation registration, where the output is written by an update, and a refused job type.
 */
using System;
using System.Linq;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin;
using LorvoZo.CRM2013.Plugin.RecycleBin.Sync.RecycleBinJob;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class ManageRecycleBinJobTests
    {
        [Fact]
        public void RestoreJobCreatesTheRecordAgainWithItsStateAndReportsEachEntry()
        {
            var service = Crm.Server();
            // A non-default statecode and statuscode make the restore bring back the record's
            // state and status, not only its plain attributes.
            var accountId = service.Create(new Entity("account")
            {
                ["name"] = "Contoso", ["revenue"] = new Money(12.5m), ["accountcategorycode"] = new OptionSetValue(2),
                ["statecode"] = new OptionSetValue(1), ["statuscode"] = new OptionSetValue(2)
            });
            Crm.Delete(service, new EntityReference("account", accountId));
            var entry = Crm.EntryOf(service, accountId);
            // A Guid that matches no bin entry, so the job's second item must fail and be reported
            // while the first still succeeds.
            var unknown = Guid.NewGuid();

            // The input is a JSON array of objects with one RecycleBinId each. The returned output
            // is the ics_output the step set on the job.
            var output = Crm.RunJob(service, JobType.RestoreJob, "[{\"RecycleBinId\":\"" + entry.Id + "\"},{\"RecycleBinId\":\"" + unknown + "\"}]");

            var account = service.Retrieve("account", accountId, new ColumnSet(true));
            Assert.Equal("Contoso", account["name"]);
            Assert.Equal(12.5m, account.GetAttributeValue<Money>("revenue").Value);
            Assert.Equal(2, account.GetAttributeValue<OptionSetValue>("accountcategorycode").Value);
            Assert.Equal(1, account.GetAttributeValue<OptionSetValue>("statecode").Value);
            Assert.Equal(2, account.GetAttributeValue<OptionSetValue>("statuscode").Value);
            Assert.Empty(Crm.All(service, "ics_recyclebin"));
            // Two entries were requested but there is only one log, for the restored entry, so the
            // unmatched Id adds no log record.
            var log = Assert.Single(Crm.All(service, "ics_recyclebinlog"));
            Assert.Equal(entry.Id, log.GetAttributeValue<EntityReference>("ics_recyclebinid").Id);
            // The success message carries the restored record's name, and the failure message
            // carries the Id that matched nothing.
            Assert.Contains("\"Message\":\"Recycle Bin (Contoso) successfully restored\",\"RecycleBinId\":\"" + entry.Id + "\",\"Success\":true", output);
            Assert.Contains("\"Message\":\"Unable to find Recycle Bin record with Id: " + unknown + "\"", output);
            Assert.Contains("\"Success\":false", output);
        }

        [Fact]
        public void RestoringAChildRestoresItsParentFirst()
        {
            var service = Crm.Server();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });
            var contactId = service.Create(new Entity("contact") { ["fullname"] = "Ada Lovelace", ["parentcustomerid"] = new EntityReference("account", accountId) });
            // Account comes before contact, the order Crm.Delete needs for a parent and the child
            // its deletion cascades to.
            Crm.Delete(service, new EntityReference("account", accountId), new EntityReference("contact", contactId));

            // Only the contact's entry is named, yet the asserts below expect the account back as
            // well, with the contact pointing to it again.
            var output = Crm.RunJob(service, JobType.RestoreJob, "[{\"RecycleBinId\":\"" + Crm.EntryOf(service, contactId).Id + "\"}]");

            Assert.Contains("\"Success\":true", output);
            Assert.Equal("Contoso", service.Retrieve("account", accountId, new ColumnSet("name"))["name"]);
            Assert.Equal(accountId, service.Retrieve("contact", contactId, new ColumnSet("parentcustomerid")).GetAttributeValue<EntityReference>("parentcustomerid").Id);
            // The parent's entry also leaves the bin, although the job never named it.
            Assert.Empty(Crm.All(service, "ics_recyclebin"));

            // the parent named before its child is restored once
            var fabrikamId = service.Create(new Entity("account") { ["name"] = "Fabrikam" });
            var graceId = service.Create(new Entity("contact") { ["fullname"] = "Grace Hopper", ["parentcustomerid"] = new EntityReference("account", fabrikamId) });
            Crm.Delete(service, new EntityReference("account", fabrikamId), new EntityReference("contact", graceId));

            // Here the parent is named as well as the child. Restoring the child first brings the
            // parent back, so the parent's own item must not try again and fail with alert code
            // EXC001.
            Crm.RunJob(service, JobType.RestoreJob, "[{\"RecycleBinId\":\"" + Crm.EntryOf(service, fabrikamId).Id + "\"},{\"RecycleBinId\":\"" + Crm.EntryOf(service, graceId).Id + "\"}]");

            Assert.DoesNotContain(Crm.All(service, "ics_recyclebinlog"), log => (string)log["ics_alertcode"] == "EXC001");
            Assert.Empty(Crm.All(service, "ics_recyclebin"));
        }

        [Fact]
        public void DeleteJobEmptiesTheBinByABulkDelete()
        {
            var service = Crm.Server();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });
            var contactId = service.Create(new Entity("contact") { ["fullname"] = "Ada Lovelace", ["parentcustomerid"] = new EntityReference("account", accountId) });
            // Only the recycling step runs and the contact is never deleted, which leaves a bin
            // entry and a holding for it.
            Crm.Run(new Sync.Entities.RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("contact", contactId));
            // the contact is still there, so its restore fails and is logged
            Crm.RunJob(service, JobType.RestoreJob, "[{\"RecycleBinId\":\"" + Crm.EntryOf(service, contactId).Id + "\"}]");
            Assert.NotEmpty(Crm.All(service, "ics_recyclebinholding"));
            Assert.NotEmpty(Crm.All(service, "ics_recyclebinlog"));

            // A delete job takes no input; its output is the Id of the async operation behind the
            // bulk delete.
            var output = Crm.RunJob(service, JobType.DeleteJob, null);

            Assert.Empty(Crm.All(service, "ics_recyclebinholding"));
            Assert.Empty(Crm.All(service, "ics_recyclebinlog"));
            Assert.Empty(Crm.All(service, "ics_recyclebin"));
            // The output parses as a Guid, and it must equal the asyncoperationid of the single
            // bulkdeleteoperation record.
            Assert.Equal(new Guid(output), Crm.All(service, "bulkdeleteoperation").Single().GetAttributeValue<EntityReference>("asyncoperationid").Id);
        }

        [Fact]
        public void StatusJobReportsTheEmptyJobsStateAndStatus()
        {
            var service = Crm.Server();
            // The delete job's output, an async operation Id, becomes the status job's input.
            var jobId = Crm.RunJob(service, JobType.DeleteJob, null);

            // The expected output is compared as an exact string, spacing included.
            Assert.Equal("{\"State\": \"Completed\", \"Status\": \"Succeeded\"}", Crm.RunJob(service, JobType.StatusJob, jobId));
        }

        [Fact]
        public void RegisteredPostOperationTheOutputIsWrittenByAnUpdate()
        {
            var service = Crm.Server();
            var job = new Entity("ics_recyclebinjob") { ["ics_jobtype"] = new OptionSetValue((int)JobType.StatusJob), ["ics_input"] = Guid.NewGuid().ToString() };
            // The job is created first so the post-operation step has a stored record whose Id it
            // can update.
            job.Id = service.Create(job);

            // Registered post-operation, the step leaves the target entity alone and writes
            // ics_output to the stored job instead.
            Crm.Run(new ManageRecycleBinJob(), service, "Create", Crm.PostOperation, job);

            Assert.False(job.Contains("ics_output"));
            // A random Guid names no async operation, so the status output written here is an
            // empty JSON object.
            Assert.Equal("{}", service.Retrieve("ics_recyclebinjob", job.Id, new ColumnSet("ics_output"))["ics_output"]);

            // a metadata retrieve that fails fails the step, and does not pass for a written output
            service.Metadata.Remove("ics_recyclebinjob");
            // With the job entity's metadata gone, the step must throw rather than finish quietly.
            Assert.Throws<InvalidPluginExecutionException>(() => Crm.Run(new ManageRecycleBinJob(), service, "Create", Crm.PostOperation, job));
        }

        [Fact]
        public void AJobTypeOutsideJobTypeIsRefused()
        {
            // Option value 1 lies outside JobType, so the step refuses the job with the message
            // checked below.
            var job = new Entity("ics_recyclebinjob") { ["ics_jobtype"] = new OptionSetValue(1) };

            var error = Assert.Throws<InvalidPluginExecutionException>(() => Crm.Run(new ManageRecycleBinJob(), Crm.Server(), "Create", Crm.PreOperation, job));

            Assert.Equal("Job Type can not be used", error.Message);
        }
    }
}
