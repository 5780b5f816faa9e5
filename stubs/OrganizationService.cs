// A stand-in for the Dynamics CRM server's organization service, which no machine here has.
// It keeps the records in memory and serves the messages this plug-in assembly sends, and no more.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Stubs
{
    /// <summary>
    /// Stand-in for the CRM organization service: records in memory, metadata from <see cref="StandInMetadata"/>.
    /// </summary>
    public class OrganizationService : IOrganizationService
    {
        private readonly Dictionary<string, Dictionary<Guid, Entity>> records = new Dictionary<string, Dictionary<Guid, Entity>>();

        /// <summary>
        /// The entities' metadata, by logical name.
        /// </summary>
        public Dictionary<string, EntityMetadata> Metadata { get; } = StandInMetadata.Create();

        /// <summary>
        /// Adds a web resource shipped in the WebResources folder, as importing the solution does.
        /// </summary>
        public Guid CreateWebResource(string name)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebResources", name);
            return Create(new Entity("webresource") { ["name"] = name, ["content"] = Convert.ToBase64String(File.ReadAllBytes(path)) });
        }

        public Guid Create(Entity entity)
        {
            var primaryIdAttribute = entity.LogicalName + "id";
            var id = entity.Id != Guid.Empty ? entity.Id : entity.GetAttributeValue<Guid?>(primaryIdAttribute) ?? Guid.NewGuid();
            if (Table(entity.LogicalName).ContainsKey(id))
                throw Fault(string.Format("Cannot insert duplicate key: {0} with Id = {1} exists", entity.LogicalName, id));
            var record = new Entity(entity.LogicalName) { Id = id };
            record.Attributes.AddRange(entity.Attributes);
            record[primaryIdAttribute] = id;
            // statecode 0 and statuscode 1 are filled in for any entity that lacks them, and
            // createdon takes local time, where CRM stores UTC.
            if (!record.Contains("statecode"))
                record["statecode"] = new OptionSetValue(0);
            if (!record.Contains("statuscode"))
                record["statuscode"] = new OptionSetValue(1);
            record["createdon"] = DateTime.Now;
            Table(entity.LogicalName).Add(id, record);
            return id;
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            return Copy(Find(entityName, id), columnSet, ProxyType(entityName));
        }

        public void Update(Entity entity)
        {
            var id = entity.Id != Guid.Empty ? entity.Id : entity.GetAttributeValue<Guid>(entity.LogicalName + "id");
            var record = Find(entity.LogicalName, id);
            foreach (var attribute in entity.Attributes)
                record[attribute.Key] = attribute.Value;
        }

        /// <summary>
        /// Removes only this record: unlike CRM, no cascade or RemoveLink from the relationship
        /// metadata is applied, so records that reference it keep their lookups.
        /// </summary>
        public void Delete(string entityName, Guid id)
        {
            Find(entityName, id);
            Table(entityName).Remove(id);
        }

        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            string entityName;
            ColumnSet columnSet;
            IEnumerable<OrderExpression> orders;
            var conditions = new List<KeyValuePair<string, object>>();
            var byAttribute = query as QueryByAttribute;
            if (byAttribute != null)
            {
                entityName = byAttribute.EntityName;
                columnSet = byAttribute.ColumnSet;
                orders = byAttribute.Orders;
                conditions.AddRange(byAttribute.Attributes.Select((attribute, index) => new KeyValuePair<string, object>(attribute, byAttribute.Values[index])));
            }
            else
            {
                var expression = (QueryExpression)query;
                // Other operators, nested filters, Or and link entities throw
                // NotSupportedException here, where CRM serves them; results are never paged,
                // where CRM returns at most 5000 records a page.
                if (expression.Criteria.FilterOperator != LogicalOperator.And || expression.Criteria.Filters.Count > 0 || expression.LinkEntities.Count > 0
                    || expression.Criteria.Conditions.Any(condition => condition.Operator != ConditionOperator.Equal || condition.Values.Count != 1))
                    throw new NotSupportedException("The stand-in answers only Equal conditions joined by And");
                entityName = expression.EntityName;
                columnSet = expression.ColumnSet;
                orders = expression.Orders;
                conditions.AddRange(expression.Criteria.Conditions.Select(condition => new KeyValuePair<string, object>(condition.AttributeName, condition.Values[0])));
            }
            var found = Table(entityName).Values.Where(record => conditions.All(condition => record.Contains(condition.Key)
                && string.Equals(Convert.ToString(Comparable(record[condition.Key])), Convert.ToString(Comparable(condition.Value)), StringComparison.OrdinalIgnoreCase)));
            // OrderBy is stable: sorting by the last order first leaves the first order in charge
            foreach (var order in orders.Reverse())
                found = order.OrderType == OrderType.Ascending
                    ? found.OrderBy(record => Comparable(record.GetAttributeValue<object>(order.AttributeName)))
                    : found.OrderByDescending(record => Comparable(record.GetAttributeValue<object>(order.AttributeName)));
            var proxyType = ProxyType(entityName);
            var collection = new EntityCollection { EntityName = entityName };
            collection.Entities.AddRange(found.Select(record => Copy(record, columnSet, proxyType)).ToList());
            return collection;
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            // RetrieveEntity, SetState and BulkDelete answer with this plain OrganizationResponse
            // rather than their typed responses as CRM does, so casting the response fails;
            // RetrieveEntity also ignores EntityFilters.
            var response = new OrganizationResponse { ResponseName = request.RequestName };
            switch (request.RequestName)
            {
                case "Retrieve":
                    var target = (EntityReference)request["Target"];
                    response = new RetrieveResponse();
                    response.Results["Entity"] = Retrieve(target.LogicalName, target.Id, (ColumnSet)request["ColumnSet"]);
                    break;
                case "RetrieveMultiple":
                    response = new RetrieveMultipleResponse();
                    response.Results["EntityCollection"] = RetrieveMultiple((QueryBase)request["Query"]);
                    break;
                case "Create":
                    response = new CreateResponse();
                    response.Results["id"] = Create((Entity)request["Target"]);
                    break;
                case "Update":
                    Update((Entity)request["Target"]);
                    response = new UpdateResponse();
                    break;
                case "ExecuteMultiple":
                    response = ExecuteMultiple((OrganizationRequestCollection)request["Requests"], (ExecuteMultipleSettings)request["Settings"]);
                    break;
                case "RetrieveEntity":
                    EntityMetadata entityMetadata;
                    if (!Metadata.TryGetValue((string)request["LogicalName"], out entityMetadata))
                        throw Fault(string.Format("Could not find entity with name {0}", request["LogicalName"]));
                    response.Results["EntityMetadata"] = entityMetadata;
                    break;
                case "RetrieveAllEntities":
                    response = new RetrieveAllEntitiesResponse();
                    response.Results["EntityMetadata"] = Metadata.Values.ToArray();
                    break;
                case "SetState":
                    var moniker = (EntityReference)request["EntityMoniker"];
                    var record = Find(moniker.LogicalName, moniker.Id);
                    record["statecode"] = request["State"];
                    record["statuscode"] = request["Status"];
                    break;
                case "BulkDelete":
                    response.Results["JobId"] = BulkDelete((string)request["JobName"], (QueryExpression[])request["QuerySet"]);
                    break;
                default:
                    throw new NotSupportedException(string.Format("The stand-in does not serve the {0} message", request.RequestName));
            }
            return response;
        }

        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw new NotSupportedException("The stand-in does not serve Associate");
        }

        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw new NotSupportedException("The stand-in does not serve Disassociate");
        }

        private ExecuteMultipleResponse ExecuteMultiple(OrganizationRequestCollection requests, ExecuteMultipleSettings settings)
        {
            var items = new ExecuteMultipleResponseItemCollection();
            for (var index = 0; index < requests.Count; index++)
            {
                var item = new ExecuteMultipleResponseItem { RequestIndex = index };
                try
                {
                    item.Response = Execute(requests[index]);
                }
                catch (FaultException<OrganizationServiceFault> fault)
                {
                    item.Fault = fault.Detail;
                }
                if (!settings.ReturnResponses)
                    item.Response = null;
                if (item.Fault != null || settings.ReturnResponses)
                    items.Add(item);
                if (item.Fault != null && !settings.ContinueOnError)
                    break;
            }
            var response = new ExecuteMultipleResponse();
            response.Results["Responses"] = items;
            response.Results["IsFaulted"] = items.Any(item => item.Fault != null);
            return response;
        }

        /// <summary>
        /// Deletes what the queries find at once, and records how it went in a bulkdeleteoperation.
        /// </summary>
        private Guid BulkDelete(string jobName, QueryExpression[] querySet)
        {
            // CRM queues bulk deletion as an asynchronous system job and returns its id before
            // anything is deleted; here deletion finishes first, the first failure stops the rest
            // while earlier deletions stand, and no asyncoperation record with the returned id
            // exists.
            var jobId = Guid.NewGuid();
            var succeeded = true;
            try
            {
                foreach (var query in querySet)
                    foreach (var found in RetrieveMultiple(query).Entities)
                        Delete(found.LogicalName, found.Id);
            }
            catch (Exception)
            {
                succeeded = false;
            }
            Create(new Entity("bulkdeleteoperation")
            {
                ["name"] = jobName,
                ["asyncoperationid"] = new EntityReference("asyncoperation", jobId),
                ["statecode"] = new OptionSetValue(3),
                ["statuscode"] = new OptionSetValue(succeeded ? 30 : 31)
            });
            return jobId;
        }

        private Dictionary<Guid, Entity> Table(string entityName)
        {
            Dictionary<Guid, Entity> table;
            if (!records.TryGetValue(entityName, out table))
                records.Add(entityName, table = new Dictionary<Guid, Entity>());
            return table;
        }

        private Entity Find(string entityName, Guid id)
        {
            Entity record;
            if (!Table(entityName).TryGetValue(id, out record))
                throw Fault(string.Format("{0} With Id = {1} Does Not Exist", entityName, id));
            return record;
        }

        /// <summary>
        /// The assembly's proxy class for an entity, as CRM uses it for an assembly marked ProxyTypesAssembly, or null.
        /// </summary>
        private static Type ProxyType(string entityName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly.IsDefined(typeof(ProxyTypesAssemblyAttribute), false))
                .SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(type => type.GetCustomAttributes(typeof(EntityLogicalNameAttribute), false)
                    .Cast<EntityLogicalNameAttribute>().Any(attribute => attribute.LogicalName == entityName));
        }

        /// <summary>
        /// Copies the asked columns of a record into its proxy class, or into a plain Entity.
        /// </summary>
        private static Entity Copy(Entity record, ColumnSet columnSet, Type proxyType)
        {
            // The copy shares the stored attribute values, as Create shares the caller's, so
            // changing a returned EntityReference or OptionSetValue in place changes the stored
            // record, unlike CRM, whose answers are separate objects.
            var copy = proxyType != null ? (Entity)Activator.CreateInstance(proxyType) : new Entity(record.LogicalName);
            copy.Id = record.Id;
            copy.Attributes.AddRange(record.Attributes.Where(attribute => columnSet == null || columnSet.AllColumns || columnSet.Columns.Contains(attribute.Key)));
            return copy;
        }

        /// <summary>
        /// The value a query compares: a lookup's id, an option set's or money's value.
        /// </summary>
        private static object Comparable(object value)
        {
            if (value is EntityReference reference)
                return reference.Id;
            if (value is OptionSetValue option)
                return option.Value;
            if (value is Money money)
                return money.Value;
            return value;
        }

        private static FaultException<OrganizationServiceFault> Fault(string message)
        {
            return new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = message }, new FaultReason(message));
        }
    }
}
