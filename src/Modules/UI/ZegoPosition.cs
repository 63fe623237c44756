/*
 * Holds a three-element float array, allocated with each new instance.
 */
namespace Modules.UI
{
    internal class ZegoPosition
    {
        public float[] pos = new float[3];
    }
}
