/*
 * Declares an empty public class FetaDance with no members.
 */
namespace Dance
{
    public class FetaDance
    {
    }
}
