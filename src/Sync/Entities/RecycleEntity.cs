/*
 * Copies a record into the recycle bin when it is deleted, as long as its entity is not on the
 * exclude list and has a recycle bin configuration record. Execute works out which record is being
 * deleted, redirects deletes of posts to the record the post is about, and skips records already
 * held for the same configuration. RecycleEntityReference then writes one holding row per parent
 * link found through cascading relationships, creates the recycle bin row, attaches the serialized
 * attributes to it as a note and finally stamps a sync time. Both steps look up the configuration
 * record for an entity's logical name through GetRecycleBinEntity.
 */
using LorvoZo.CRM2013.Plugin.RecycleBin.Base;
using LorvoZo.CRM2013.Plugin.RecycleBin.Objects;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper;
using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;
using Exception = System.Exception;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Sync.Entities
{
    public class RecycleEntity : BasePlugin
    {
        public RecycleEntity()
        {

        }

        public RecycleEntity(string unsecureXml, string secureXml)
            : base(unsecureXml, secureXml)
        {

        }

        /// <summary>
        /// Executes the plug-in.
        /// </summary>
        /// <param name="serviceProvider">Dynamics CRM Organization Service Provider.</param>
        /// <remarks>
        /// For improved performance, Microsoft Dynamics CRM caches plug-in instances.
        /// The plug-in's Execute method should be written to be stateless as the constructor
        /// is not called for every invocation of the plug-in. Also, multiple system threads
        /// could execute the plug-in at the same time. All per invocation state information
        /// is stored in the context. This means that you should not use global variables in plug-ins.
        /// </remarks>
        public override void Execute(IServiceProvider serviceProvider)
        {
            // The base Execute has to run first, because context and service below come from it.
            base.Execute(serviceProvider);
            // Deeper calls return without doing anything, which keeps the service calls made here
            // from setting off this logic again without end.
            if (context.Depth > 4)
                return;
            // A configuration error is kept here instead of thrown, so that it leaves through the
            // finally block as an InvalidPluginExecutionException carrying only its message.
            Exception ex = null;
            try
            {
                // A Delete request carries an EntityReference rather than an Entity, so for
                // deletes the first lookup is normally null and the fallback supplies the
                // reference.
                Entity entity = GetInputParameter<Entity>();
                EntityReference entityReference = null;
                if (entity != null)
                    entityReference = entity.ToEntityReference();
                else
                    entityReference = GetInputParameter<EntityReference>();
                if (entityReference != null)
                {
                    // The message name is compared case-insensitively, and every other message
                    // passes through with no effect.
                    if (context.MessageName.ToLowerInvariant().Equals("delete"))
                    {
                        // For a post, the reference is replaced by the post's RegardingObjectId,
                        // so the record the post is about is recycled instead. If the post cannot
                        // be loaded, the post's own reference is kept.
                        if (entityReference.LogicalName.Equals(Post.EntityLogicalName))
                        {
                            Entity postEntity = GetEntity(entityReference);
                            if (postEntity != null)
                                entityReference = (postEntity as Post).RegardingObjectId;
                        }
                        // Exclusion is matched on logical name, ignoring case. An empty or null
                        // list leaves every entity allowed.
                        List<ExcludeEntity> excludeEntities = HelperFunctions.ReteriveExcludeEntites(service, null);
                        bool IsAllowToRecycle = true;
                        if (excludeEntities != null && excludeEntities.Count() > 0)
                        {
                            var excludeEntity = excludeEntities.Where(item => item.EntityLogicalName.ToLowerInvariant().Equals(entityReference.LogicalName.ToLowerInvariant())).FirstOrDefault();
                            if (excludeEntity != null)
                                IsAllowToRecycle = false;
                        }
                        if (IsAllowToRecycle)
                        {
                            // A null result means this entity has no recycle bin configuration
                            // record, which becomes the error that is thrown at the end.
                            EntityReference recyclebinEntityReference = GetRecycleBinEntity(entityReference.LogicalName);
                            if (recyclebinEntityReference != null)
                            {
                                QueryExpression recyclebinQuery = new QueryExpression(ics_recyclebin.EntityLogicalName);
                                recyclebinQuery.ColumnSet = new ColumnSet("ics_entityreferenceid", "ics_recyclebinentityid");
                                // The record id is stored as text, so it is compared here as a
                                // Guid string together with the configuration id.
                                recyclebinQuery.Criteria.AddCondition("ics_entityreferenceid", ConditionOperator.Equal, entityReference.Id.ToString());
                                recyclebinQuery.Criteria.AddCondition("ics_recyclebinentityid", ConditionOperator.Equal, recyclebinEntityReference.Id);
                                var recyclebins = service.RetrieveMultiple(recyclebinQuery);
                                // Any existing row for this record and configuration counts as
                                // already recycled, so a second delete of the same id does not add
                                // another copy.
                                bool IsRecyleBinExists = recyclebins != null && recyclebins.Entities.Count() > 0;
                                if (!IsRecyleBinExists)
                                    RecycleEntityReference(entityReference, recyclebinEntityReference);
                            }
                            else
                                ex = new Exception("Recycle Bin entity configuration not found. Please publish all and try again");
                        }
                    }
                }
            }
            catch (FaultException<OrganizationServiceFault> orgServiceFault)
            {
                // Service faults and all other exceptions are passed to ThrowException with a
                // source tag and a short label.
                ThrowException("RecycleBin.RecycleEntity", "Fault Exception Occured", orgServiceFault);
            }
            catch (Exception exc)
            {
                ThrowException("RecycleBin.RecycleEntity", "Exception Occured", exc);
            }
            finally
            {
                // Runs after the try block, even when that block returned normally, so a stored
                // configuration error is raised here outside the catch blocks.
                if (ex != null)
                    throw new InvalidPluginExecutionException(ex.Message);
            }
        }

        /// <summary>
        /// Creates holding rows, then the recycle bin row, then the note, then the sync-time
        /// update, in that order. Nothing is written when the reference is null or GetEntity
        /// returns null, so the record has to be readable at the moment this runs.
        /// </summary>
        private void RecycleEntityReference(EntityReference entityReference, EntityReference recycleBinEntityId)
        {
            if (entityReference != null)
            {
                Entity entity = GetEntity(entityReference);
                if (entity != null)
                {
                    // Relationships from both sides of the entity are merged, and only those kept
                    // by ValidateParentalRelationshipType are followed.
                    List<OneToManyRelationshipMetadata> entityRelationships = new List<OneToManyRelationshipMetadata>();
                    EntityMetadata entityMetadata = GetEntityMetadata(entityReference.LogicalName);
                    entityRelationships.AddRange(entityMetadata.OneToManyRelationships);
                    entityRelationships.AddRange(entityMetadata.ManyToOneRelationships);
                   
                    foreach (var item in entityRelationships.Where(item => ValidateParentalRelationshipType(item)))
                    {
                        // A relationship whose referencing attribute holds no reference on this
                        // record is skipped.
                        EntityReference referncingEntityReference = GetAttributeValue<EntityReference>(item.ReferencingAttribute, entity);
                        if (referncingEntityReference != null)
                        {
                            // These configuration lookups can return null, and the holding rows
                            // then store a null reference for that side.
                            EntityReference referncingRecycleBinEntity = GetRecycleBinEntity(item.ReferencingEntity);
                            EntityReference referncedRecycleBinEntity = GetRecycleBinEntity(item.ReferencedEntity);
                            // Only the referenced attribute is requested, since the matching
                            // records are needed just for their ids.
                            QueryExpression referncedEntityQuery = new QueryExpression(item.ReferencedEntity);
                            referncedEntityQuery.ColumnSet = new ColumnSet(item.ReferencedAttribute);
                            referncedEntityQuery.Criteria.AddCondition(item.ReferencedAttribute, ConditionOperator.Equal, referncingEntityReference.Id);
                            var referncedEntities = service.RetrieveMultiple(referncedEntityQuery);
                            if (referncedEntities != null && referncedEntities.Entities.Count() > 0)
                            {
                                foreach (var referncedEntity in referncedEntities.Entities)
                                {
                                    // One holding row is written per matching record. Each row
                                    // keeps both ids as text together with the configuration of
                                    // each entity, and is named with the current time.
                                    ics_recyclebinholding recyclebinHolding = new ics_recyclebinholding()
                                    {
                                        ics_name = string.Format("Recycle Bin Holding {0}", DateTime.Now.ToString()),
                                        ics_ReferencedEntityReferenceId = referncedEntity.Id.ToString(),
                                        ics_ReferencedRecycleBinEntityId = referncedRecycleBinEntity,
                                        ics_ReferencingEntityReferenceId = entityReference.Id.ToString(),
                                        ics_ReferencingRecycleBinEntityId = referncingRecycleBinEntity
                                    };
                                    service.Create(recyclebinHolding);
                                }
                            }

                        }
                    }
                    // The row is named after the value of the entity's primary name attribute on
                    // the deleted record.
                    ics_recyclebin recyclebin = new ics_recyclebin()
                    {
                        ics_name = GetAttributeValue<string>(entityMetadata.PrimaryNameAttribute, entity),
                        ics_RecycleBinEntityId = recycleBinEntityId,
                        ics_EntityReferenceId = entityReference.Id.ToString()
                    };
                    Guid recycleId = service.Create(recyclebin);
                    // The note is attached only when the create returned a non-empty id.
                    if (!recycleId.Equals(Guid.Empty))
                    {
                        string serializedEntity = HelperFunctions.GetSerailzedAttributes(entity, entityMetadata);
                        Annotation annotation = new Annotation()
                        {
                            Subject = string.Format("Recycle Bin Serialized Entity {0}", DateTime.Now.ToString()),
                            FileName = string.Format("recyclebin_{0}.xml", recycleId.ToString()),
                            DocumentBody = Convert.ToBase64String(new UnicodeEncoding().GetBytes(serializedEntity)),
                            MimeType = "application/xml",
                            ObjectId = new EntityReference(ics_recyclebin.EntityLogicalName, recycleId),
                            ObjectTypeCode = ics_recyclebin.EntityLogicalName
                        };
                        service.Create(annotation);
                    }
                    // A new object holding only the id and the sync time is sent, so the update
                    // changes just that one field and takes place after the note is created.
                    recyclebin = new ics_recyclebin()
                    {
                        ics_recyclebinId = recycleId,
                        ics_SyncDateTime = DateTime.Now
                    };
                    service.Update(recyclebin);
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty name or when no configuration matches. If several
        /// match, the first one returned is used.
        /// </summary>
        private EntityReference GetRecycleBinEntity(string entityLogicalName)
        {
            EntityReference entityReference = null;
            if (!string.IsNullOrEmpty(entityLogicalName))
            {
                QueryExpression recyclebinEntityQuery = new QueryExpression(ics_recyclebinentity.EntityLogicalName);
                recyclebinEntityQuery.ColumnSet = new ColumnSet("ics_logicalname");
                recyclebinEntityQuery.Criteria.AddCondition("ics_logicalname", ConditionOperator.Equal, entityLogicalName);
                var recyclebinEntities = service.RetrieveMultiple(recyclebinEntityQuery);
                if (recyclebinEntities != null && recyclebinEntities.Entities.Count() > 0)
                    entityReference = recyclebinEntities.Entities.FirstOrDefault().ToEntityReference();
            }
            return entityReference;
        }

        private T GetInputParameter<T>()
        {
            T output = default(T);
            // Returns the first input parameter value whose type is T, or default(T) when the
            // collection is null or empty or none of its values match.
            if (context.InputParameters != null && context.InputParameters.Count() > 0)
            {
                output = (from item in context.InputParameters
                          where item.Value is T
                          select (T)item.Value).FirstOrDefault();
            }
            return output;
        }

       
        /// <summary>
        /// Accepts only relationships that cascade on delete and whose security type is Append or
        /// ParentChild. A null relationship is rejected.
        /// </summary>
        private bool ValidateParentalRelationshipType(OneToManyRelationshipMetadata oneToManyRelationshipMetadata)
        {
            bool isValidRelationship = false;
            if (oneToManyRelationshipMetadata != null)
            {
                if (oneToManyRelationshipMetadata.CascadeConfiguration.Delete == CascadeType.Cascade
                    && (oneToManyRelationshipMetadata.SecurityTypes.Value == Microsoft.Xrm.Sdk.Metadata.SecurityTypes.Append
                    || oneToManyRelationshipMetadata.SecurityTypes.Value == Microsoft.Xrm.Sdk.Metadata.SecurityTypes.ParentChild))
                {
                    isValidRelationship = true;
                }
            }
            return isValidRelationship;
        }        
    }
}
