#pragma warning disable CS1591

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Proxy
{
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public enum BulkDeleteOperationState
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Ready = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Suspended = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Locked = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Completed = 3,
	}
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public enum bulkdeleteoperation_statuscode
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WaitingForResources = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Waiting = 10,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		InProgress = 20,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Pausing = 21,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Canceling = 22,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Succeeded = 30,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Failed = 31,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Canceled = 32,
	}
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public enum ics_messagetype
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		INFO = 100000000,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EXCEPTION = 100000001,
	}
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public enum ics_recyclebinentityState
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Active = 0,
	}
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "5.0.9690.2165")]
	public enum SdkMessageProcessingStepStage
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Prevalidation = 10,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Preoperation = 20,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Postoperation = 40,
	}
}
#pragma warning restore CS1591
