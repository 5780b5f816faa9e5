/*
 * Tests RecycleEntity, the pre-operation Delete step. For each record it writes an ics_recyclebin
 * entry named after the record and linked to its entity configuration, and it stores the record's
 * attributes, serialized, in an annotation on that entry. It also writes an ics_recyclebinholding
 * that ties the record to its parent already in the bin. Further tests cover an excluded entity, a
 * repeated delete, a missing configuration and a deleted post.
 */
using System;
using System.Linq;
using System.Text;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper;
using LorvoZo.CRM2013.Plugin.RecycleBin.Stubs;
using LorvoZo.CRM2013.Plugin.RecycleBin.Sync.Entities;
using Microsoft.Xrm.Sdk;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class RecycleEntityTests
    {
        [Fact]
        public void ADeletedRecordIsKeptInTheBinWithItsAttributesAndParentalHoldings()
        {
            var service = Crm.Server();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });
            var contactId = service.Create(new Entity("contact") { ["fullname"] = "Ada Lovelace", ["parentcustomerid"] = new EntityReference("account", accountId) });
            // Now the account also references the contact. Even so, recycling the account first
            // leaves no holding, and after the contact there is exactly one, pointing to the
            // account.
            service.Update(new Entity("account", accountId) { ["primarycontactid"] = new EntityReference("contact", contactId) });
            var contactConfiguration = Crm.All(service, "ics_recyclebinentity").Single(item => (string)item["ics_logicalname"] == "contact");
            var accountConfiguration = Crm.All(service, "ics_recyclebinentity").Single(item => (string)item["ics_logicalname"] == "account");

            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", accountId));
            Assert.Empty(Crm.All(service, "ics_recyclebinholding"));
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("contact", contactId));

            var entry = Crm.EntryOf(service, contactId);
            Assert.Equal("Ada Lovelace", entry["ics_name"]);
            Assert.Equal(contactConfiguration.Id, entry.GetAttributeValue<EntityReference>("ics_recyclebinentityid").Id);
            // The entry carries a sync date as soon as the recycling step has run.
            Assert.True(entry.Contains("ics_syncdatetime"));
            var note = Crm.All(service, "annotation").Single(item => item.GetAttributeValue<EntityReference>("objectid").Id == entry.Id);
            // The note's documentbody is base64 of UTF-16 text, decoded here and parsed back into
            // a name-to-value dictionary.
            var attributes = HelperFunctions.GetSerailzedEntityAttributes(new UnicodeEncoding().GetString(Convert.FromBase64String((string)note["documentbody"])));
            Assert.Equal("Ada Lovelace", attributes["fullname"]);
            Assert.Equal(contactId, attributes["contactid"]);
            Assert.Equal(accountId, ((EntityReference)attributes["parentcustomerid"]).Id);
            var holding = Assert.Single(Crm.All(service, "ics_recyclebinholding"));
            // The parent's Id is kept as a string. The two configuration references name the
            // parent entity and the child entity.
            Assert.Equal(accountId.ToString(), holding["ics_referencedentityreferenceid"]);
            Assert.Equal(accountConfiguration.Id, holding.GetAttributeValue<EntityReference>("ics_referencedrecyclebinentityid").Id);
            Assert.Equal(contactConfiguration.Id, holding.GetAttributeValue<EntityReference>("ics_referencingrecyclebinentityid").Id);
        }

        [Fact]
        public void AnExcludedEntityOrARecordAlreadyInTheBinIsNotRecycled()
        {
            var service = Crm.Server();
            // ics_recyclebinjob is an entity the step must skip, so deleting this record must add
            // no entry.
            var jobId = service.Create(new Entity("ics_recyclebinjob") { ["ics_name"] = "excluded" });
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });

            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("ics_recyclebinjob", jobId));
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", accountId));
            // The same account is deleted a second time; Assert.Single below shows this adds no
            // second entry.
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", accountId));

            var entry = Assert.Single(Crm.All(service, "ics_recyclebin"));
            Assert.Equal(accountId.ToString(), entry["ics_entityreferenceid"]);
        }

        [Fact]
        public void AnEntityWithNoConfigurationIsRefused()
        {
            // A bare service, not Crm.Server, so no PublishAll ran and no account configuration
            // exists.
            var service = new OrganizationService();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });

            var error = Assert.Throws<InvalidPluginExecutionException>(() => Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", accountId)));

            Assert.Contains("Recycle Bin entity configuration not found", error.Message);
        }

        [Fact]
        public void DeletingAPostRecyclesItsRegardingRecord()
        {
            var service = Crm.Server();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });
            var postId = service.Create(new Entity("post") { ["text"] = "hello", ["regardingobjectid"] = new EntityReference("account", accountId) });

            // Only the post is deleted, yet an entry named after its regarding account must
            // appear.
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("post", postId));

            Assert.Equal("Contoso", Crm.EntryOf(service, accountId)["ics_name"]);
        }
    }
}
