/*
 * Finds ics_recyclebinholding rows whose referenced entity reference id and recycle-bin entity
 * match values read through the base helper. For each holding, it sets the parent of every
 * ics_recyclebin row that matches the holding's referencing values to the target reference, then
 * deletes the holding. The target comes from the first Entity input parameter or, failing that,
 * the first EntityReference one.
 */
namespace LorvoZo.CRM2013.Plugin.RecycleBin.Async.RecycleBin
{
    #region Namespace

    using LorvoZo.CRM2013.Plugin.RecycleBin.Base;
    using LorvoZo.CRM2013.Plugin.RecycleBin.Proxy;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Query;
    using System;
    using System.Linq;
    using System.ServiceModel;

    #endregion

    /// <summary>
    /// Represents the SyncRecycleBin class.
    /// </summary>
    public class SyncRecycleBin : BasePlugin
    {
        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SyncRecycleBin()
        { }

        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public SyncRecycleBin(string unsecureXml, string secureXml) : base(unsecureXml, secureXml)
        { }

        #endregion

        #region Methods

        public override void Execute(IServiceProvider serviceProvider)
        {
            base.Execute(serviceProvider);

            // Stops at depth 3 or more, so a chain of triggered updates and deletes goes no
            // further. Depths 1 and 2 carry on.
            if (context.Depth > 2)
                return;

            try
            {
                // An Entity input supplies the target reference. Otherwise an EntityReference
                // input is used, and with neither nothing happens.
                Entity entityTarget = GetInputParameter<Entity>();

                EntityReference targetEntityRef = null;
                if (null != entityTarget)
                    targetEntityRef = entityTarget.ToEntityReference();
                else
                    targetEntityRef = this.GetInputParameter<EntityReference>();

                if(null != targetEntityRef)
                {
                    // Both values are read through the base helper without an explicit entity. The
                    // query runs only when the id string is non-empty and the reference is set.
                    string referencedEntityReferenceId = this.GetAttributeValue<string>("ics_entityreferenceid");
                    EntityReference referencedRecycleBinEntityId = this.GetAttributeValue<EntityReference>("ics_recyclebinentityid");

                    if(!string.IsNullOrEmpty(referencedEntityReferenceId) && null != referencedRecycleBinEntityId)
                    {
                        QueryExpression queryExpression = new QueryExpression(ics_recyclebinholding.EntityLogicalName);

                        queryExpression.ColumnSet = new ColumnSet("ics_referencingrecyclebinentityid", "ics_referencingentityreferenceid");
                        queryExpression.Criteria.AddCondition("ics_referencedentityreferenceid", ConditionOperator.Equal, referencedEntityReferenceId);
                        queryExpression.Criteria.AddCondition("ics_referencedrecyclebinentityid", ConditionOperator.Equal, referencedRecycleBinEntityId.Id);

                        EntityCollection entityCollection = service.RetrieveMultiple(queryExpression);

                        if(null != entityCollection && entityCollection.Entities.Count() > 0)
                        {
                            // Each holding row is deleted after its matches are updated, even when
                            // it has no referencing recycle-bin entity or no matching
                            // ics_recyclebin rows.
                            foreach(Entity entity in entityCollection.Entities)
                            {
                                EntityReference referencingRecycleBinEntityId = this.GetAttributeValue<EntityReference>("ics_referencingrecyclebinentityid", entity);

                                if(null != referencingRecycleBinEntityId)
                                {
                                    queryExpression = new QueryExpression(ics_recyclebin.EntityLogicalName);
                                    queryExpression.ColumnSet = new ColumnSet("ics_recyclebinid");

                                    queryExpression.Criteria.AddCondition("ics_recyclebinentityid", ConditionOperator.Equal, referencingRecycleBinEntityId.Id);
                                    // A recycle-bin row matches only when both its recycle-bin
                                    // entity and its entity reference id equal the holding's
                                    // referencing values.
                                    queryExpression.Criteria.AddCondition("ics_entityreferenceid", ConditionOperator.Equal, this.GetAttributeValue<string>("ics_referencingentityreferenceid", entity));

                                    EntityCollection references = service.RetrieveMultiple(queryExpression);

                                    if(null != references && references.Entities.Count() > 0)
                                    {
                                        foreach(Entity recycleBin in references.Entities)
                                        {
                                            // Only the id and parent are set, so the update
                                            // changes the parent link and leaves the other columns
                                            // alone.
                                            ics_recyclebin ics_RecycleBin = new ics_recyclebin
                                            {
                                                ics_recyclebinId = recycleBin.Id,
                                                ics_ParentRecycleBinId = targetEntityRef
                                            };

                                            service.Update(ics_RecycleBin);
                                        }
                                    }
                                }

                                service.Delete(entity.LogicalName, entity.Id);
                            }
                        }
                    }
                }
            }
            catch (FaultException<OrganizationServiceFault> fex)
            {
                ThrowException("RecycleBin.SyncRecycleBin", "Fault Exception Occured", fex);
            }
            catch (Exception ex)
            {
                ThrowException("RecycleBin.SyncRecycleBin", "Exception Occured", ex);
            }
        }

        /// <summary>
        /// Returns the first input parameter value whose runtime type is T, in the collection's
        /// enumeration order. It returns default(T), which is null for Entity and EntityReference,
        /// when nothing matches or the collection is empty.
        /// </summary>
        private T GetInputParameter<T>()
        {
            T result = default(T);

            if(null != context.InputParameters && context.InputParameters.Count() > 0)
            {
                result = context.InputParameters.Where(item => item.Value is T).Select(item => (T)item.Value).FirstOrDefault();
            }

            return result;
        }

        #endregion
    }
}
