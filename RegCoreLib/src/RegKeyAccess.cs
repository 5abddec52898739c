namespace RegCoreLib
{
    /// <summary>
    /// Registry access rights as the Windows API defines them.
    /// </summary>
    public class RegKeyAccess
    {
        public const int KEY_ALL_ACCESS = 0xF003F;
    }
}
