// A stand-in for the Dynamics CRM server's metadata: the entities the recycle bin's jobs touch, with their
// display names, primary attributes, type codes, attribute types and relationships.

using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Metadata;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Stubs
{
    /// <summary>
    /// Stand-in for the CRM server's entity metadata.
    /// </summary>
    public static class StandInMetadata
    {
        public static Dictionary<string, EntityMetadata> Create()
        {
            var entities = new[]
            {
                Entity("account", "Account", 1, "name",
                    Attribute("name", AttributeTypeCode.String), Attribute("revenue", AttributeTypeCode.Money),
                    Attribute("accountcategorycode", AttributeTypeCode.Picklist), Attribute("primarycontactid", AttributeTypeCode.Lookup)),
                Entity("contact", "Contact", 2, "fullname",
                    Attribute("fullname", AttributeTypeCode.String), Attribute("parentcustomerid", AttributeTypeCode.Customer)),
                Entity("post", "Post", 8000, "text",
                    Attribute("text", AttributeTypeCode.Memo), Attribute("regardingobjectid", AttributeTypeCode.Lookup)),
                Entity("annotation", "Note", 5, "subject",
                    Attribute("subject", AttributeTypeCode.String), Attribute("filename", AttributeTypeCode.String),
                    Attribute("documentbody", AttributeTypeCode.Memo), Attribute("mimetype", AttributeTypeCode.String),
                    Attribute("objectid", AttributeTypeCode.Lookup), Attribute("objecttypecode", AttributeTypeCode.EntityName)),
                Entity("webresource", "Web Resource", 9333, "name",
                    Attribute("name", AttributeTypeCode.String), Attribute("content", AttributeTypeCode.Memo)),
                Entity("bulkdeleteoperation", "Bulk Delete Operation", 4424, "name",
                    Attribute("name", AttributeTypeCode.String), Attribute("asyncoperationid", AttributeTypeCode.Lookup)),
                Entity("ics_recyclebin", "Recycle Bin", 10013, "ics_name",
                    Attribute("ics_name", AttributeTypeCode.String), Attribute("ics_recyclebinentityid", AttributeTypeCode.Lookup),
                    Attribute("ics_entityreferenceid", AttributeTypeCode.String), Attribute("ics_parentrecyclebinid", AttributeTypeCode.Lookup),
                    Attribute("ics_syncdatetime", AttributeTypeCode.DateTime)),
                Entity("ics_recyclebinentity", "Recycle Bin Entity", 10014, "ics_name",
                    Attribute("ics_name", AttributeTypeCode.String), Attribute("ics_logicalname", AttributeTypeCode.String),
                    Attribute("ics_primaryidattribute", AttributeTypeCode.String), Attribute("ics_primarynameattribute", AttributeTypeCode.String),
                    Attribute("ics_typecode", AttributeTypeCode.Integer)),
                Entity("ics_recyclebinholding", "Recycle Bin Holding", 10016, "ics_name",
                    Attribute("ics_name", AttributeTypeCode.String),
                    Attribute("ics_referencedentityreferenceid", AttributeTypeCode.String), Attribute("ics_referencedrecyclebinentityid", AttributeTypeCode.Lookup),
                    Attribute("ics_referencingentityreferenceid", AttributeTypeCode.String), Attribute("ics_referencingrecyclebinentityid", AttributeTypeCode.Lookup)),
                Entity("ics_recyclebinlog", "Recycle Bin Log", 10017, "ics_name",
                    Attribute("ics_name", AttributeTypeCode.String), Attribute("ics_subject", AttributeTypeCode.String),
                    Attribute("ics_alertcode", AttributeTypeCode.String), Attribute("ics_description", AttributeTypeCode.Memo),
                    Attribute("ics_messagetype", AttributeTypeCode.Picklist), Attribute("ics_recyclebinid", AttributeTypeCode.Lookup)),
                Entity("ics_recyclebinjob", "Recycle Bin Job", 10019, "ics_name",
                    Attribute("ics_name", AttributeTypeCode.String), Attribute("ics_jobtype", AttributeTypeCode.Picklist),
                    Attribute("ics_input", AttributeTypeCode.Memo), Attribute("ics_output", AttributeTypeCode.Memo))
            }.ToDictionary(entity => entity.LogicalName);
            // a contact under an account is its child: deleting the account deletes the contact
            Relate(entities, "contact_customer_accounts", "account", "contact", "parentcustomerid", CascadeType.Cascade, SecurityTypes.ParentChild);
            // an account's primary contact is only a reference
            Relate(entities, "account_primary_contact", "contact", "account", "primarycontactid", CascadeType.RemoveLink, SecurityTypes.None);
            return entities;
        }

        private static EntityMetadata Entity(string logicalName, string displayName, int objectTypeCode, string primaryNameAttribute, params AttributeMetadata[] attributes)
        {
            var entityMetadata = new EntityMetadata { LogicalName = logicalName, DisplayName = new Label(displayName, 1033) };
            Set(entityMetadata, "ObjectTypeCode", objectTypeCode);
            Set(entityMetadata, "PrimaryIdAttribute", logicalName + "id");
            Set(entityMetadata, "PrimaryNameAttribute", primaryNameAttribute);
            Set(entityMetadata, "Attributes", new[]
            {
                Attribute(logicalName + "id", AttributeTypeCode.Uniqueidentifier), Attribute("createdon", AttributeTypeCode.DateTime),
                Attribute("statecode", AttributeTypeCode.State), Attribute("statuscode", AttributeTypeCode.Status)
            }.Concat(attributes).ToArray());
            // ManyToManyRelationships is never set and stays null, where CRM returns an array; the
            // one-to-many relationships are only the two that Create adds.
            Set(entityMetadata, "OneToManyRelationships", new OneToManyRelationshipMetadata[0]);
            Set(entityMetadata, "ManyToOneRelationships", new OneToManyRelationshipMetadata[0]);
            return entityMetadata;
        }

        private static AttributeMetadata Attribute(string logicalName, AttributeTypeCode attributeType)
        {
            // Every attribute is a plain AttributeMetadata, where CRM returns typed subclasses
            // such as LookupAttributeMetadata, so casts to them fail and a lookup here carries no
            // Targets.
            var attributeMetadata = new AttributeMetadata { LogicalName = logicalName };
            Set(attributeMetadata, "AttributeType", attributeType);
            return attributeMetadata;
        }

        private static void Relate(Dictionary<string, EntityMetadata> entities, string schemaName, string referencedEntity, string referencingEntity,
            string referencingAttribute, CascadeType delete, SecurityTypes securityTypes)
        {
            var relationship = new OneToManyRelationshipMetadata
            {
                SchemaName = schemaName,
                ReferencedEntity = referencedEntity,
                ReferencedAttribute = referencedEntity + "id",
                ReferencingEntity = referencingEntity,
                ReferencingAttribute = referencingAttribute,
                CascadeConfiguration = new CascadeConfiguration { Delete = delete },
                SecurityTypes = securityTypes
            };
            Set(entities[referencedEntity], "OneToManyRelationships", entities[referencedEntity].OneToManyRelationships.Concat(new[] { relationship }).ToArray());
            Set(entities[referencingEntity], "ManyToOneRelationships", entities[referencingEntity].ManyToOneRelationships.Concat(new[] { relationship }).ToArray());
        }

        /// <summary>
        /// Sets a metadata property whose setter the SDK keeps internal.
        /// </summary>
        private static void Set(object metadata, string propertyName, object value)
        {
            metadata.GetType().GetProperty(propertyName).SetValue(metadata, value);
        }
    }
}
