/*
 * Declares an empty AuditionDefine class in the Dance namespace.
 */
namespace Dance
{
    public class AuditionDefine
    {
    }
}
