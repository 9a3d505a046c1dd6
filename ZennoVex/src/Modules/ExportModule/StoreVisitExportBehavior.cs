namespace ZennoVex.Modules.ExportModule
{
    /// <summary>
    /// How the server exports a store visit; the int value goes into the export path.
    /// </summary>
    public enum StoreVisitExportBehavior
    {
        NoChangesDetected = 0
    }
}
