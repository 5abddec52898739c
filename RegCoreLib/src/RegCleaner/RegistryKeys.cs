/*
 * Declares an empty internal class with no members.
 */
namespace RegCoreLib.RegCleaner
{
    class RegistryKeys
    {
    }
}
