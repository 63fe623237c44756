/*
 * Contract for data processors that register and later remove message handlers.
 */
namespace ClientData
{
    public interface IClentDataProcesser
    {
        void RegisterMessage();
        void RemoveMessage();
    }
}
