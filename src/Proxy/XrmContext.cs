#pragma warning disable CS1591

[assembly: Microsoft.Xrm.Sdk.Client.ProxyTypesAssemblyAttribute()]

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Proxy
{
	/// <summary>
	/// Represents a source of entities bound to a CRM service. It tracks and manages changes made to the retrieved entities.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public partial class XrmContext : Microsoft.Xrm.Sdk.Client.OrganizationServiceContext
	{
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public XrmContext(Microsoft.Xrm.Sdk.IOrganizationService service) : 
				base(service)
		{
		}
		
		/// <summary>
		/// Gets a binding to the set of all <see cref="LorvoZo.CRM2013.Plugin.RecycleBin.Proxy.ics_recyclebinentity"/> entities.
		/// </summary>
		public System.Linq.IQueryable<LorvoZo.CRM2013.Plugin.RecycleBin.Proxy.ics_recyclebinentity> ics_recyclebinentitySet
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.CreateQuery<LorvoZo.CRM2013.Plugin.RecycleBin.Proxy.ics_recyclebinentity>();
			}
		}
	}
}
#pragma warning restore CS1591
