/*
 * Recreates deleted CRM records from recycle bin records. Each recycle bin record has a note
 * attachment holding the base64 UTF-16 serialization of the original attributes; these are
 * decoded, filtered by the configured exclusions and recreated under the original primary id, then
 * given their saved state and status. RestoreRecycleBinEnties is the entry point and calls
 * RestorRecylceBinEntity for each requested id, which recursively restores a parent recycle bin
 * first. Results collect in a shared per-instance list so a record already restored as a parent is
 * not created again, and successful recycle bin records are deleted at the end. Each attempt also
 * writes an ics_recyclebinlog record.
 */
using LorvoZo.CRM2013.Plugin.RecycleBin.Constants;
using LorvoZo.CRM2013.Plugin.RecycleBin.Objects;
using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Exception = System.Exception;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin
{
    /// <summary>
    /// Instance state is only per-instance caches and accumulated results, so one instance should
    /// serve one restore batch or the cached results will make later calls return earlier outcomes.
    /// </summary>
    public class RestoreRecycleBin
    {
        /// <summary>
        /// Metadata cache filled by GetEntityMetadata, so each entity type's RetrieveEntity call
        /// happens at most once per instance.
        /// </summary>
        private List<EntityMetadata> entityMetadata = null;
        private IOrganizationService service = null;
        /// <summary>
        /// Loaded lazily on first use through SettingsDocument and then reused for every exclusion
        /// lookup.
        /// </summary>
        private XDocument settingsDocument = null;
        /// <summary>
        /// Cache of entity configuration records already fetched by GetRecycleBinEntity, keyed by
        /// their Id.
        /// </summary>
        private List<ics_recyclebinentity> recycleBinEntites = null;
        /// <summary>
        /// Every result produced in this instance, both top-level and parent restores; it backs the
        /// duplicate check and the final delete pass.
        /// </summary>
        private List<RestoreEntity> restoredParentEntity = null;

        public RestoreRecycleBin(IOrganizationService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Lazily created so callers never see null, whichever method touches the list first.
        /// </summary>
        private List<RestoreEntity> RestoredParentEntity
        {
            get
            {
                if (restoredParentEntity == null)
                    restoredParentEntity = new List<RestoreEntity>();
                return restoredParentEntity;
            }
        }

        /// <summary>
        /// Fetched from the service only on first access; a null result from HelperFunctions would
        /// be fetched again on the next access.
        /// </summary>
        private XDocument SettingsDocument
        {
            get
            {
                if (settingsDocument == null)
                    settingsDocument = HelperFunctions.GetSettingsDocument(service);
                return settingsDocument;
            }
        }

        /// <summary>
        /// Lazily created backing list for the metadata cache searched by GetEntityMetadata.
        /// </summary>
        private List<EntityMetadata> EntityMetadata
        {
            get
            {
                if (entityMetadata == null)
                    entityMetadata = new List<EntityMetadata>();
                return entityMetadata;
            }
        }

        #region Public Methods
        /// <summary>
        /// Returns one result per input item, in input order; a null or empty input returns an
        /// empty list and deletes nothing.
        /// </summary>
        public List<RestoreEntity> RestoreRecycleBinEnties(List<RestoreEntity> restoreEntities)
        {
            var restoreEntityResult = new List<RestoreEntity>();
            if (restoreEntities != null && restoreEntities.Count() > 0)
            {
                foreach (var item in restoreEntities)
                {
                    // If the record cannot be loaded as an ics_recyclebin, the cast below yields
                    // null and the restore returns null, which becomes a failure result.
                    var entityBase = HelperFunctions.GetEntity(service, new EntityReference(ics_recyclebin.EntityLogicalName, item.RecycleBinId));
                    var entityResult = RestorRecylceBinEntity(entityBase as ics_recyclebin);
                    // Keeps the output aligned with the input so each requested id has an entry,
                    // even when no record was found.
                    if (entityResult == null)
                        entityResult = new RestoreEntity { Success = false, Message = string.Format("Unable to find Recycle Bin record with Id: {0}", item.RecycleBinId) };
                    restoreEntityResult.Add(entityResult);
                    // Adding top-level results too lets a later item that names this one as its
                    // parent reuse the result instead of recreating the record.
                    RestoredParentEntity.Add(entityResult);
                }
                //Delete Recylce Bins
                if (restoreEntityResult != null && restoreEntityResult.Count() > 0)
                {
                    // Only results that succeeded and produced a created record cause a delete.
                    // The same result can sit in both lists and a parent can be added more than
                    // once, so Distinct makes each recycle bin id get deleted once.
                    restoreEntityResult.Concat(RestoredParentEntity).Where(item => (item.Success && item.EntityReference != null)).Select(item => item.RecycleBinId).Distinct().ToList().ForEach(recycleBinId => service.Delete(ics_recyclebin.EntityLogicalName, recycleBinId));
                }
            }
            return restoreEntityResult;
        }
        #endregion

        /// <summary>
        /// Returns null only when recycleBin is null; otherwise the finally block makes sure a
        /// result exists and writes a log entry for it.
        /// </summary>
        private RestoreEntity RestorRecylceBinEntity(ics_recyclebin recycleBin)
        {
            EntityReference createdEntity = null;
            Exception exception = null;
            string message = string.Empty;
            bool success = false;
            RestoreEntity restoreEntityResult = null;
            if (recycleBin != null)
            {
                string recycleBinName = recycleBin.ics_name;
                // The display name falls back to the record Id so messages always identify the
                // recycle bin.
                if (string.IsNullOrEmpty(recycleBinName))
                    recycleBinName = recycleBin.Id.ToString();
                try
                {
                    //Check Parent Child RestoredParentEntity
                    restoreEntityResult = RestoredParentEntity.FirstOrDefault(item => item.RecycleBinId.Equals(recycleBin.Id));
                    if (restoreEntityResult == null)
                    {
                        //Validate Recycle Bin State Code
                        if (recycleBin.statecode.HasValue)
                        {
                            // A record with no statecode skips the restore and gets the fixed
                            // invalid-state message.
                            var recycleBinState = recycleBin.statecode.Value;
                            // Resolved through the per-instance cache, so many recycle bins of one
                            // entity type cost one configuration query.
                            var recycleBinEntity = GetRecycleBinEntity(recycleBin.ics_RecycleBinEntityId);
                            // Restore goes ahead only when the recycle bin is active and its
                            // entity configuration exists; the else branch reports the missing
                            // configuration before the inactive state.
                            if (recycleBinState == ics_recyclebinentityState.Active && recycleBinEntity != null)
                            {

                                // The parent is restored first, recursively, so a child record
                                // that refers to it can be created after it exists.
                                var parentRecycleBinId = recycleBin.ics_ParentRecycleBinId;
                                if (parentRecycleBinId != null)
                                {
                                    // If the parent record cannot be loaded, the parent result
                                    // stays null and only a message is recorded; the child's
                                    // restore still goes ahead.
                                    var parentBase = HelperFunctions.GetEntity(service, new EntityReference(ics_recyclebin.EntityLogicalName, parentRecycleBinId.Id));
                                    RestoreEntity parentResult = null;
                                    if (parentBase != null)
                                        parentResult = RestorRecylceBinEntity(parentBase as ics_recyclebin);
                                    if (parentResult != null)
                                        RestoredParentEntity.Add(parentResult);
                                    else
                                        message = string.Format("Unable to find parent Recycle Bin record with Id: {0}", parentRecycleBinId.Id);
                                }
                                {
                                    //Get Recyle Bin Attachment
                                    var annotation = GetRecycleBinAnnotation(recycleBin.ToEntityReference());
                                    // Without the attachment there is nothing to recreate, so the
                                    // record fails with the attachment message.
                                    if (annotation != null)
                                    {
                                        string entityLogicalName = recycleBinEntity.ics_LogicalName;
                                        // The note body is base64 text; its bytes are decoded as
                                        // UTF-16 (UnicodeEncoding) to get the serialized attribute
                                        // string.
                                        string attributesSerailzed = new UnicodeEncoding().GetString(Convert.FromBase64String(annotation.DocumentBody));
                                        // Produces a dictionary of attribute name to value; an
                                        // empty or null result ends the restore with the
                                        // serialization message.
                                        var attributes = HelperFunctions.GetSerailzedEntityAttributes(attributesSerailzed);
                                        if (attributes != null && attributes.Count() > 0)
                                        {
                                            //Reterive Entity state and status 
                                            var state = GetAttributeValue<OptionSetValue>("statecode", attributes);
                                            var status = GetAttributeValue<OptionSetValue>("statuscode", attributes);
                                            var keys = new List<string>();
                                            //Other Entity attributes to exclude
                                            var excludedAttributes = new List<ExcludeEntityAttribute>();
                                            // The exclusion list comes from the settings document
                                            // for this entity's logical name.
                                            excludedAttributes.AddRange(HelperFunctions.ReteriveExcludeEntityAttributes(service, SettingsDocument, entityLogicalName));
                                            if (excludedAttributes != null && excludedAttributes.Count() > 0)
                                            {
                                                foreach (var attributeLogicalName in excludedAttributes.Select(item => item.AttributeLogicalName))
                                                {
                                                    // Matching is case-insensitive, and names are stored
                                                    // lower-cased in keys so each excluded name is
                                                    // listed once.
                                                    var validAttribute = attributes.FirstOrDefault(item => item.Key.ToLowerInvariant().Equals(attributeLogicalName.ToLowerInvariant()));
                                                    // KeyValuePair is a struct, so FirstOrDefault
                                                    // returns a pair with a null key when nothing
                                                    // matches; comparing with default separates found
                                                    // from not found.
                                                    if ((!validAttribute.Equals(default(KeyValuePair<string, object>))) &&
                                                        !keys.Contains(attributeLogicalName.ToLowerInvariant()))
                                                        keys.Add(attributeLogicalName.ToLowerInvariant());
                                                }
                                            }
                                            //Entity Primary Attributes
                                            var primaryId = Guid.Empty;
                                            // Metadata supplies the primary id attribute name; if
                                            // it cannot be retrieved, primaryId stays Guid.Empty
                                            // and the created record gets a new id.
                                            var entityMetadata = GetEntityMetadata(entityLogicalName);
                                            if (entityMetadata != null)
                                            {
                                                // The original primary key, taken from the
                                                // serialized attributes, so the restored record
                                                // keeps its old Id.
                                                primaryId = GetAttributeValue<Guid>(entityMetadata.PrimaryIdAttribute, attributes);
                                                // The primary id name is added to keys so it is
                                                // removed from the attribute set and only passed as
                                                // the entity Id.
                                                if (!keys.Contains(entityMetadata.PrimaryIdAttribute))
                                                    keys.Add(entityMetadata.PrimaryIdAttribute);
                                            }
                                            if (excludedAttributes != null && excludedAttributes.Count() > 0)
                                            {
                                                keys.Where(item => attributes.ContainsKey(item)).ToList().ForEach(item => attributes.Remove(item));
                                            }
                                            //Create Restore Entity
                                            var createEntity = new Entity(entityLogicalName);
                                            // With Guid.Empty here the platform assigns a fresh Id
                                            // on Create.
                                            createEntity.Id = primaryId;
                                            //Set Attributes
                                            foreach (KeyValuePair<string, object> pair in attributes)
                                            {
                                                // Keys are lower-cased to match CRM logical names;
                                                // if two serialized keys differ only in case, the
                                                // later value overwrites the earlier one.
                                                string key = pair.Key.ToLowerInvariant();
                                                if (createEntity.Contains(key))
                                                    createEntity[key] = pair.Value;
                                                else
                                                    createEntity.Attributes.Add(key, pair.Value);
                                            }
                                            //perform entity restore
                                            var restoreResult = service.Create(createEntity);
                                            // Create returns the new record's Id, and only a
                                            // non-empty Id counts as success.
                                            if (!restoreResult.Equals(Guid.Empty))
                                            {
                                                success = true;
                                                message = string.Format("Recycle Bin ({0}) successfully restored", recycleBinName);
                                                // The reference is what the caller uses to tell that
                                                // a record exists and that the recycle bin record
                                                // can be deleted.
                                                createdEntity = new EntityReference(entityLogicalName, restoreResult);
                                                //Set status and statecode
                                                if (state != null && status != null)
                                                    SetEntityStateStatus(createdEntity, state.Value, status.Value);
                                            }
                                            else
                                                message = string.Format("Recycle Bin ({0}): Unable to restore entity", recycleBinName);
                                        }
                                        else
                                            message = string.Format("Recycle Bin ({0}): Unable to reterive serailzed attributes", recycleBinName);
                                    }
                                    else
                                        message = string.Format("Recycle Bin ({0}) attribute attachment missing or deleted", recycleBinName);
                                }
                            }
                            else
                            {
                                // Covers both causes of skipping the restore, giving the missing
                                // configuration priority when both apply.
                                if (recycleBinEntity == null)
                                    message = string.Format("Recycle Bin ({0}): Unable to find Entity configuration", recycleBinName);
                                else
                                    message = string.Format("Recycle Bin ({0}) must be in active mode to be restored", recycleBinName);
                            }
                        }
                        else
                            message = "Invalid Recycle Bin state code";
                    }
                }
                catch (Exception exc)
                {
                    // Any error during the restore, including the Create call, lands here; success
                    // stays false and the full message includes stack traces.
                    message = GetMessageFromException(exc, "RestoreRecycleBin.RestorRecylceBinEntity").ToString();
                    exception = exc;
                }
                finally
                {
                    // Runs on every path, so a fresh result is built from the collected success,
                    // message, reference and exception whenever no cached one was found.
                    if (restoreEntityResult == null)
                    {
                        restoreEntityResult = new RestoreEntity
                        {
                            RecycleBinId = recycleBin.Id,
                            Success = success,
                            Message = message,
                            EntityReference = createdEntity,
                            Exception = CreateException(exception)
                        };
                    }
                    if (restoreEntityResult != null)
                    {
                        // A cached result reaching this point is logged again for this recycle
                        // bin.
                        if (restoreEntityResult.Success)
                            CreateRecycleBinLog(recycleBin, "RestoreRecycleBin.Success", AlertCode.SYSTEM_SUCCESS_MESSAGE_CODE, message, ics_messagetype.INFO);
                        else
                        {
                            // Failures caused by an exception get an exception-type log; other
                            // failures, such as a missing attachment, get an information log with
                            // the message.
                            if (restoreEntityResult.Exception != null)
                                CreateRecycleBinLog(recycleBin, "RestoreRecycleBin.Error", exception);
                            else
                                CreateRecycleBinLog(recycleBin, "RestoreRecycleBin.Information", AlertCode.SYSTEM_INFO_MESSAGE_CODE, message, ics_messagetype.INFO);
                        }
                    }
                }
            }
            return restoreEntityResult;
        }

        #region Private Methods

        /// <summary>
        /// Returns the newest note attached to the recycle bin record, or null when there is none
        /// or the reference is null.
        /// </summary>
        private Annotation GetRecycleBinAnnotation(EntityReference recycleBinId)
        {
            Annotation annotation = null;
            if (recycleBinId != null)
            {
                //Get Recycle Bin attachment
                var annotationQuery = new QueryExpression(Annotation.EntityLogicalName);
                // Only the columns needed for decoding are fetched; documentbody holds the base64
                // payload.
                annotationQuery.ColumnSet = new ColumnSet("subject", "filename", "documentbody");
                annotationQuery.Criteria.AddCondition("objectid", ConditionOperator.Equal, recycleBinId.Id);
                // Sorting by createdon descending makes the latest attachment win when several
                // notes exist.
                annotationQuery.Orders.Add(new OrderExpression("createdon", OrderType.Descending));
                var annotationResult = service.RetrieveMultiple(annotationQuery);
                if (annotationResult != null && annotationResult.Entities.Count() > 0)
                    annotation = (annotationResult.Entities.FirstOrDefault() as Annotation);
            }
            return annotation;
        }

        /// <summary>
        /// Looks up the entity configuration record for a recycle bin, first in the instance cache
        /// and then through a query; returns null when the reference is null or no record matches.
        /// </summary>
        private ics_recyclebinentity GetRecycleBinEntity(EntityReference recycleBinEntityId)
        {
            ics_recyclebinentity recycleBinEntity = null;
            // Created on first call so the cache lookup below never sees null.
            if (recycleBinEntites == null)
                recycleBinEntites = new List<ics_recyclebinentity>();
            if (recycleBinEntityId != null)
            {
                // Only found records are cached, so a missing configuration is queried again on
                // each request.
                recycleBinEntity = recycleBinEntites.FirstOrDefault(item => item.Id.Equals(recycleBinEntityId.Id));
                if (recycleBinEntity == null)
                {
                    //Get Recycle Bin Entity
                    var entityConfigurationQuery = new QueryExpression(ics_recyclebinentity.EntityLogicalName);
                    entityConfigurationQuery.ColumnSet = new ColumnSet("ics_logicalname", "ics_primaryidattribute", "ics_primarynameattribute", "ics_typecode");
                    entityConfigurationQuery.Criteria.AddCondition("ics_recyclebinentityid", ConditionOperator.Equal, recycleBinEntityId.Id);
                    var entityConfigurationResult = service.RetrieveMultiple(entityConfigurationQuery);
                    if (entityConfigurationResult != null && entityConfigurationResult.Entities.Count() > 0)
                    {
                        recycleBinEntity = (entityConfigurationResult.Entities.FirstOrDefault() as ics_recyclebinentity);
                        recycleBinEntites.Add(recycleBinEntity);
                    }
                }
            }
            return recycleBinEntity;
        }

        /// <summary>
        /// Applies the saved state and status after creation, because Create does not take them.
        /// Any error is caught and ignored, so the restore still counts as successful.
        /// </summary>
        private void SetEntityStateStatus(EntityReference entityReference, int state, int status)
        {
            try
            {
                OrganizationRequest oRequest = new OrganizationRequest();
                // The generic SetState message takes the target as EntityMoniker and the two codes
                // as OptionSetValues.
                oRequest.RequestName = "SetState";
                oRequest["EntityMoniker"] = entityReference;
                oRequest["State"] = new OptionSetValue(state);
                oRequest["Status"] = new OptionSetValue(status);
                service.Execute(oRequest);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns a runtime exception into the result's own exception object; the message is built
        /// with stack traces and inner exception messages, and null input gives null.
        /// </summary>
        private Objects.Exception CreateException(Exception exception)
        {
            Objects.Exception exceptionResult = null;
            if (exception != null)
            {
                var message = GetMessageFromException(exception, "RestoreRecycleBin.Log.CreateException");
                exceptionResult = new Objects.Exception
                {
                    HelpLink = exception.HelpLink,
                    Message = message.ToString(),
                    Source = exception.Source,
                    StackTrace = exception.StackTrace
                };
            }
            return exceptionResult;
        }

        /// <summary>
        /// Error log variant: the message leaves out stack traces and is logged with the exception
        /// alert code and message type.
        /// </summary>
        private void CreateRecycleBinLog(ics_recyclebin recycleBin, string title, Exception exception)
        {
            // The subject is fixed; the exception details go into the description.
            var subject = "A system error occurred while recycling entity record ...";
            StringBuilder message = GetMessageFromException(exception, "RestoreRecycleBin.CreateRecycleBinLog", false);
            CreateRecycleBinLog(recycleBin, subject, AlertCode.SYSTEM_EXCEPTION_MESSAGE_CODE, message.ToString(), ics_messagetype.EXCEPTION);
        }

        /// <summary>
        /// Writes one log record linked to the recycle bin; nothing is written when recycleBin is
        /// null.
        /// </summary>
        private void CreateRecycleBinLog(ics_recyclebin recycleBin, string subject, string alertCode, string description, ics_messagetype messageType)
        {
            if (recycleBin != null)
            {
                // The log name carries the local time of the server that runs this code.
                var recycleBinLog = new ics_recyclebinlog
                {
                    ics_name = string.Format("Recycle Bin log @ {0}", DateTime.Now.ToString()),
                    ics_Subject = subject,
                    ics_AlertCode = alertCode,
                    ics_Description = description,
                    ics_MessageType = new OptionSetValue((int)messageType),
                    ics_RecycleBinId = recycleBin.ToEntityReference(),
                };
                service.Create(recycleBinLog);
            }
        }

        /// <summary>
        /// Case-insensitive lookup in the serialized attributes; returns default(T) when the
        /// dictionary is empty or the key is missing.
        /// </summary>
        private T GetAttributeValue<T>(string attributeName, Dictionary<string, object> attributes)
        {
            T result = default(T);
            if (attributes != null && attributes.Count() > 0)
            {
                var attribute = attributes.FirstOrDefault(item => item.Key.ToLowerInvariant().Equals(attributeName.ToLowerInvariant()));
                // A found value is cast directly to T; a value of another type throws, which the
                // restore's catch reports as a failure.
                if (!attribute.Equals(default(KeyValuePair<string, object>)))
                    result = (T)attribute.Value;
            }
            return result;
        }

        /// <summary>
        /// Returns the metadata for a logical name, from the cache or from a RetrieveEntity
        /// request; any error gives null through the empty catch.
        /// </summary>
        private EntityMetadata GetEntityMetadata(string entityLogicalName)
        {
            EntityMetadata result = null;
            OrganizationRequest entityRequest = null;
            OrganizationResponse entityResponse = null;
            try
            {
                // Case-insensitive match, so callers may pass the name in any casing.
                result = EntityMetadata.FirstOrDefault(item => item.LogicalName.ToLowerInvariant().Equals(entityLogicalName.ToLowerInvariant()));
                if (result == null)
                {
                    entityRequest = new OrganizationRequest();
                    entityRequest.RequestName = "RetrieveEntity";
                    // All filters are requested although only PrimaryIdAttribute is read;
                    // RetrieveAsIfPublished also returns unpublished customizations.
                    entityRequest["EntityFilters"] = EntityFilters.All;
                    entityRequest["LogicalName"] = entityLogicalName;
                    // An empty MetadataId makes the request resolve the entity by LogicalName.
                    entityRequest["MetadataId"] = Guid.Empty;
                    entityRequest["RetrieveAsIfPublished"] = true;
                    entityResponse = service.Execute(entityRequest);
                    if (entityResponse != null)
                        result = (EntityMetadata)entityResponse["EntityMetadata"];
                    if (result != null)
                        EntityMetadata.Add(result);
                }
            }
            catch { }
            // On failure the caller gets null and falls back to an empty primary id.
            return result;
        }


        private StringBuilder GetMessageFromException(Exception exception, string title)
        {
            return GetMessageFromException(exception, title, true);
        }
        /// <summary>
        /// Builds a multi-line report with a title, message, optional stack trace and the chain of
        /// inner exception messages; a null exception gives an empty builder.
        /// </summary>
        private StringBuilder GetMessageFromException(Exception exception, string title, bool includeStackTrace)
        {
            StringBuilder errorMessage = new StringBuilder();
            if (exception != null)
            {
                errorMessage.AppendLine("An error occurred");
                errorMessage.AppendLine(string.Format("Title: {0}", title));
                errorMessage.AppendLine(string.Format("Message: {0}", exception.Message));
                // Log descriptions pass false here, so stack traces appear only in the stored
                // exception message.
                if(includeStackTrace)
                    errorMessage.AppendLine(string.Format("Stack Trace: {0}", exception.StackTrace));
                // The inner chain text is appended only when at least one inner exception has a
                // message.
                var innerExceptionMessage = GetInnerExceptionMessage(exception, includeStackTrace).ToString();
                if (!string.IsNullOrEmpty(innerExceptionMessage))
                {
                    errorMessage.AppendLine(innerExceptionMessage);
                }
            }
            return errorMessage;
        }

        private StringBuilder GetInnerExceptionMessage(Exception exception, bool includeStackTrace)
        {
            return GetInnerExceptionMessage(exception, false, includeStackTrace);
        }

        /// <summary>
        /// Walks the InnerException chain recursively. For A with inner B with inner C, the output
        /// is the header line, "Error Message: B", then "Error Message: C", each followed by its
        /// stack trace when requested.
        /// </summary>
        private StringBuilder GetInnerExceptionMessage(Exception exception, bool isInnerException, bool includeStackTrace)
        {
            var result = new StringBuilder();
            if (exception != null && exception.InnerException != null)
            {
                var inner = exception.InnerException;
                if (inner != null)
                {
                    string exErrorMessage = !string.IsNullOrEmpty(inner.Message) ? inner.Message : string.Empty;
                    if (!string.IsNullOrEmpty(exErrorMessage))
                    {
                        // Only the first level writes the header; recursive calls pass true so the
                        // header appears once.
                        if (!isInnerException)
                        {
                            result.AppendLine("Inner Exception Message:");
                        }
                        result.AppendLine(string.Format("Error Message: {0}", exErrorMessage));
                        if(includeStackTrace)
                            result.AppendLine(string.Format("Stack Trace: {0}",inner.StackTrace));
                    }
                    // Recursion continues even when this level's message was empty, so deeper
                    // messages are still collected.
                    if (inner.InnerException != null)
                    {
                        string innerError = GetInnerExceptionMessage(inner, true, includeStackTrace).ToString();
                        if (!string.IsNullOrEmpty(innerError))
                        {
                            result.AppendLine(innerError);
                        }
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
