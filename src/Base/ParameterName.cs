namespace LorvoZo.CRM2013.Plugin.RecycleBin.Base
{
    /// <summary>
    ///   The names of the plug-in execution context's input parameters.
    /// </summary>
    public static class ParameterName
    {
        #region Input Parameters

        public const string Target = "Target";

        public const string EntityMoniker = "EntityMoniker";

        #endregion
    }
}
