/*
 * Carries one public integer, tagIndex, which starts at 1.
 */
namespace Modules.UI
{
    public class TaskExtendData
    {
        public int tagIndex = 1;
    }
}
