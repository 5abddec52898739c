namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Columns of the Recycle Bin's shell folder, as GetDetailsOf numbers them.
    /// </summary>
    public enum RecycleBinProperty
    {
        SIZE = 3
    }
}
