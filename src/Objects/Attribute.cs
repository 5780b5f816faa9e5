#region

using System.Runtime.Serialization;
using Microsoft.Xrm.Sdk.Metadata;

#endregion

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Objects
{
    /// <summary>
    ///     The attribute.
    /// </summary>
    [DataContract]
    public class Attribute
    {
        /// <summary>
        /// Gets or sets Attribute logical name
        /// </summary>
        [DataMember]
        public string AttributeLogicalName { get; internal set; }

        /// <summary>
        /// Gets or sets Attribute value
        /// </summary>
        [DataMember]
        public string AttributeValue { get; internal set; }

        /// <summary>
        /// Gets or sets Attribute Type code
        /// </summary>
        [DataMember]
        public AttributeTypeCode? AttributeTypeCode { get; internal set; }
    }
}
