/*
 * Keeps one ics_recyclebinentity record per entity, copying its logical name, primary id and name
 * attributes, type code and first display label. Execute picks the entities from the ones listed
 * under the publish element of a ParameterXml input. When that input is absent, it uses all entity
 * metadata retrieved as if published. Entities without a display label are filtered out.
 * ExecuteManageEntityMetadata then matches each remaining entity to existing records by logical
 * name and queues an update or a create. The queued requests are sent as ExecuteMultiple batches,
 * one round per entity, and faulted batches are logged.
 */
namespace LorvoZo.CRM2013.Plugin.RecycleBin.Async.Entities
{
    #region Namespace

    using LorvoZo.CRM2013.Plugin.RecycleBin.Base;
    using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Messages;
    using Microsoft.Xrm.Sdk.Metadata;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    #endregion

    /// <summary>
    /// Represents the ManageEntityMetadata class.
    /// </summary>
    public class ManageEntityMetadata : BasePlugin
    {
        #region Variables

        /// <summary>
        /// Request queues that are created on first use and filled and sent by
        /// ExecuteManageEntityMetadata. They are set back to null after each entity, so the next
        /// access through the properties starts with an empty collection.
        /// </summary>
        OrganizationRequestCollection createEntityRequestCollection = null;
        OrganizationRequestCollection createRequestCollection = null;
        OrganizationRequestCollection updateRequestCollection = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ManageEntityMetadata()
        { }

        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public ManageEntityMetadata(string unsecureXml, string secureXml) : base(unsecureXml, secureXml)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Creates the collection on first access, so callers get a collection rather than null. It
        /// holds the create requests for new ics_recyclebinentity records.
        /// </summary>
        private OrganizationRequestCollection CreateEntityRequestCollection
        {
            get
            {
                if (null == createEntityRequestCollection)
                    createEntityRequestCollection = new OrganizationRequestCollection();

                return createEntityRequestCollection;
            }
        }

        private OrganizationRequestCollection CreateRequestCollection
        {
            get
            {
                if (null == createRequestCollection)
                    createRequestCollection = new OrganizationRequestCollection();

                return createRequestCollection;
            }
        }

        /// <summary>
        /// Creates the collection on first access. It holds the update requests for
        /// ics_recyclebinentity records that already exist.
        /// </summary>
        private OrganizationRequestCollection UpdateRequestCollection
        {
            get
            {
                if (null == updateRequestCollection)
                    updateRequestCollection = new OrganizationRequestCollection();

                return updateRequestCollection;
            }
        }

        #endregion

        #region Methods

        public override void Execute(IServiceProvider serviceProvider)
        {
            #region Declarations 

            List<EntityMetadata> lstEntityMetadata;
            string parameterXml;
            XmlDocument xmlDocument;
            XDocument xdDocument;
            XElement xePublish, xeEntities;

            #endregion

            // The base class runs first, because the depth check and service calls below use its
            // context and service members.
            base.Execute(serviceProvider);

            // Stops at depth 3 or more, so a call chain that re-enters this step goes no further.
            // Depths 1 and 2 carry on.
            if (context.Depth > 2)
                return;

            try
            {
                lstEntityMetadata = new List<EntityMetadata>();

                // With a ParameterXml input, only the entities named in it are handled. Without
                // that input, every entity is retrieved and handled.
                if (context.InputParameters.Contains("ParameterXml"))
                {
                    parameterXml = context.InputParameters["ParameterXml"] as string;

                    if (!string.IsNullOrEmpty(parameterXml))
                    {
                        xmlDocument = new XmlDocument();
                        // Malformed XML makes LoadXml throw, and the general catch below passes
                        // that exception to ThrowException.
                        xmlDocument.LoadXml(parameterXml);

                        xdDocument = ToXDocument(xmlDocument);

                        if (null != xdDocument)
                        {
                            // Names are matched in the CRM 2009 web services namespace. Only the
                            // first publish element and the first entities element under it are
                            // used, and if either is missing nothing is done.
                            xePublish = xdDocument.Descendants("{http://schemas.microsoft.com/crm/2009/WebServices}publish").FirstOrDefault();

                            if (null != xePublish)
                            {
                                xeEntities = xePublish.Descendants("{http://schemas.microsoft.com/crm/2009/WebServices}entities").FirstOrDefault();

                                if (null != xeEntities)
                                {
                                    foreach (XElement xeEntity in xeEntities.Descendants("{http://schemas.microsoft.com/crm/2009/WebServices}entity"))
                                    {
                                        // The text of each entity element is passed to
                                        // GetEntityMetadata as the entity name. A null result is
                                        // skipped.
                                        EntityMetadata entityMetadata = GetEntityMetadata(xeEntity.Value);

                                        if (null != entityMetadata)
                                        {
                                            lstEntityMetadata.Add(entityMetadata);
                                        }
                                    }

                                    if (null != lstEntityMetadata && lstEntityMetadata.Count() > 0)
                                    {
                                        // Where is lazy, so ValidateEntityMetadata runs while
                                        // ExecuteManageEntityMetadata enumerates. An entity with
                                        // no display label is dropped without any log.
                                        ExecuteManageEntityMetadata(lstEntityMetadata.Where(item => ValidateEntityMetadata(item)));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Asks for entity, attribute and relationship metadata, including changes that
                    // are not yet published.
                    RetrieveAllEntitiesRequest retrieveAllEntityRequest = new RetrieveAllEntitiesRequest
                    {
                        EntityFilters = EntityFilters.Entity | EntityFilters.Attributes | EntityFilters.Relationships,
                        RetrieveAsIfPublished = true
                    };

                    RetrieveAllEntitiesResponse retrieveAllEntityResponse = (RetrieveAllEntitiesResponse)service.Execute(retrieveAllEntityRequest);

                    if (null != retrieveAllEntityResponse && retrieveAllEntityResponse.EntityMetadata.Count() > 0)
                    {
                        ExecuteManageEntityMetadata(retrieveAllEntityResponse.EntityMetadata.Where(item => ValidateEntityMetadata(item)));
                    }
                }
            }
            catch (FaultException<OrganizationServiceFault> fex)
            {
                // Service faults and all other exceptions both go to ThrowException with this
                // source tag. The specific fault catch has to come before the general one.
                ThrowException("RecycleBin.ManageEntityMetadata", "Fault Exception Occured", fex);
            }
            catch (Exception ex)
            {
                ThrowException("RecycleBin.ManageEntityMetadata", "Exception Occured", ex);
            }
        }

        /// <summary>
        /// Loads every existing ics_recyclebinentity record once. For each entity it then queues an
        /// update or a create and sends the queues straight away. Example: if a record exists only
        /// for account and the input holds account and contact, the first ExecuteMultiple carries
        /// an update for account and the second a create for contact.
        /// </summary>
        private void ExecuteManageEntityMetadata(IEnumerable<EntityMetadata> lstEntityMetadata)
        {
            #region Declarations 

            ExecuteMultipleRequest executeMultipleRequest = null;
            ExecuteMultipleResponse executeMultipleResponse = null;
            List<ics_recyclebinentity> lstRecycleBinEntities = new List<ics_recyclebinentity>();

            // The whole ics_recyclebinentitySet is read into memory once, so matching in the loop
            // needs no more queries. Records created during this run are not added to this list.
            lstRecycleBinEntities.AddRange(xrmContext.ics_recyclebinentitySet);

            #endregion

            foreach (EntityMetadata entityMetadata in lstEntityMetadata)
            {
                string entityMetadataDisplayName = GetEntityMetadataDisplayName(entityMetadata);
                // Matching is on logical name, ignoring case. If several records match, the first
                // one is used.
                ics_recyclebinentity recycleBinEntity = lstRecycleBinEntities.FirstOrDefault(item => item.ics_LogicalName.ToLowerInvariant().Equals(entityMetadata.LogicalName.ToLowerInvariant()));
                EntityReference entityReference = null;

                if (null != recycleBinEntity)
                {
                    entityReference = recycleBinEntity.ToEntityReference();

                    // The update target carries only the id and the copied fields, so other
                    // columns of the existing record are left as they are.
                    UpdateRequestCollection.Add(new UpdateRequest
                    {
                        Target = new ics_recyclebinentity
                        {
                            ics_recyclebinentityId = recycleBinEntity.ics_recyclebinentityId,
                            ics_PrimaryIdAttribute = entityMetadata.PrimaryIdAttribute,
                            ics_PrimaryNameAttribute = entityMetadata.PrimaryNameAttribute,
                            ics_TypeCode = entityMetadata.ObjectTypeCode.Value,
                            ics_LogicalName = entityMetadata.LogicalName,
                            ics_name = entityMetadataDisplayName
                        }
                    });
                }
                else
                {
                    // The id is generated here and set on the create target, so the new record's
                    // reference is known before the record exists.
                    entityReference = new EntityReference(ics_recyclebinentity.EntityLogicalName, Guid.NewGuid());

                    CreateEntityRequestCollection.Add(new CreateRequest
                    {
                        Target = new ics_recyclebinentity
                        {
                            ics_recyclebinentityId = entityReference.Id,
                            ics_PrimaryIdAttribute = entityMetadata.PrimaryIdAttribute,
                            ics_PrimaryNameAttribute = entityMetadata.PrimaryNameAttribute,
                            ics_TypeCode = entityMetadata.ObjectTypeCode.Value,
                            ics_LogicalName = entityMetadata.LogicalName,
                            ics_name = entityMetadataDisplayName
                        }
                    });
                }

                // The batches are sent inside the loop, so each entity gets its own
                // ExecuteMultiple call. A faulted batch is logged and the loop moves on to the
                // next entity.
                if (null != CreateEntityRequestCollection && CreateEntityRequestCollection.Count() > 0)
                {
                    executeMultipleRequest = CreateExecuteMultipleRequest(CreateEntityRequestCollection);

                    executeMultipleResponse = (ExecuteMultipleResponse)service.Execute(executeMultipleRequest);

                    //* LogExecuteMultipleResponse Function 
                    LogExecuteMultipleResponse(executeMultipleResponse);
                }

                if (null != CreateRequestCollection && CreateRequestCollection.Count() > 0)
                {
                    executeMultipleRequest = CreateExecuteMultipleRequest(CreateRequestCollection);

                    executeMultipleResponse = (ExecuteMultipleResponse)service.Execute(executeMultipleRequest);

                    //* LogExecuteMultipleResponse Function   
                    LogExecuteMultipleResponse(executeMultipleResponse);
                }

                if (null != UpdateRequestCollection && UpdateRequestCollection.Count() > 0)
                {
                    executeMultipleRequest = CreateExecuteMultipleRequest(UpdateRequestCollection);

                    executeMultipleResponse = (ExecuteMultipleResponse)service.Execute(executeMultipleRequest);

                    //* LogExecuteMultipleResponse Function    
                    LogExecuteMultipleResponse(executeMultipleResponse);
                }

                // Clearing the fields drops the requests just sent. Without this, the next
                // entity's batch would send them again.
                createEntityRequestCollection = null;
                createRequestCollection = null;
                updateRequestCollection = null;
            }
        }

        /// <summary>
        /// ContinueOnError false stops a batch at its first failing request. ReturnResponses true
        /// returns the response list that LogExecuteMultipleResponse reads fault messages from.
        /// </summary>
        private ExecuteMultipleRequest CreateExecuteMultipleRequest(OrganizationRequestCollection requestCollection)
        {
            ExecuteMultipleRequest executeMultipleRequest = new ExecuteMultipleRequest
            {
                Settings = new ExecuteMultipleSettings
                {
                    ContinueOnError = false,
                    ReturnResponses = true
                },
                Requests = requestCollection
            };

            return executeMultipleRequest;
        }

        private XDocument ToXDocument(XmlDocument xmlDocument)
        {
            XDocument xDocument = null;

            if (xmlDocument != null)
            {
                using (XmlNodeReader xmlNodeReader = new XmlNodeReader(xmlDocument))
                {
                    // MoveToContent skips any declaration, whitespace or comments and moves to the
                    // root element before loading. A null document gives null.
                    xmlNodeReader.MoveToContent();

                    xDocument = XDocument.Load(xmlNodeReader);
                }
            }

            return xDocument;
        }

        /// <summary>
        /// An entity passes only if its first localized display label is non-empty.
        /// </summary>
        private bool ValidateEntityMetadata(EntityMetadata entityMetadata)
        {
            return !string.IsNullOrEmpty(GetEntityMetadataDisplayName(entityMetadata));
        }

        /// <summary>
        /// Takes the first entry of LocalizedLabels, whatever its language. It returns an empty
        /// string when the metadata, DisplayName or label list is missing. For example, an entity
        /// with zero labels gives "" and is later filtered out.
        /// </summary>
        private string GetEntityMetadataDisplayName(EntityMetadata entityMetadata)
        {
            string displayName = string.Empty;

            if (null != entityMetadata && null != entityMetadata.DisplayName)
            {
                if (null != entityMetadata.DisplayName.LocalizedLabels && entityMetadata.DisplayName.LocalizedLabels.Count() > 0)
                    displayName = entityMetadata.DisplayName.LocalizedLabels[0].Label;
            }

            return displayName;
        }

        /// <summary>
        /// Logs only faulted responses, putting each fault message on its own line. If no responses
        /// came back, the logged text is empty.
        /// </summary>
        private void LogExecuteMultipleResponse(ExecuteMultipleResponse executeMultipleResponse)
        {
            if (null != executeMultipleResponse && executeMultipleResponse.IsFaulted)
            {
                StringBuilder errorMessage = new StringBuilder();

                if (null != executeMultipleResponse.Responses && executeMultipleResponse.Responses.Count() > 0)
                    executeMultipleResponse.Responses.Where(item => null != item.Fault).ToList().ForEach(item => errorMessage.AppendLine(item.Fault.Message));

                LogMessage(errorMessage.ToString());
            }
        }

        #endregion
    }
}
