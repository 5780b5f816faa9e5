/*
 * Checks SyncRecycleBin, run post-operation on the creation of an ics_recyclebin entry. After a
 * parent and its child are recycled, the step on the parent's entry must link the child's entry to
 * it through ics_parentrecyclebinid and delete the holdings that tied them. Two account-contact
 * pairs make sure each child is linked to its own parent.
 */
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
            var families = new[] { "Contoso", "Fabrikam" }.Select(name =>
            {
                var accountId = service.Create(new Entity("account") { ["name"] = name });
                var contactId = service.Create(new Entity("contact") { ["fullname"] = "Contact of " + name, ["parentcustomerid"] = new EntityReference("account", accountId) });
                return new { accountId, contactId };
            }).ToList();

            foreach (var family in families)
            {
                // The parent is recycled before its child, and both before the sync step, so the
                // holding for the contact exists when the step runs.
                Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("account", family.accountId));
                Crm.Run(new RecycleEntity(), service, "Delete", Crm.PreOperation, new EntityReference("contact", family.contactId));
                Assert.NotEmpty(Crm.All(service, "ics_recyclebinholding"));
                // The step runs only on the account's entry; the contact's entry gets its link
                // from this run.
                Crm.Run(new SyncRecycleBin(), service, "Create", Crm.PostOperation, Crm.EntryOf(service, family.accountId));
            }

            foreach (var family in families)
            {
                // Each contact must point to its own account's entry, while the account's entry
                // gets no parent link.
                Assert.Equal(Crm.EntryOf(service, family.accountId).Id, Crm.EntryOf(service, family.contactId).GetAttributeValue<EntityReference>("ics_parentrecyclebinid").Id);
                Assert.False(Crm.EntryOf(service, family.accountId).Contains("ics_parentrecyclebinid"));
            }
            // Every holding is gone once both parents' entries have been processed.
            Assert.Empty(Crm.All(service, "ics_recyclebinholding"));
        }
    }
}
