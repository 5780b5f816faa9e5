/*
 * Reads the recycle-bin settings XML from a web resource in the organization and turns its
 * exclusion lists into ExcludeEntity and ExcludeEntityAttribute objects. It also turns a record's
 * attributes into one serialized string and back into a name-to-value dictionary.
 * GetSettingsDocument finds the web resource by name, decodes its base64 content and returns it as
 * an XDocument. The two exclusion readers accept a document the caller already loaded, or fetch
 * one themselves. GetSerailzedAttributes and GetSerailzedEntityAttributes are mirror images, so a
 * type code handled by one must be handled the same way by the other. All members are static and
 * share no state.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LorvoZo.CRM2013.Plugin.RecycleBin.Objects;
using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;
using Exception = System.Exception;

#endregion

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Helper
{
    /// <summary>
    ///     The helper functions.
    /// </summary>
    public static class HelperFunctions
    {
        #region reterive Exclude Entites

        /// <summary>
        ///     Reterive the list of exclude entities from settings
        /// </summary>
        /// <param name="service">
        ///     The organization service
        /// </param>
        /// <param name="settingsDocment">
        ///     The settings Docment (optional)
        /// </param>
        /// <returns>
        ///     The <see cref="List{T}" />. List of Exclude Entities
        /// </returns>
        public static List<ExcludeEntity> ReteriveExcludeEntites(
            IOrganizationService service, XDocument settingsDocment)
        {
            // The list starts empty, so a missing settings document or missing node gives the
            // caller an empty list rather than null.
            var excludeEntityList = new List<ExcludeEntity>();
            // A caller that already holds the settings can pass them in and avoid a second query.
            // When the document is null, the service is used to load it.
            var document = settingsDocment ?? GetSettingsDocument(service);
            // GetSettingsDocument returns null when no web resource matches the name, so this
            // guard makes that case an empty result.
            if (document != null)
            {
                var excludeEntityList_nodes = new List<XElement>();

                // Descendants searches at any depth. The excludeentites element may sit anywhere
                // under a global element, and only the first one found is used. For example,
                // <global><excludeentites><entity/><entity/></excludeentites></global> produces
                // two ExcludeEntity items.
                var excludeEntityList_node =
                    document.Descendants("global")
                        .Descendants("excludeentites")
                        .FirstOrDefault();
                if (excludeEntityList_node != null)
                    excludeEntityList_nodes.AddRange(excludeEntityList_node.Descendants("entity"));
                // Each matched entity element is handed whole to the ExcludeEntity constructor,
                // which reads its own fields from it.
                if (excludeEntityList_nodes != null && excludeEntityList_nodes.Count() > 0)
                    excludeEntityList.AddRange(excludeEntityList_nodes.Select(item => new ExcludeEntity(item)));
            }

            return excludeEntityList;
        }

        #endregion

        #region reterive Exclude Entity Attributes

        /// <summary>
        /// Reterive the list of exclude Attributes
        /// </summary>
        /// <param name="service">
        /// The organization service
        /// </param>
        /// <param name="settingsDocment">
        ///     The settings Docment (optional)
        /// </param>
        /// <param name="entityLogicalName">
        /// The entity Logical Name
        /// </param>
        /// <returns>
        ///     The <see cref="List{T}" />. List of Exclude Attributes
        /// </returns>
        public static List<ExcludeEntityAttribute> ReteriveExcludeEntityAttributes(
            IOrganizationService service, XDocument settingsDocment, string entityLogicalName = null)
        {
            // Everything below is gated on the service, so a null service returns an empty list
            // even when a settings document was supplied.
            var excludeEntityAttributesList = new List<ExcludeEntityAttribute>();
            if (service != null)
            {
                var document = settingsDocment ?? GetSettingsDocument(service);
                if (document != null)
                {
                    var excludeEntityAttributesList_nodes = new List<XElement>();


                    // This is a deferred LINQ query over every entity element inside an entities
                    // element. It is evaluated only when counted or enumerated below.
                    var excludeEntitiesList_nodes = document.Descendants("entities").Descendants("entity");
                    // Global attribute exclusions apply to every entity, so they are collected
                    // first and come before any entity-specific ones in the result.
                    var GlobalexcludeEntityAttributesList_node =
                        document.Descendants("global")
                            .Descendants("excludeentityattributes")
                            .FirstOrDefault();
                    if (GlobalexcludeEntityAttributesList_node != null)
                        excludeEntityAttributesList_nodes.AddRange(
                            GlobalexcludeEntityAttributesList_node.Descendants("attribute"));

                    if (excludeEntitiesList_nodes != null && excludeEntitiesList_nodes.Count() > 0)
                    {
                        // Entity-specific exclusions are only looked up when a logical name is
                        // given. Without one, the result holds the global exclusions alone.
                        if (!string.IsNullOrEmpty(entityLogicalName))
                        {
                            foreach (var excludeEntitiesList_node in excludeEntitiesList_nodes)
                            {
                                // An entity element that has no entitylogicalname attribute
                                // becomes an empty string, and the next check then skips it.
                                var entity_logicalname =
                                    excludeEntitiesList_node.Attribute("entitylogicalname") != null
                                        ? excludeEntitiesList_node.Attribute("entitylogicalname").Value
                                        : string.Empty;

                                // The comparison ignores case, so "Account" matches
                                // entitylogicalname="account". Several matching entity elements
                                // all add their attributes. Nothing removes duplicates, so an
                                // attribute listed both globally and for the entity appears twice.
                                if (!string.IsNullOrEmpty(entity_logicalname) &&
                                    entity_logicalname.ToLowerInvariant()
                                        .Equals(entityLogicalName.ToLowerInvariant()))
                                    excludeEntityAttributesList_nodes.AddRange(
                                        excludeEntitiesList_node.Descendants("excludeentityattributes")
                                            .Descendants("attribute"));
                            }
                        }
                    }

                    // Each attribute element becomes one ExcludeEntityAttribute, in document
                    // order: global entries first, then entity entries.
                    if (excludeEntityAttributesList_nodes != null &&
                        excludeEntityAttributesList_nodes.Count() > 0)
                        excludeEntityAttributesList.AddRange(
                            excludeEntityAttributesList_nodes.Select(
                                item => new ExcludeEntityAttribute(item)));
                }
            }

            return excludeEntityAttributesList;
        }

        #endregion

        #region Get settings document

        /// <summary>
        ///     Get the settings document.
        /// </summary>
        /// <param name="service">
        ///     The organization service.
        /// </param>
        /// <returns>
        ///     The <see cref="XDocument" />.
        /// </returns>
        public static XDocument GetSettingsDocument(IOrganizationService service)
        {
            // This stays null unless a matching web resource with readable content is found, so
            // callers must handle a null document.
            XDocument configXDocument = null;

            // ColumnSet(true) retrieves every column, which includes the content column read
            // below.
            var query = new QueryByAttribute
            {
                EntityName = "webresource",
                ColumnSet = new ColumnSet(true)
            };

            // There is a single equality condition: the web resource name must match this exact
            // string.
            query.Attributes.AddRange("name");
            query.Values.AddRange("ics_RecycleBin/Data/Settings.xml");
            WebResource settingsWebResource = null;


            // Errors from RetrieveMultiple are not caught here and reach the caller. A null
            // service throws a NullReferenceException on this call.
            var entityCollection = service.RetrieveMultiple(query);

            // If more than one web resource has this name, only the first returned record is used.
            if (entityCollection != null && entityCollection.Entities.Count() > 0)
            {
                settingsWebResource = (WebResource)entityCollection.Entities.FirstOrDefault();

                if (settingsWebResource != null)
                {
                    // The content column holds the file as base64 text. A record without content
                    // gives null here, which FromBase64String rejects with an exception.
                    var encodedSettingsBytes =
                        Convert.FromBase64String(GetAttributeValue<string>("content", settingsWebResource));
                    var configXmlDocument = new XmlDocument();
                    // With no resolver, loading the XML cannot fetch external resources referenced
                    // from it, such as external DTDs or entities.
                    configXmlDocument.XmlResolver = null;
                    using (var memoryStream = new MemoryStream(encodedSettingsBytes))
                    {
                        // Loading from the raw bytes lets XmlDocument detect the text encoding
                        // from a byte order mark or the XML declaration.
                        configXmlDocument.Load(memoryStream);
                        // The DOM is converted so the LINQ to XML Descendants queries in the
                        // exclusion readers can run on it.
                        configXDocument = ToXDocument(configXmlDocument);
                    }
                }
            }


            return configXDocument;
        }

        #endregion

        #region Get Serailzed Attributes of entity

        /// <summary>
        ///     Get the serialized Attributes
        /// </summary>
        /// <param name="entity">
        ///     The entity
        /// </param>
        /// <param name="entityMetadata">
        ///     The entity metadata
        /// </param>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        public static string GetSerailzedAttributes(Entity entity, EntityMetadata entityMetadata)
        {
            // An empty string is returned when either argument is null. This differs from the
            // result for an entity with no supported attributes, which is the XML of an empty
            // list.
            var attributeValue = string.Empty;
            if (entity != null && entityMetadata != null)
            {
                // Holds one Objects.Attribute per kept attribute. Each one carries its value as
                // text plus the metadata type code, which GetSerailzedEntityAttributes needs to
                // rebuild the value.
                var attributeList = new List<Objects.Attribute>();

                foreach (var attribute in entity.Attributes)
                {
                    // Names are stored in lower case, so the dictionary built on restore uses
                    // lower-case keys.
                    var attributeName = attribute.Key.ToLowerInvariant();

                    // Metadata is matched without regard to case. An attribute present on the
                    // record but absent from the metadata is skipped without error.
                    var currentEntityAttribute = entityMetadata.Attributes
                        .FirstOrDefault(item => item.LogicalName.ToLowerInvariant().Equals(attribute.Key.ToLowerInvariant()));

                    // Only the type codes listed in the switch are kept. Any other code, for
                    // example Virtual, is dropped from the result.
                    if (currentEntityAttribute != null)
                        switch (currentEntityAttribute.AttributeType.Value)
                        {
                            // Unlike the other cases there is no null check here, so a text
                            // attribute holding null is still stored, with a null AttributeValue.
                            case AttributeTypeCode.String:
                            case AttributeTypeCode.Memo:
                            case AttributeTypeCode.EntityName:
                                attributeList.Add(new Objects.Attribute
                                {
                                    AttributeLogicalName = attributeName,
                                    AttributeTypeCode = currentEntityAttribute.AttributeType,
                                    AttributeValue = GetAttributeValue<string>(attributeName, entity)
                                });
                                break;
                            // Guid.ToString gives the hyphenated form, which the Guid constructor
                            // parses back on restore.
                            case AttributeTypeCode.Uniqueidentifier:
                                var attribute_guidValue = GetAttributeValue<Guid?>(attributeName, entity);
                                if (attribute_guidValue != null)

                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue = attribute_guidValue.ToString()
                                    });
                                break;
                            case AttributeTypeCode.DateTime:

                                // ToString uses the current culture, and the restore uses
                                // DateTime.Parse, also with the current culture. A round trip
                                // therefore needs the same culture on both sides, or parsing may
                                // fail or misread day and month.
                                var attribute_DateTimeValue = GetAttributeValue<DateTime?>(attributeName, entity);
                                if (attribute_DateTimeValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            attribute_DateTimeValue
                                                .ToString()
                                    });
                                }
                                break;
                            // bool.ToString yields "True" or "False", both of which bool.Parse
                            // accepts on restore.
                            case AttributeTypeCode.Boolean:
                                var attribute_boolValue = GetAttributeValue<bool?>(attributeName, entity);
                                if (attribute_boolValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            attribute_boolValue
                                                .ToString()
                                    });
                                }
                                break;
                            case AttributeTypeCode.Customer:
                            case AttributeTypeCode.Lookup:
                            case AttributeTypeCode.Owner:
                                // Lookup values are written as DataContract XML. That XML then
                                // becomes escaped text inside the outer serialized list, and is
                                // deserialized again on restore.
                                var attribute_entityReferenceValue =
                                    GetAttributeValue<EntityReference>(attributeName, entity);
                                if (attribute_entityReferenceValue != null)
                                {

                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            SerializationUtil.Serialize(attribute_entityReferenceValue)
                                    });
                                }

                                break;
                            case AttributeTypeCode.BigInt:
                                // The long is stored as plain digits, for example 9000000000, and
                                // long.Parse reads it back.
                                var attribute_bigIntValue = GetAttributeValue<long?>(attributeName, entity);
                                if (attribute_bigIntValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            attribute_bigIntValue
                                                .ToString()
                                    });
                                }
                                break;
                            case AttributeTypeCode.Integer:
                                var attribute_intValue =
                                    GetAttributeValue<int?>(attributeName, entity);
                                if (attribute_intValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            attribute_intValue
                                                .ToString()
                                    });
                                }
                                break;
                            case AttributeTypeCode.Picklist:
                            case AttributeTypeCode.State:
                            case AttributeTypeCode.Status:
                                // State and status values are OptionSetValue objects in the SDK,
                                // so they are serialized like picklists and restored as
                                // OptionSetValue.
                                var attribute_optionsetValue =
                                    GetAttributeValue<OptionSetValue>(attributeName, entity);
                                if (attribute_optionsetValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            SerializationUtil.Serialize(attribute_optionsetValue)
                                    });
                                }
                                break;
                            case AttributeTypeCode.Decimal:
                            case AttributeTypeCode.Money:

                                // Decimal columns hold a decimal and Money columns hold a Money,
                                // so the decimal read is tried first. For Money the typed read
                                // fails, GetAttributeValue catches that and returns null, and the
                                // fallback supplies Money.Value. For example, Money(12.50m) is
                                // stored as "12.50".
                                var attribute_decimalValue =
                                    GetAttributeValue<decimal?>(attributeName, entity) ?? GetAttributeValue<Money>(attributeName, entity)?.Value;
                                if (attribute_decimalValue != null)
                                {

                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            attribute_decimalValue
                                                .ToString()
                                    });
                                }
                                break;
                            case AttributeTypeCode.Double:

                                // double.ToString uses the current culture, and the restore parses
                                // with the current culture too, so the decimal separator must
                                // match on both sides.
                                var attribute_doubleValue =
                                    GetAttributeValue<double?>(attributeName, entity);
                                if (attribute_doubleValue != null)
                                {
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue = attribute_doubleValue.ToString()
                                    });
                                }
                                break;
                            // A calendar rule collection is kept only when it has at least one
                            // entity. An empty collection is left out entirely, not stored as
                            // empty.
                            case AttributeTypeCode.CalendarRules:

                                var attribute_calanderRuleListValue =
                                    GetAttributeValue<EntityCollection>(attributeName, entity);
                                if (attribute_calanderRuleListValue != null &&
                                    attribute_calanderRuleListValue.Entities.Count() > 0)
                                {

                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            SerializationUtil
                                                .Serialize(
                                                    attribute_calanderRuleListValue)
                                    });
                                }
                                break;
                            case AttributeTypeCode.PartyList:
                                var attribute_partyListValue =
                                    GetAttributeValue<EntityCollection>(attributeName, entity);

                                // As with calendar rules, an empty party list is dropped, so on
                                // restore the attribute is absent rather than empty.
                                if (attribute_partyListValue != null &&
                                    attribute_partyListValue.Entities.Count() > 0)
                                    attributeList.Add(new Objects.Attribute
                                    {
                                        AttributeLogicalName = attributeName,
                                        AttributeTypeCode = currentEntityAttribute.AttributeType,
                                        AttributeValue =
                                            SerializationUtil
                                                .Serialize(
                                                    attribute_partyListValue)
                                    });
                                break;
                        }
                }

                // The whole list is written with DataContractSerializer. Its XML is what
                // GetSerailzedEntityAttributes expects as input.
                attributeValue = SerializationUtil.Serialize(attributeList);
            }

            return attributeValue;
        }
        
        #endregion


        #region Get Serailzed Entity Attributes

        /// <summary>
        /// Get serailzed entity attributes as Collection of key/value pair
        /// </summary>
        /// <param name="serailzedAttributes">
        /// The serailzed attributes
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary{TKey,TValue}"/>.
        /// </returns>
        public static Dictionary<string, object> GetSerailzedEntityAttributes(string serailzedAttributes)
        {
            // The result maps lower-case logical names to values of the SDK types an Entity
            // expects, ready to be copied back onto a record.
            var serailzedEntityAttributes = new Dictionary<string, object>();
            // A null or empty string gives an empty dictionary without calling the deserializer.
            if (!string.IsNullOrEmpty(serailzedAttributes))
            {
                // Malformed XML makes the deserializer throw. Nothing here catches that, so it
                // reaches the caller.
                var deserailizedAttributes =
                    SerializationUtil.DeserializeFromString<List<Objects.Attribute>>(
                        serailzedAttributes);
                 if (deserailizedAttributes != null && deserailizedAttributes.Count() > 0)
                {
                    foreach (var item in deserailizedAttributes)
                    {
                        // Dictionary.Add throws an ArgumentException if the same name appears
                        // twice in the input, so one bad entry ends the whole restore.
                        var attributeLogicalName = item.AttributeLogicalName.ToLowerInvariant();
                         // Reading Value of a null type code throws, so every stored attribute
                         // must carry a type code, as GetSerailzedAttributes always sets one.
                         switch (item.AttributeTypeCode.Value)
                        {
                            case AttributeTypeCode.String:
                            case AttributeTypeCode.Memo:
                            case AttributeTypeCode.EntityName:
                                // A null text value saved by the serializer comes back here as a
                                // null dictionary value.
                                serailzedEntityAttributes.Add(attributeLogicalName, item.AttributeValue);
                                break;
                            case AttributeTypeCode.Uniqueidentifier:
                                // The Guid constructor throws on null or malformed text, unlike
                                // the serializer side, which skipped null GUIDs.
                                serailzedEntityAttributes.Add(attributeLogicalName, new Guid(item.AttributeValue));
                                break;
                            case AttributeTypeCode.DateTime:
                                // The text is parsed with the current culture, mirroring the
                                // culture-dependent ToString used when it was saved.
                                serailzedEntityAttributes.Add(attributeLogicalName, DateTime.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.Boolean:
                                serailzedEntityAttributes.Add(attributeLogicalName,
                                    bool.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.Customer:
                            case AttributeTypeCode.Lookup:
                            case AttributeTypeCode.Owner:
                                var value_EntityReference =
                                    SerializationUtil.DeserializeFromString<EntityReference>(item.AttributeValue);
                                if (value_EntityReference != null)
                                    serailzedEntityAttributes.Add(attributeLogicalName,
                                        value_EntityReference);
                                break;

                            case AttributeTypeCode.BigInt:
                                // The numeric parsers throw FormatException on text they cannot
                                // read, which aborts the restore of every remaining attribute.
                                serailzedEntityAttributes.Add(
                                    attributeLogicalName,
                                    long.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.Integer:
                                serailzedEntityAttributes.Add(
                                    attributeLogicalName,
                                    int.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.Picklist:
                            case AttributeTypeCode.State:
                            case AttributeTypeCode.Status:
                                // A null result from deserializing is skipped, so the attribute is
                                // simply left out of the dictionary.
                                var value_OptionSetValue =
                                    SerializationUtil.DeserializeFromString<OptionSetValue>(
                                        item.AttributeValue);
                                if (value_OptionSetValue != null)
                                    serailzedEntityAttributes.Add(attributeLogicalName,
                                        value_OptionSetValue);
                                break;
                            // Decimal and Money now take separate paths. Money is wrapped back
                            // into a Money object, mirroring the split read used when saving.
                            case AttributeTypeCode.Decimal:
                                serailzedEntityAttributes.Add(
                                    attributeLogicalName,
                                    decimal.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.Money:
                                serailzedEntityAttributes.Add(attributeLogicalName, new Money(decimal.Parse(item.AttributeValue)));
                                break;
                            case AttributeTypeCode.Double:
                                serailzedEntityAttributes.Add(
                                    attributeLogicalName,
                                    double.Parse(item.AttributeValue));
                                break;
                            case AttributeTypeCode.CalendarRules:
                                // Calendar rules and party lists come back as full
                                // EntityCollection objects from their nested DataContract XML.
                                var value_CalendarRules =
                                    SerializationUtil.DeserializeFromString<EntityCollection>(item.AttributeValue);
                                if (value_CalendarRules != null)
                                    serailzedEntityAttributes.Add(attributeLogicalName,
                                        value_CalendarRules);
                                break;
                            case AttributeTypeCode.PartyList:
                                var value_PartyList =
                                    SerializationUtil.DeserializeFromString<EntityCollection>(
                                        item.AttributeValue);
                                if (value_PartyList != null)
                                    serailzedEntityAttributes.Add(attributeLogicalName,
                                        value_PartyList);
                                break;
                        }
                    }
                }
            }
            return serailzedEntityAttributes;
        }
        
        #endregion


        #region Get entity

        /// <summary>
        /// The get entity.
        /// </summary>
        /// <param name="organizationService">
        /// The organization service.
        /// </param>
        /// <param name="entityReference">
        /// The entity reference.
        /// </param>
        /// <returns>
        /// The <see cref="Entity"/>.
        /// </returns>
        public static Entity GetEntity(IOrganizationService organizationService, EntityReference entityReference)
        {
            // Passing null leaves the attributes array null, which the other overload treats as a
            // request for all columns.
            return GetEntity(organizationService, entityReference, null);
        }

        /// <summary>
        /// The get entity.
        /// </summary>
        /// <param name="organizationService">
        /// The organization service.
        /// </param>
        /// <param name="entityReference">
        /// The entity reference.
        /// </param>
        /// <param name="attributes">
        /// The attributes.
        /// </param>
        /// <returns>
        /// The <see cref="Entity"/>.
        /// </returns>
        public static Entity GetEntity(
            IOrganizationService organizationService,
            EntityReference entityReference,
            params string[] attributes)
        {
            Entity retunEntity = null;
            // All columns are the default. Any non-empty attribute list narrows it, for example
            // GetEntity(service, reference, "name") retrieves only name.
            var columnset = new ColumnSet(true);
            if (attributes != null && attributes.Length > 0) columnset = new ColumnSet(attributes);

            // Every exception from the request is swallowed. The caller gets null both for a
            // missing record and for a failed call, and cannot tell the two apart.
            try
            {
                // A null reference or an empty Id returns null without calling the service.
                if (entityReference != null && !entityReference.Id.Equals(Guid.Empty))
                {
                    var response =
                        (RetrieveResponse)
                        organizationService.Execute(new RetrieveRequest { ColumnSet = columnset, Target = entityReference });
                    if (response != null && response.Entity != null) retunEntity = response.Entity;
                }
            }
            catch (Exception)
            {
            }

            return retunEntity;
        }

        #endregion

        #region Get Attributes values

        /// <summary>
        ///     The get attribute value.
        /// </summary>
        /// <param name="attributeName">
        ///     The attribute name.
        /// </param>
        /// <param name="entity">
        ///     The entity.
        /// </param>
        /// <typeparam name="T">
        ///     [T]
        /// </typeparam>
        /// <returns>
        ///     [T] Type
        /// </returns>
        private static T GetAttributeValue<T>(string attributeName, Entity entity)
        {
            // default(T) is null for the reference and nullable types used by the serializer. This
            // is what its null checks test.
            var attrValue = default(T);
            try
            {
                // A missing entity or a missing key returns the default value instead of throwing.
                if (entity != null)
                    if (entity.Contains(attributeName))
                        attrValue = entity.GetAttributeValue<T>(attributeName);
            }
            catch
            {
                // A value of the wrong type makes the SDK cast throw. It is turned into the
                // default here, and the Money fallback in GetSerailzedAttributes depends on this.
                attrValue = default(T);
            }

            // return the attribute value of the specified attribute
            return attrValue;
        }

        #endregion


        #region General Helper Functions

        /// <summary>
        ///     The General helper for converting XML document into XDocument.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document.
        /// </param>
        /// <returns>
        ///     The <see cref="XDocument" />.
        /// </returns>
        private static XDocument ToXDocument(XmlDocument xmlDocument)
        {
            // Null input gives a null result, so callers must check for null.
            XDocument xDocument = null;
            if (xmlDocument != null)
                using (var xmlReader = new XmlNodeReader(xmlDocument))
                {
                    // MoveToContent skips the XML declaration and any leading comments or
                    // whitespace, so loading starts at the root element.
                    xmlReader.MoveToContent();
                    xDocument = XDocument.Load(xmlReader);
                }

            return xDocument;
        }

        #endregion
    }
}
