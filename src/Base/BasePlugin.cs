#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;

#endregion

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Base
{
    /// <summary>
    ///   Plugin development extension class.
    /// </summary>
    public abstract class BasePlugin : IBasePlugin, IPlugin
    {
        #region Constructor

        public BasePlugin()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The platform passes the step's unsecure and secure configuration strings here. Either
        /// may be null or empty.
        /// </summary>
        public BasePlugin(string unsecureXml, string secureXml)
        {
            LoadXmlDocument(unsecureXml, secureXml);
        }

        #endregion

        #region Class Variables

        /// <summary>
        ///   The plugin execution context.
        /// </summary>
        protected IPluginExecutionContext context;
        
        /// <summary>
        ///   The Organization Service.
        /// </summary>
        protected IOrganizationService service;

        /// <summary>
        ///   The Tracing Service.
        /// </summary>
        protected ITracingService tracingService;

        /// <summary>
        /// This is also the event log source name. It is registered under the Application log on
        /// first use.
        /// </summary>
        private const string pluginName = "LorvoZo.CRM2013.Plugin.RecycleBin";
        private string entityLogicalName = string.Empty;
        protected SdkMessageProcessingStepStage contextStage;
        protected XrmContext xrmContext;
        private List<EntityMetadata> entityMetadata;
        private NetworkCredential networkCredential;
        private XmlDocument unSecureXmlDocument;
        private XmlDocument secureXmlDocument;
        private StringBuilder loggedMessages;

        #endregion

        #region Class Properties

        /// <summary>
        /// Gets the <see cref="NetworkCredential"> CRM NetworkCredential </see>
        /// </summary>
        /// <value>The <see cref="NetworkCredential"> CRM NetworkCredential </see></value>
        public NetworkCredential NetworkCredential
        {
            get
            {
                if (networkCredential == null)
                    networkCredential = GetNetworkCredential();

                return networkCredential;
            }
        }
        public string EntityLogicalName
        {
            get
            {
                // An empty value means "not yet resolved", so assigning string.Empty forces a
                // fresh lookup from the context. That lookup needs context to be set.
                if (string.IsNullOrEmpty(entityLogicalName))
                    entityLogicalName = GetEntityLogicalName();
                return entityLogicalName;
            }
            set
            {
                entityLogicalName = value;
            }
        }
        private StringBuilder LoggedMessages
        {
            get
            {
                if (loggedMessages == null)
                    loggedMessages = new StringBuilder();
                return loggedMessages;
            }
        }
        private List<EntityMetadata> EntityMetadata
        {
            get
            {
                if (entityMetadata == null)
                    entityMetadata = new List<EntityMetadata>();

                return entityMetadata;
            }
        }
        /// <summary>Gets the configured Secure <see cref="XmlDocument"/>
        /// XmlDocument.</summary>
        /// <value>The <see cref="XmlDocument"/> secure configuration XmlDocument.</value>
        protected XmlDocument SecureXmlDocument
        {
            get { return secureXmlDocument; }
        }
        /// <summary>Gets the configured Unsecure <see cref="XmlDocument"/>
        /// XmlDocument.</summary>
        /// <value>The <see cref="XmlDocument"/> unsecured configuration XmlDocument.</value>
        protected XmlDocument UnSecureXmlDocument
        {
            get { return unSecureXmlDocument; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the unsecured and secured configurations into their respective <see cref="XmlDocument"/>.
        /// </summary>
        /// <param name="unsecureXml">The unsecure <see cref="XmlDocument"/> configuration XmlDocument for the plugin.</param>
        /// <param name="secureXml">The secure <see cref="XmlDocument"/> configuration XmlDocument for the plugin.</param>
        private void LoadXmlDocument(string unsecureXml, string secureXml)
        {
            if (!string.IsNullOrEmpty(unsecureXml))
            {
                // With no XmlResolver, no external DTDs or entities are fetched while loading.
                // Invalid XML throws from the constructor. A null or empty configuration leaves
                // the document null, and every GetConfigData call then returns its default.
                unSecureXmlDocument = new XmlDocument { XmlResolver = null };
                unSecureXmlDocument.LoadXml(unsecureXml);
            }

            if (!string.IsNullOrEmpty(secureXml))
            {
                secureXmlDocument = new XmlDocument { XmlResolver = null };
                secureXmlDocument.LoadXml(secureXml);
            }
        }
        /// <summary>
        /// Write an entry into the CRM Event log.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> exception the API.</param>
        /// <param name="message">The <see cref="String"/> message to write to the event log.</param>
        /// <param name="eventLogEntryType">The <see cref="EventLogEntryType"/> entry type you want to write.</param>
        private void WriteEventLogEntry(Exception exception, string message, EventLogEntryType eventLogEntryType)
        {
            var exceptionMessage = new StringBuilder();

            if (!string.IsNullOrEmpty(message))
                exceptionMessage.AppendLine(message);

            if (exception != null)
                exceptionMessage.AppendLine(exception.StackTrace);

            WriteEventLogEntry(exceptionMessage.ToString(), eventLogEntryType);
        }
        /// <summary>
        /// Write an entry into the CRM Event log.
        /// </summary>
        /// <param name="message">The <see cref="String"/> message to write to the event log.</param>
        /// <param name="eventLogEntryType">The <see cref="EventLogEntryType"/> entry type you want to write.</param>
        private void WriteEventLogEntry(string message, EventLogEntryType eventLogEntryType)
        {
            try
            {
                // Creating an event source needs rights that the process may lack. Any failure
                // here, including the write itself, is swallowed so that logging never stops the
                // plugin.
                if (!EventLog.SourceExists(pluginName))
                {
                    EventLog.CreateEventSource(pluginName, "Application");
                }

                using (var eventLog = new EventLog { Source = pluginName, Log = "Application" })
                    eventLog.WriteEntry(message, eventLogEntryType);
            }
            catch { }
        }
        /// <summary>
        /// Gets the <see cref="NetworkCredential" /> from the unsecured and secure <see cref="XmlDocument" /> configurations.
        /// </summary>
        /// <returns>The configured <see cref="NetworkCredential" />CRM Login Credentials.</returns>
        private NetworkCredential GetNetworkCredential()
        {
            // Each credential part falls back on its own from the unsecure to the secure
            // configuration. For example, the domain and user name can come from the unsecure XML
            // while the password comes from the secure XML. Parts missing from both become empty
            // strings.
            var domain = GetConfigDataString(unSecureXmlDocument, "Login.Domain");
            var username = GetConfigDataString(unSecureXmlDocument, "Login.UserName");
            var password = GetConfigDataString(unSecureXmlDocument, "Login.Password");

            if (string.IsNullOrEmpty(domain))
                domain = GetConfigDataString(secureXmlDocument, "Login.Domain");

            if (string.IsNullOrEmpty(username))
                username = GetConfigDataString(secureXmlDocument, "Login.UserName");

            if (string.IsNullOrEmpty(password))
                password = GetConfigDataString(secureXmlDocument, "Login.Password");

            var userCredentials = new NetworkCredential { Domain = domain, UserName = username, Password = password };

            return userCredentials;
        }
        /// <summary>
        /// Reads the entity logical name from the EntityMoniker or Target input parameter.
        /// </summary>
        /// <returns>Entity logical name.</returns>
        private string GetEntityLogicalName()
        {
            var firstEntityLogicalName = string.Empty;
            EntityReference entity = null;

            // EntityMoniker is checked before Target because messages that carry a moniker
            // identify the record through it. A Target may be a full Entity or only an
            // EntityReference.
            if (context.InputParameters.Contains(ParameterName.EntityMoniker))
                entity = (EntityReference)context.InputParameters[ParameterName.EntityMoniker];

            if (entity == null && context.InputParameters.Contains(ParameterName.Target))
            {
                if (context.InputParameters[ParameterName.Target] is Entity)
                    entity = ((Entity)context.InputParameters[ParameterName.Target]).ToEntityReference();
                else if (context.InputParameters[ParameterName.Target] is EntityReference)
                    entity = (EntityReference)context.InputParameters[ParameterName.Target];
            }
            if (entity != null)
                firstEntityLogicalName = entity.LogicalName;

            // An empty result is not cached by the EntityLogicalName getter, so the lookup runs
            // again on every access until a name is found.
            return firstEntityLogicalName;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the IPluginExecutionContext, IOrganizationService, ITracingService and XrmContext
        /// objects.
        /// </summary>
        /// <param name="serviceProvider">The <see cref="IServiceProvider"/> service provider for the IPluginExecutionContent.</param>
        public virtual void Execute(IServiceProvider serviceProvider)
        {
            // The platform may reuse one plugin instance for many executions, so state from the
            // previous run is cleared before the new context is read. The entityMetadata cache is
            // not cleared and lives as long as the instance.
            entityLogicalName = string.Empty;
            loggedMessages = null;
            GetPluginObjects(serviceProvider, out context, out service, out tracingService, out contextStage, out xrmContext);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Retrieves an entity.
        /// </summary>
        /// <param name="entityReference">The entity reference of the entity to retrieve.</param>
        /// <returns>The <see cref="Entity"/> entity object.</returns>
        public Entity GetEntity(EntityReference entityReference)
        {
            // A null params array is treated like an empty one, so all columns are retrieved.
            return GetEntity(entityReference, null);
        }
        /// <summary>
        /// Retrieves an entity.
        /// </summary>
        /// <param name="entityReference">The entity reference with which to identify the entity to retrieve.</param>
        /// <param name="attributes">The string array of entity attributes to retrieve.</param>
        /// <returns>The <see cref="Entity"/> entity object.</returns>
        public Entity GetEntity(EntityReference entityReference, params string[] attributes)
        {
            Entity entity = null;
            // With no attribute names, all columns are requested. A null or empty array means
            // "all".
            ColumnSet columnSet = new ColumnSet(true);

            if (attributes != null && attributes.Length > 0)
                columnSet = new ColumnSet(attributes);

            try
            {
                RetrieveResponse retrieveResponse;

                // A null reference or an empty Id returns null without a server call. Null is also
                // returned when the retrieve throws, so null can mean either "not found" or
                // "failed".
                if (entityReference != null && !entityReference.Id.Equals(Guid.Empty))
                {
                    retrieveResponse = (RetrieveResponse)service.Execute(new RetrieveRequest { ColumnSet = columnSet, Target = entityReference });

                    if (retrieveResponse != null && retrieveResponse.Entity != null)
                        entity = retrieveResponse.Entity;
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "Plugins.Base.GetEntity");
            }

            return entity;
        }
        /// <summary>
        /// Retrieves multiple entities.
        /// </summary>
        /// <param name="entityReferenceCollection">The entity reference collection with which to identify the entities to retrieve.</param>
        /// <returns>The <see cref="EntityCollection"/> entity collection object.</returns>
        public EntityCollection GetEntityCollection(EntityReferenceCollection entityReferenceCollection)
        {
            EntityCollection entityCollection = new EntityCollection();

            if (entityReferenceCollection != null && entityReferenceCollection.Count() > 0)
            {
                // Duplicate references are collapsed before retrieval, so each record is fetched
                // once. Records that cannot be retrieved are left out of the result instead of
                // failing the whole collection.
                IEnumerable<EntityReference> entityReferences = entityReferenceCollection.Distinct<EntityReference>();

                Entity entity;
                foreach (EntityReference entityReference in entityReferences)
                {
                    try
                    {
                        entity = GetEntity(entityReference);
                        if (entity != null)
                            entityCollection.Entities.Add(entity);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex, "Plugins.Base.GetEntityCollection");
                    }
                }
            }

            return entityCollection;
        }
        /// <summary>
        /// Gets the node value from the provided xml document for a given key value.
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> to find the node key.</param>
        /// <param name="key">The <see cref="String"/> node key to find to retrieve a value for.</param>
        /// <returns>The <see cref="String"/> node value if the key is found otherwise an empty string.</returns>
        public string GetValueNode(XmlDocument doc, string key)
        {
            if (doc != null)
            {
                // The expected shape is <Settings><setting
                // name="key"><value>text</value></setting></Settings>. Only the first matching
                // setting is read.
                XmlNode node = doc.SelectSingleNode(string.Format("Settings/setting[@name='{0}']", key));

                if (node != null)
                    return node.SelectSingleNode("value").InnerText;
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the configured <see cref="Guid"/>value from the plugin's configuration
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> configuration containing the key</param>
        /// <param name="label">The <see cref="string"/> label name to locate in the configuration</param>
        /// <returns>The <see cref="Guid"/> configured value</returns>
        public Guid GetConfigDataGuid(XmlDocument doc, string label)
        {
            string configData = GetValueNode(doc, label);
            if (!configData.Equals(string.Empty))
                return new Guid(configData);
            return Guid.Empty;
        }
        /// <summary>
        /// Gets the configured <see cref="bool"/> value from the plugin's configuration
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> configuration containing the key</param>
        /// <param name="label">The <see cref="string"/> label name to locate in the configuration</param>
        /// <returns>The <see cref="bool"/> configured value, if found otherwise false.</returns>
        public bool GetConfigDataBool(XmlDocument doc, string label)
        {
            bool configData;

            if (Boolean.TryParse(GetValueNode(doc, label), out configData))
                return configData;
            return false;
        }
        /// <summary>
        /// Gets the configured <see cref="int"/> value from the plugin's configuration
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> configuration containing the key</param>
        /// <param name="label">The <see cref="string"/> label name to locate in the configuration</param>
        /// <returns>The <see cref="int"/> configured value if found, otherwise -1.</returns>
        public int GetConfigDataInt(XmlDocument doc, string label)
        {
            int configData;

            if (Int32.TryParse(GetValueNode(doc, label), out configData))
                return configData;
            // A configured value of -1 cannot be told apart from a missing or unparseable one.
            return -1;
        }
        /// <summary>
        /// Gets the configured <see cref="String"/> value from the plugin's configuration
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> configuration containing the key</param>
        /// <param name="label">The <see cref="string"/> label name to locate in the configuration</param>
        /// <returns>The <see cref="string"/> configured value, if found otherwise returns empty <see cref="string"/>.</returns>
        public string GetConfigDataString(XmlDocument doc, string label)
        {
            return GetValueNode(doc, label);
        }
        /// <summary>
        /// Write an entry into the CRM Event log.
        /// </summary>
        /// <param name="ex">The <see cref="Exception"/> error message received from the API.</param>
        /// <param name="title">The <see cref="String"/> title you want to capture</param>
        public void LogError(Exception ex, string title)
        {
            // The stack trace is included, unlike ThrowException, and the text is also written to
            // the trace service.
            WriteEventLogEntry(GetMessageFromException(ex, title).ToString(), EventLogEntryType.Error);
        }
        /// <summary>
        /// This method will throw a InvalidPluginExecutionException exception.
        /// </summary>
        /// <param name="message">The <see cref="String"/> message you want to capture and write.</param>
        protected void ThrowException(string message)
        {
            ThrowException("Exception Thrown in", message, new Exception("Error thrown by application"));
        }
        /// <summary>
        /// This method will throw a InvalidPluginExecutionException exception.
        /// </summary>
        /// <param name="title">The <see cref="String"/> title you want to capture.</param>
        /// <param name="message">The <see cref="String"/> message you want to capture and write.</param>
        /// <param name="ex">The <see cref="Exception"/> error message you received from the API.</param>
        protected void ThrowException(string title, string message, Exception ex)
        {
            // The stack trace is left out of the user-facing text and added only to the event log
            // entry. The messages gathered by LogMessage during this execution are appended so the
            // exception shows the steps that led up to it.
            var errorMessage = GetMessageFromException(ex, title, false);

            errorMessage.AppendLine(message);
            errorMessage.AppendLine("Log Message");
            errorMessage.AppendLine(LoggedMessages.ToString());

            WriteEventLogEntry(ex, errorMessage.ToString(), EventLogEntryType.Error);

            // InvalidPluginExecutionException is the type the platform shows to the caller and
            // uses to cancel the operation. The text reads "message title (MessageName) Err Msg:
            // details". This needs context to be set, so Execute must have run first.
            throw new InvalidPluginExecutionException(string.Format(
                                                          "{0} {1} ({2}) Err Msg: {3}",
                                                          message,
                                                          title,
                                                          context.MessageName,
                                                          errorMessage),
                                                      ex);
        }
        /// <summary>
        /// Retrieves attribute from entity, so it considers invoking entity, and pre- and post- images
        /// </summary>
        /// <typeparam name="T">The value type to return for the Entity's attribute</typeparam>
        /// <param name="attributeName">The <see cref="String"/> attribute name for the entity attribute you want to read.</param>
        /// <returns>T</returns>
        protected T GetAttributeValue<T>(string attributeName)
        {
            var returnValue = default(T);

            try
            {
                Entity targetEntity = null, imageEntity = null;

                try
                {
                    if (context != null)
                    {
                        // Target wins over the pre-image, and the pre-image wins over the
                        // post-image. For example, if the attribute is absent from Target and
                        // present in both images, the pre-image value is returned.
                        targetEntity = context.InputParameters.Contains(ParameterName.Target) ?
                        context.InputParameters[ParameterName.Target] as Entity : null;

                        // When the logical name cannot be read from the context, the Target's own
                        // name is used so that the image lookup is keyed by the entity's logical
                        // name. Images registered under other names are not found.
                        if (string.IsNullOrEmpty(EntityLogicalName))
                            if (targetEntity != null)
                                entityLogicalName = targetEntity.LogicalName;

                        if (!string.IsNullOrEmpty(EntityLogicalName))
                        {
                            if (context.PreEntityImages.Contains(EntityLogicalName))
                                imageEntity = context.PreEntityImages[EntityLogicalName];

                            if (imageEntity == null)
                            {
                                if (context.PostEntityImages.Contains(EntityLogicalName))
                                    imageEntity = context.PostEntityImages[EntityLogicalName];
                            }
                        }
                    }

                    if (targetEntity != null && targetEntity.Contains(attributeName))
                        returnValue = targetEntity.GetAttributeValue<T>(attributeName);

                    if (imageEntity != null && (targetEntity == null || !targetEntity.Contains(attributeName)))
                    {
                        if (imageEntity.Contains(attributeName))
                            returnValue = imageEntity.GetAttributeValue<T>(attributeName);
                    }
                }
                catch
                {
                    returnValue = default(T);
                }
            }
            catch (Exception ex)
            {
                // GetAttributeValue catches every failure in its inner block, so this handler only
                // covers the outer scope.
                WriteEventLogEntry(GetMessageFromException(ex, "Plugins.Base.GetAttributeValue").ToString(), EventLogEntryType.Error);
            }

            return returnValue;
        }
        /// <summary>
        /// Retrieves attribute from the given entity
        /// </summary>
        /// <typeparam name="T">The value type to return for the Entity's attribute</typeparam>
        /// <param name="attributeName">The <see cref="String"/> attribute name for the entity attribute you want to read.</param>
        /// <param name="entity">The <see cref="Entity"/> to extract the attribute from if it exist.</param>
        /// <returns>T</returns>
        protected T GetAttributeValue<T>(string attributeName, Entity entity)
        {
            var returnValue = default(T);

            try
            {
                if (entity != null && entity.Contains(attributeName))
                    returnValue = entity.GetAttributeValue<T>(attributeName);
            }
            catch
            {
                // A conversion failure returns default(T), the same as a missing attribute or a
                // null entity.
                returnValue = default(T);
            }

            return returnValue;
        }
        /// <summary>
        /// Gets the plugin execution objects from the service provider
        /// </summary>
        /// <param name="serviceProvider">The <see cref="IServiceProvider"/> service provider object to retrieve the <see cref="IPluginExecutionContext"/> context.</param>
        /// <param name="context">The <see cref="IPluginExecutionContext"/> context of the <see cref="IServiceProvider"/> service provider.</param>
        /// <param name="service">The <see cref="IOrganizationService"/> service object to use for creating, updating, retrieving, and deleting.</param>
        /// <param name="tracingService">The <see cref="ITracingService"/> object to use for writing trace information.</param>
        /// <param name="contextStage">The <see cref="SdkMessageProcessingStepStage" /> context stage the step is executing</param>
        /// <param name="xrmContext">The <see cref="XrmContext"/>The LINQ data context to use for plugins against specific tables.</param>
        protected void GetPluginObjects(IServiceProvider serviceProvider, out IPluginExecutionContext context, out IOrganizationService service, out ITracingService tracingService, out SdkMessageProcessingStepStage contextStage, out XrmContext xrmContext)
        {
            context = (IPluginExecutionContext)serviceProvider.GetService(typeof(IPluginExecutionContext));
            IOrganizationServiceFactory factory = (IOrganizationServiceFactory)serviceProvider.GetService(typeof(IOrganizationServiceFactory));
            // The service acts as the user in context.UserId, so its calls run with that user's
            // privileges.
            service = factory.CreateOrganizationService(context.UserId);
            tracingService = (ITracingService)serviceProvider.GetService(typeof(ITracingService));

            // The numeric pipeline stage is cast straight to the enum. UpdateEntity relies on this
            // value to pick its update path.
            contextStage = (SdkMessageProcessingStepStage)context.Stage;

            // The LINQ context wraps the same service, so its queries run as the same user.
            xrmContext = new XrmContext(service);
        }
        /// <summary>
        /// Builds an error message from an exception and writes it to the trace.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> error message received from the API.</param>
        /// <param name="title">The <see cref="String"/> title used to capture the error.</param>
        /// <returns>The <see cref="StringBuilder"/> message created.</returns>
        protected StringBuilder GetMessageFromException(Exception exception, string title)
        {
            return GetMessageFromException(exception, title, true);
        }
        /// <summary>
        /// Builds an error message from an exception and writes it to the trace.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> error message received from the API.</param>
        /// <param name="title">The <see cref="String"/> title used to capture the error.</param>
        /// <param name="includeStackTrace">The <see cref="Boolean"/> whether to include the stack trace or not.</param>
        /// <returns>The <see cref="StringBuilder"/> message created.</returns>
        protected StringBuilder GetMessageFromException(Exception exception, string title, bool includeStackTrace)
        {
            var message = new StringBuilder();

            // A null exception gives an empty builder and writes nothing to the trace. With an
            // exception, tracingService must already be set.
            if (exception != null)
            {
                message.AppendLine("An error occurred");
                message.AppendLine(string.Format("Title: {0}", title));
                message.AppendLine(string.Format("Message: {0}", exception.Message));

                if (includeStackTrace)
                    message.AppendLine(string.Format("Stack Trace: {0}", exception.StackTrace));

                string innerExceptionMessage = GetInnerExceptionMessage(exception, includeStackTrace).ToString();
                //capture inner details
                if (!string.IsNullOrEmpty(innerExceptionMessage))
                {
                    message.AppendLine(innerExceptionMessage);
                }

                tracingService.Trace("Plug-in error: {0}", title);
                tracingService.Trace("Error details: {0}", message.ToString());
            }
            return message;
        }
        /// <summary>
        /// Builds a message from the inner exceptions of an exception.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> error message received from the API.</param>
        /// <param name="includeStackTrace">The <see cref="Boolean"/> whether to include the stack trace or not.</param>
        /// <returns>The <see cref="StringBuilder"/> message created.</returns>
        protected StringBuilder GetInnerExceptionMessage(Exception exception, bool includeStackTrace)
        {
            return GetInnerExceptionMessage(exception, false, includeStackTrace);
        }
        /// <summary>
        /// Builds a message from the inner exceptions of an exception.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> error message received from the API.</param>
        /// <param name="isInnerException">The <see cref="Boolean"/> whether the exception is an inner exception or not.</param>
        /// <param name="includeStackTrace">The <see cref="Boolean"/> whether to include the stack trace or not.</param>
        /// <returns>The <see cref="StringBuilder"/> message created.</returns>
        protected StringBuilder GetInnerExceptionMessage(Exception exception, bool isInnerException, bool includeStackTrace)
        {
            var message = new StringBuilder();
            if (exception != null && exception.InnerException != null)
            {
                Exception innerException = exception.InnerException;
                if (innerException != null)
                {
                    string msg = !string.IsNullOrEmpty(innerException.Message) ? innerException.Message : string.Empty;
                    // An inner exception with an empty message adds no lines, but its own inner
                    // exceptions are still visited.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        // The header is written once, at the outermost level. Deeper levels add
                        // only their own lines.
                        if (!isInnerException)
                        {
                            message.AppendLine("Inner Exception Message:");
                        }
                        message.AppendLine(string.Format("Error Message: {0}", msg));

                        if (includeStackTrace)
                            message.AppendLine(string.Format("Stack Trace: {0}", innerException.StackTrace));
                    }

                    //get more nested messages
                    if (innerException.InnerException != null)
                    {
                        // The recursion walks the whole InnerException chain. Each level adds its
                        // message and, when asked, its stack trace.
                        string innerInnerExceptionMessage = GetInnerExceptionMessage(innerException, true, includeStackTrace).ToString();
                        //capture inner details
                        if (!string.IsNullOrEmpty(innerInnerExceptionMessage))
                        {
                            message.AppendLine(innerInnerExceptionMessage);
                        }
                    }
                }
            }
            return message;
        }
        protected void UpdateEntity(Dictionary<string, object> attritbutes, ref Entity entity)
        {
            if (entity != null)
            {
                if (attritbutes != null && attritbutes.Count() > 0)
                {
                    // In the post-operation stage, changes to the passed entity are no longer
                    // saved by the platform, so a separate Update is sent instead. In earlier
                    // stages, or when the record cannot be retrieved, the values are written into
                    // the entity itself.
                    var isPluginAwareOfUpdate = contextStage == SdkMessageProcessingStepStage.Postoperation;
                    // This is false when the Id is Guid.Empty or the retrieve fails, because
                    // GetEntity returns null in both cases. A failed retrieve therefore also falls
                    // back to the in-memory path.
                    var doesEntityExist = GetEntity(entity.ToEntityReference()) != null;
                    var newEntity = new Entity(entity.LogicalName);

                    if (!doesEntityExist)
                        isPluginAwareOfUpdate = false;

                    string key;
                    object value;

                    foreach (var keypair in attritbutes)
                    {
                        key = keypair.Key;
                        value = keypair.Value;

                        if (!isPluginAwareOfUpdate)
                        {
                            if (entity.Contains(key))
                                entity[key] = value;
                            else
                                entity.Attributes.Add(key, value);
                        }
                        else
                            newEntity.Attributes.Add(key, value);
                    }

                    if (isPluginAwareOfUpdate)
                    {
                        var entityMetadata = GetEntityMetadata(entity.LogicalName);

                        if (entityMetadata != null)
                        {
                            // The Update carries only the passed attributes plus the primary id.
                            // For example, {"name": "x"} on an account sends just name and
                            // accountid. If the metadata is missing, no Update is sent and nothing
                            // is written.
                            newEntity.Attributes.Add(entityMetadata.PrimaryIdAttribute, entity.Id);
                            service.Update(newEntity);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Logs an error message to the <see cref="StringBuilder"/> Logged Messages, and optionally throws an exception
        /// </summary>
        /// <param name="message">The <see cref="String"/> message to log.</param>
        protected void LogMessage(string message)
        {
            LogMessage(message, false);
        }
        /// <summary>
        /// Logs an error message to the <see cref="StringBuilder"/> Logged Messages, and optionally throws an exception
        /// </summary>
        /// <param name="message">The <see cref="String"/> message to log.</param>
        /// <param name="throwException">The <see cref="Boolean"/> whether to throw an exception or not.</param>
        protected void LogMessage(string message, bool throwException)
        {
            LoggedMessages.AppendLine(message);
            if (tracingService != null)
                tracingService.Trace(message);

            // The message is recorded and traced before the throw, so it appears both in the trace
            // and in the exception text.
            if (throwException)
                ThrowException(message);
        }

        protected EntityMetadata GetEntityMetadata(string entityLogicalName)
        {
            EntityMetadata entityMetadata = null;

            try
            {
                // Cached metadata is matched without regard to case, so "Account" and "account"
                // share one entry. Each name is fetched from the server once per plugin instance.
                entityMetadata = EntityMetadata.FirstOrDefault(item => item.LogicalName.ToLowerInvariant().Equals(entityLogicalName.ToLowerInvariant()));

                if (entityMetadata == null)
                {
                    var request = new OrganizationRequest();
                    request.RequestName = "RetrieveEntity";
                    // The request asks for attributes, relationships and privileges as well as
                    // entity data, because AttributeExist reads the Attributes of the cached item.
                    // RetrieveAsIfPublished includes unpublished customisations.
                    request["EntityFilters"] = EntityFilters.Entity | EntityFilters.Attributes | EntityFilters.Relationships | EntityFilters.Privileges;
                    request["LogicalName"] = entityLogicalName;
                    request["MetadataId"] = Guid.Empty;
                    request["RetrieveAsIfPublished"] = true;

                    var response = service.Execute(request);

                    if (response != null)
                        entityMetadata = (EntityMetadata)response["EntityMetadata"];

                    if (entityMetadata != null)
                        EntityMetadata.Add(entityMetadata);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "Plugins.Base.GetEntityMetadata");
                // The error is logged and then rethrown, so callers see the failure. EntityExist
                // is the caller that turns a failure into false.
                throw;
            }

            return entityMetadata;
        }

        protected bool EntityExist(string entityLogicalName)
        {
            bool entityExist = false;

            if (!string.IsNullOrEmpty(entityLogicalName))
            {
                try
                {
                    var entityMetadata = GetEntityMetadata(entityLogicalName);
                    if (entityMetadata != null)
                        entityExist = true;
                }
                catch
                {
                    // Any metadata failure, including a name that does not exist, is reported as
                    // false and not thrown.
                    entityExist = false;
                }
            }

            return entityExist;
        }

        protected bool AttributeExist(EntityMetadata entityMetadata, string attributeLogicalName)
        {
            bool attributeExist = false;

            if (entityMetadata != null)
            {
                try
                {
                    // Names are compared without regard to case. If the cached metadata has no
                    // Attributes, this throws inside the try and the result is false.
                    var attributeMetadata = entityMetadata.Attributes.FirstOrDefault(item => item.LogicalName.ToLowerInvariant().Equals(attributeLogicalName.ToLowerInvariant()));
                    if (attributeMetadata != null)
                        attributeExist = true;
                }
                catch
                {
                    attributeExist = false;
                }
            }

            // Every check is logged, so it is kept in LoggedMessages and later appears in any
            // ThrowException text.
            LogMessage(string.Format("{0} AttributeExist: {1}", attributeLogicalName, attributeExist.ToString()));

            return attributeExist;
        }
        #endregion
    }
}
