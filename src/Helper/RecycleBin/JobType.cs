namespace LorvoZo.CRM2013.Plugin.RecycleBin.Helper.RecycleBin
{
    /// <summary>
    /// The option values of ics_recyclebinjob.ics_jobtype.
    /// </summary>
    public enum JobType
    {
        DeleteJob = 100000000,

        RestoreJob = 100000001,

        StatusJob = 100000002
    }
}
