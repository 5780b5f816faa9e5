namespace LorvoZo.CRM2013.Plugin.RecycleBin.Base
{
    /// <summary>
    ///   Marks the plug-ins built on <see cref="BasePlugin"/>.
    /// </summary>
    public interface IBasePlugin
    {
    }
}
