/*
 * Runs a job requested by a record whose ics_jobtype value picks one of three actions, then writes
 * the text result back to that record's ics_output. A delete job starts the bulk delete through
 * RecycleJob and writes the new job id. A restore job reads a JSON list of entities from
 * ics_input, passes it to RestoreRecycleBin and writes the returned list as JSON. A status job
 * reads a job id from ics_input and writes that job's state and status text from RecycleJob.
 */
using LorvoZo.CRM2013.Plugin.RecycleBin.Base;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper;
using LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin;
using LorvoZo.CRM2013.Plugin.RecycleBin.Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Text;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Exception = System.Exception;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Sync.RecycleBinJob
{
    public class ManageRecycleBinJob : BasePlugin
    {
        public ManageRecycleBinJob()
        { }
        public ManageRecycleBinJob(string unsecureXml, string secureXml)
            : base(unsecureXml, secureXml) { }

        public override void Execute(IServiceProvider serviceProvider)
        {
            base.Execute(serviceProvider);
            // Deeper calls return without doing anything, so the update of ics_output below does
            // not run this logic a second time.
            if (context.Depth > 2)
                return;
            Exception ex = null;
            try
            {
                Entity target = null;
                EntityReference entityMonikerReference = null;
                // EntityMoniker is checked as well as Target, so the plug-in can find the
                // triggering record under either parameter name.
                if (context.InputParameters.Contains(ParameterName.EntityMoniker))
                    entityMonikerReference = (EntityReference)context.InputParameters[ParameterName.EntityMoniker];
                if (context.InputParameters.Contains(ParameterName.Target))
                {
                    // A Target that is not an Entity is cast to EntityReference, which throws if
                    // it is neither.
                    target = context.InputParameters[ParameterName.Target] as Entity;
                    if (target == null)
                        entityMonikerReference = (EntityReference)context.InputParameters[ParameterName.Target];
                }
                // The moniker takes priority, and the target's own reference is only used when
                // there is no moniker.
                if (target != null && entityMonikerReference == null)
                    entityMonikerReference = target.ToEntityReference();
                if (entityMonikerReference != null)
                {
                    OptionSetValue jobType = GetAttributeValue<OptionSetValue>("ics_jobtype");
                    if (jobType != null)
                    {
                        string input = GetAttributeValue<string>("ics_input");
                        string output = string.Empty;
                        RecycleJob recycleJob = new RecycleJob(service);
                        RestoreRecycleBin restoreRecycleBin = new RestoreRecycleBin(service);
                        switch (jobType.Value)
                        {
                            case (int)Helper.RecycleBin.JobType.DeleteJob:
                                // Writes the id as text, so it is the empty Guid's text when the
                                // service returned no JobId.
                                output = recycleJob.CreateBulkDeleteJob().ToString();
                                break;

                            case (int)Helper.RecycleBin.JobType.RestoreJob:
                                if (!string.IsNullOrEmpty(input))
                                {
                                    // ics_input must be a JSON array of RestoreEntity in UTF-8.
                                    // Malformed text throws, and the general catch block handles
                                    // it.
                                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<RestoreEntity>));
                                    MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(input));
                                    List<RestoreEntity> restoreEntites = (List<RestoreEntity>)serializer.ReadObject(memoryStream);
                                    List<RestoreEntity> filterRestoreEntites = restoreRecycleBin.RestoreRecycleBinEnties(restoreEntites);
                                    // When the restore returns null or an empty list, ics_output
                                    // is written as an empty string.
                                    if (filterRestoreEntites != null && filterRestoreEntites.Count() > 0)
                                        output = SerializationUtil.SerializeToJSONObject(filterRestoreEntites);
                                }
                                break;

                            case (int)Helper.RecycleBin.JobType.StatusJob:
                                if (!string.IsNullOrEmpty(input))
                                    output = recycleJob.GetBulkDeleteJobStatus(new Guid(input));
                                break;

                            default:
                                // An unknown job type still reaches the update below with an empty
                                // output, and the error is only thrown from the finally block
                                // afterwards.
                                ex = new NotImplementedException("Job Type can not be used");
                                break;
                        }
                        Dictionary<string, object> attributes = new Dictionary<string, object>();
                        attributes.Add("ics_output", output);
                        // target is passed by ref and may still be null here when the request
                        // carried only a reference.
                        UpdateEntity(attributes, ref target);
                    }
                }
            }
            catch (FaultException<OrganizationServiceFault> ofe)
            {
                ThrowException("RecycleBinJob.ManageRecycleBinJob", "Fault Exception Occured", ofe);
            }
            catch (Exception exc)
            {
                ThrowException("RecycleBinJob.ManageRecycleBinJob", "Exception Occured", exc);
            }
            finally
            {
                // Runs even after a normal return from the try block, so the unknown job type
                // error is raised as an InvalidPluginExecutionException carrying only its message.
                if (ex != null)
                    throw new InvalidPluginExecutionException(ex.Message);
            }
        }
    }
}
