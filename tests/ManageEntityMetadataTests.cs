/*
 * Checks the ManageEntityMetadata step, run post-operation on PublishAll and on Publish, by
 * reading back the ics_recyclebinentity configurations it leaves. PublishAll must give one
 * configuration per entity that has a display name and update an existing one in place. Publish
 * must configure only the entities its ParameterXml names.
 */
using System.Linq;
using LorvoZo.CRM2013.Plugin.RecycleBin.Async.Entities;
using LorvoZo.CRM2013.Plugin.RecycleBin.Stubs;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Metadata;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class ManageEntityMetadataTests
    {
        [Fact]
        public void PublishAllCreatesAConfigurationPerEntityWithADisplayNameAndUpdatesThosePresent()
        {
            var service = new OrganizationService();
            // This entity has metadata but no display name, so the first assertion expects no
            // configuration for it.
            service.Metadata.Add("nodisplayname", new EntityMetadata { LogicalName = "nodisplayname" });
            // An existing account configuration with an outdated name. The step must update this
            // record rather than add a second one, so it is found again by this Id.
            var stale = service.Create(new Entity("ics_recyclebinentity") { ["ics_logicalname"] = "account", ["ics_name"] = "Old name" });

            PluginHost.Run(new ManageEntityMetadata(), service, "PublishAll", Crm.PostOperation, new ParameterCollection());

            var configurations = Crm.All(service, "ics_recyclebinentity");
            // Both sides are sorted before comparing, so only the set of logical names counts, not
            // the order in which the step created them.
            Assert.Equal(service.Metadata.Keys.Where(name => name != "nodisplayname").OrderBy(name => name), configurations.Select(item => (string)item["ics_logicalname"]).OrderBy(name => name));
            var account = configurations.Single(item => item.Id == stale);
            Assert.Equal("Account", account["ics_name"]);
            Assert.Equal("accountid", account["ics_primaryidattribute"]);
            Assert.Equal("name", account["ics_primarynameattribute"]);
            Assert.Equal(1, account["ics_typecode"]);
        }

        [Fact]
        public void PublishConfiguresOnlyTheEntitiesItsParameterXmlNames()
        {
            var service = new OrganizationService();
            var parameterXml = "<publish xmlns='http://schemas.microsoft.com/crm/2009/WebServices'><entities><entity>contact</entity><entity>post</entity></entities></publish>";

            // A fresh service also holds metadata for other entities, such as account, so contact
            // and post being the only configurations shows that the entity names come from
            // ParameterXml.
            PluginHost.Run(new ManageEntityMetadata(), service, "Publish", Crm.PostOperation, new ParameterCollection { { "ParameterXml", parameterXml } });

            Assert.Equal(new[] { "contact", "post" }, Crm.All(service, "ics_recyclebinentity").Select(item => (string)item["ics_logicalname"]).OrderBy(name => name));
        }
    }
}
