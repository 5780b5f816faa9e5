using System.Linq;
using LorvoZo.CRM2013.Plugin.RecycleBin.Async.RecycleBin;
using LorvoZo.CRM2013.Plugin.RecycleBin.Sync.Entities;
using Microsoft.Xrm.Sdk;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class SyncRecycleBinTests
    {
        [Fact]
        public void RecycledChildrenAreLinkedToTheParentsEntryAndTheHoldingsDeleted()
        {
            var service = Crm.Server();
            var accountId = service.Create(new Entity("account") { ["name"] = "Contoso" });
            var contactId = service.Create(new Entity("contact") { ["fullname"] = "Ada Lovelace", ["parentcustomerid"] = new EntityReference("account", accountId) });
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", accountId));
            Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("contact", contactId));
            Assert.NotEmpty(Crm.All(service, "ics_recyclebinholding"));
            var accountEntry = Crm.EntryOf(service, accountId);

            Crm.Run(new SyncRecycleBin(), service, "Create", Crm.PostOperation, accountEntry);

            Assert.Equal(accountEntry.Id, Crm.EntryOf(service, contactId).GetAttributeValue<EntityReference>("ics_parentrecyclebinid").Id);
            Assert.False(Crm.EntryOf(service, accountId).Contains("ics_parentrecyclebinid"));
            Assert.Empty(Crm.All(service, "ics_recyclebinholding"));
        }
    }
}
