/*
 * Declares an empty internal class that has no members at all.
 */
namespace BeldaDor.Tools.ConfigGen.UI
{
    internal class CommandOutput
    {
    }
}
