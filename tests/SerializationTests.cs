/*
 * Round-trips an account's attributes through HelperFunctions.GetSerailzedAttributes and
 * GetSerailzedEntityAttributes, against metadata built by hand with one attribute of each type.
 * Values of the listed types must come back equal, calendar rules and party lists come back as
 * entity collections, and an attribute missing from the metadata is dropped. A second test checks
 * SerializationUtil's file round trip, its null on a missing file and its JSON output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper;
using LorvoZo.CRM2013.Plugin.RecycleBin.Objects;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Metadata;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SerializedAttributesComeBackEqualAndUnlistedOnesAreLeftOut()
        {
            var metadata = new EntityMetadata { LogicalName = "account" };
            var calendarRules = new AttributeMetadata { LogicalName = "calendarrules" };
            var partyList = new AttributeMetadata { LogicalName = "to" };
            // Plain AttributeMetadata objects are given the CalendarRules and PartyList types
            // through reflection.
            typeof(AttributeMetadata).GetProperty("AttributeType").SetValue(calendarRules, AttributeTypeCode.CalendarRules);
            typeof(AttributeMetadata).GetProperty("AttributeType").SetValue(partyList, AttributeTypeCode.PartyList);
            var attributes = new AttributeMetadata[]
            {
                new UniqueIdentifierAttributeMetadata { LogicalName = "accountid" },
                new StringAttributeMetadata { LogicalName = "name" },
                new IntegerAttributeMetadata { LogicalName = "numberofemployees" },
                new DecimalAttributeMetadata { LogicalName = "exchangerate" },
                new MoneyAttributeMetadata { LogicalName = "revenue" },
                new DateTimeAttributeMetadata { LogicalName = "lastusedincampaign" },
                new BooleanAttributeMetadata { LogicalName = "donotemail" },
                new LookupAttributeMetadata { LogicalName = "parentaccountid" },
                new PicklistAttributeMetadata { LogicalName = "accountcategorycode" },
                calendarRules,
                partyList
            };
            // The attribute list is set through reflection, the same way as the attribute types
            // above.
            typeof(EntityMetadata).GetProperty("Attributes").SetValue(metadata, attributes);
            // One value for each typed attribute, and the dictionary the restored attributes must
            // equal at the end.
            var values = new Dictionary<string, object>
            {
                { "accountid", Guid.NewGuid() },
                { "name", "Contoso" },
                { "numberofemployees", 42 },
                { "exchangerate", 1.25m },
                { "revenue", new Money(12.5m) },
                { "lastusedincampaign", new DateTime(2026, 12, 11, 10, 30, 0) },
                { "donotemail", true },
                { "parentaccountid", new EntityReference("account", Guid.NewGuid()) },
                { "accountcategorycode", new OptionSetValue(2) }
            };
            var account = new Entity("account");
            foreach (var pair in values)
                account[pair.Key] = pair.Value;
            // This attribute is absent from the metadata, so it must be dropped; the final
            // Assert.Equal fails if it comes back.
            account["unlisted"] = "not in the metadata";
            // CRM hands lists of rules and parties back as entity collections
            var partyId = Guid.NewGuid();
            account["calendarrules"] = new EntityCollection(new List<Entity> { new Entity("calendarrule") { ["name"] = "Weekdays" } });
            account["to"] = new EntityCollection(new List<Entity> { new Entity("activityparty") { ["partyid"] = new EntityReference("contact", partyId) } });

            // The first call turns the entity into a string, guided by the metadata, and the
            // second parses that string back into a dictionary.
            var restored = HelperFunctions.GetSerailzedEntityAttributes(HelperFunctions.GetSerailzedAttributes(account, metadata));

            Assert.Equal("Weekdays", Assert.Single(((EntityCollection)restored["calendarrules"]).Entities)["name"]);
            Assert.Equal(partyId, Assert.Single(((EntityCollection)restored["to"]).Entities).GetAttributeValue<EntityReference>("partyid").Id);
            // Entity collections are checked by content above and then removed, so the remaining
            // dictionary can be compared entry by entry with values.
            restored.Remove("calendarrules");
            restored.Remove("to");
            Assert.Equal(values, restored);
        }

        [Fact]
        public void SerializationUtilRoundTripsThroughAFileAndWritesJson()
        {
            var reference = new EntityReference("account", Guid.NewGuid());
            // GetTempFileName creates an empty file, which SerializeToFile then overwrites.
            var path = Path.GetTempFileName();
            try
            {
                SerializationUtil.SerializeToFile(path, reference);
                Assert.Equal(reference, SerializationUtil.DeserializeFromFile<EntityReference>(path));
            }
            finally
            {
                File.Delete(path);
            }
            // The file was deleted in the finally block, so this checks that a missing file gives
            // null instead of an exception.
            Assert.Null(SerializationUtil.DeserializeFromFile<EntityReference>(path));

            // A list of RestoreEntity is serialized with the same Message and Success names the
            // restore job's output uses.
            var json = SerializationUtil.SerializeToJSONObject(new List<RestoreEntity> { new RestoreEntity { Success = true, Message = "restored" } });

            Assert.Contains("\"Message\":\"restored\"", json);
            Assert.Contains("\"Success\":true", json);
        }
    }
}
