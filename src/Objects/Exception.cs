/*
 * Holds four string details of a failure as a data contract, so they can be serialized as plain
 * values.
 */
namespace LorvoZo.CRM2013.Plugin.RecycleBin.Objects
{
    #region Using System References
    using System.Runtime.Serialization;
    #endregion

    #region Using Microsoft References
    using Microsoft.Xrm.Sdk;
    #endregion

    #region DataContract Objects

    /// <summary>
    /// Properties lacking DataMember are left out of serialization.
    /// </summary>
    [DataContract]
    public class Exception
    {
        [DataMember]
        public string HelpLink { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string StackTrace { get; set; }
    }

    #endregion
}
