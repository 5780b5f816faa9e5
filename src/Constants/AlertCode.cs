/*
 * Defines five compile-time string codes, one for each message kind named by its constant: error,
 * success, info, exception and performance.
 */
namespace LorvoZo.CRM2013.Plugin.RecycleBin.Constants
{
    /// <summary>
    /// Represents the AlertCode class.
    /// </summary>
    public class AlertCode
    {
        #region Message Variables

        public const string SYSTEM_ERROR_MESSAGE_CODE = "ERR001";

        public const string SYSTEM_SUCCESS_MESSAGE_CODE = "SUC001";

        public const string SYSTEM_INFO_MESSAGE_CODE = "INF001";

        public const string SYSTEM_EXCEPTION_MESSAGE_CODE = "EXC001";

        public const string SYSTEM_PERFORMANCE_MESSAGE_CODE = "PER001";

        #endregion
    }
}
