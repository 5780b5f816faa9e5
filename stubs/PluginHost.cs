// A stand-in for the Dynamics CRM server's part in running a plug-in: the execution context, and the service
// provider that hands the plug-in that context, the organization service factory and the tracing service.

using System;
using System.Collections.Generic;
using Microsoft.Xrm.Sdk;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Stubs
{
    /// <summary>
    /// Stand-in for the execution context CRM hands a plug-in.
    /// </summary>
    public class PluginExecutionContext : IPluginExecutionContext
    {
        public int Stage { get; set; }
        public IPluginExecutionContext ParentContext { get; set; }
        public int Mode { get; set; }
        public int IsolationMode { get; set; }
        public int Depth { get; set; }
        public string MessageName { get; set; }
        public string PrimaryEntityName { get; set; }
        public Guid? RequestId { get; set; }
        public string SecondaryEntityName { get; set; }
        public ParameterCollection InputParameters { get; set; }
        public ParameterCollection OutputParameters { get; } = new ParameterCollection();
        public ParameterCollection SharedVariables { get; } = new ParameterCollection();
        public Guid UserId { get; set; }
        public Guid InitiatingUserId { get; set; }
        public Guid BusinessUnitId { get; set; }
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public Guid PrimaryEntityId { get; set; }
        public EntityImageCollection PreEntityImages { get; } = new EntityImageCollection();
        public EntityImageCollection PostEntityImages { get; } = new EntityImageCollection();
        public EntityReference OwningExtension { get; set; }
        public Guid CorrelationId { get; set; }
        public bool IsExecutingOffline { get; set; }
        public bool IsOfflinePlayback { get; set; }
        public bool IsInTransaction { get; set; }
        public Guid OperationId { get; set; }
        public DateTime OperationCreatedOn { get; set; }
    }

    /// <summary>
    /// Stand-in for the tracing service: keeps what is traced.
    /// </summary>
    public class TracingService : ITracingService
    {
        public List<string> Lines { get; } = new List<string>();

        public void Trace(string format, params object[] args)
        {
            Lines.Add(args.Length == 0 ? format : string.Format(format, args));
        }
    }

    /// <summary>
    /// Stand-in for the service provider CRM hands a plug-in, and for the running of a plug-in for a step.
    /// </summary>
    public class PluginHost : IServiceProvider, IOrganizationServiceFactory
    {
        private readonly IOrganizationService service;

        public PluginHost(IOrganizationService service, PluginExecutionContext context)
        {
            this.service = service;
            Context = context;
        }

        public PluginExecutionContext Context { get; }

        public TracingService TracingService { get; } = new TracingService();

        /// <summary>
        /// Runs a plug-in for a step (message and stage) with its input parameters, as CRM does: the entity the
        /// Target or EntityMoniker names is the primary entity, the depth is 1, and the user is the caller.
        /// </summary>
        public static PluginHost Run(IPlugin plugin, IOrganizationService service, string messageName, int stage, ParameterCollection inputParameters)
        {
            var target = inputParameters.Contains("Target") ? inputParameters["Target"] : inputParameters.Contains("EntityMoniker") ? inputParameters["EntityMoniker"] : null;
            var reference = target is Entity entity ? entity.ToEntityReference() : target as EntityReference;
            var context = new PluginExecutionContext
            {
                MessageName = messageName,
                Stage = stage,
                Depth = 1,
                UserId = Guid.NewGuid(),
                InputParameters = inputParameters,
                PrimaryEntityName = reference != null ? reference.LogicalName : "none",
                PrimaryEntityId = reference != null ? reference.Id : Guid.Empty
            };
            var host = new PluginHost(service, context);
            plugin.Execute(host);
            return host;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPluginExecutionContext))
                return Context;
            if (serviceType == typeof(IOrganizationServiceFactory))
                return this;
            if (serviceType == typeof(ITracingService))
                return TracingService;
            return null;
        }

        public IOrganizationService CreateOrganizationService(Guid? userId)
        {
            return service;
        }
    }
}
