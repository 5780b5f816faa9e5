/*
 * Starts and checks the bulk delete jobs that clear the recycle bin's stored data, through the
 * organization service passed to the constructor. CreateBulkDeleteJob submits one BulkDelete
 * request over the holding, log and recycle bin entities and returns the new job's id.
 * GetBulkDeleteJobStatus takes such an id back, finds the matching bulk delete operation and
 * reports its state and status as a small JSON string.
 */
using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
using System;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Query;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin
{
    public class RecycleJob
    {
        private IOrganizationService service;

        public RecycleJob(IOrganizationService service)
        {
            this.service = service;
        }

        public Guid CreateBulkDeleteJob()

        {
            // Stays Guid.Empty when the response or its JobId value is null, so the caller then
            // gets an empty Guid instead of a job id.
            Guid output = Guid.Empty;
            // None of the three queries has criteria, so the job matches every holding, log and
            // recycle bin record that exists when it runs.
            QueryExpression recyclebinHoldingQuery = new QueryExpression()
            {
                EntityName = ics_recyclebinholding.EntityLogicalName,
                Distinct = false,
            };
            QueryExpression recyclebinLogQuery = new QueryExpression()
            {
                EntityName = ics_recyclebinlog.EntityLogicalName,
                Distinct = false,
            };
            QueryExpression recyclebinQuery = new QueryExpression()
            {
                EntityName = ics_recyclebin.EntityLogicalName,
                Distinct = false,
            };
            OrganizationRequest request = new OrganizationRequest()
            {
                RequestName = "BulkDelete",
            };
            request["JobName"] = string.Format("Empty Recycle Bin @ {0}", DateTime.Now);
            request["QuerySet"] = new QueryExpression[] { recyclebinHoldingQuery, recyclebinLogQuery, recyclebinQuery };
            // A start time of now with an empty recurrence pattern submits a one-off job that can
            // begin at once rather than a recurring one.
            request["StartDateTime"] = DateTime.Now;
            request["ToRecipients"] = new Guid[0];
            request["CCRecipients"] = new Guid[0];
            request["SendEmailNotification"] = false;
            request["RecurrencePattern"] = string.Empty;
            OrganizationResponse orgResponse = service.Execute(request);
            if (orgResponse != null && orgResponse["JobId"] != null)
                output = (Guid)orgResponse["JobId"];
            return output;
        }

        public string GetBulkDeleteJobStatus(Guid jobId)
        {
            // Returned unchanged for an empty id, when no operation matches, or when the first row
            // is not a BulkDeleteOperation.
            string output = "{}";
            if (!jobId.Equals(Guid.Empty))
            {
                QueryByAttribute jobQuery = new QueryByAttribute();
                jobQuery.ColumnSet = new ColumnSet(true);
                jobQuery.EntityName = BulkDeleteOperation.EntityLogicalName;
                // The id passed in is matched against asyncoperationid, and all columns are loaded
                // so that StateCode and StatusCode are present.
                jobQuery.Attributes.Add("asyncoperationid");
                jobQuery.Values.Add(jobId);
                var jobEntity = service.RetrieveMultiple(jobQuery);
                if (jobEntity != null && jobEntity.Entities.Count() > 0)
                {
                    BulkDeleteOperation bulkDeleteOperation = jobEntity.Entities.FirstOrDefault() as BulkDeleteOperation;
                    if (bulkDeleteOperation != null)
                    {
                        BulkDeleteOperationState state = bulkDeleteOperation.StateCode.Value;
                        bulkdeleteoperation_statuscode statusCode = (bulkdeleteoperation_statuscode)bulkDeleteOperation.StatusCode.Value;
                        // The enum member names are written into the text as they are, with no
                        // escaping.
                        output = "{\"State\": \"" + state.ToString() + "\", \"Status\": \"" + statusCode.ToString() + "\"}";
                    }
                }
            }
            return output;
        }
    }
}
