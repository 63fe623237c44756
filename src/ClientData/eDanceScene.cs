/*
 * Byte-sized dance scene codes, seven in all, numbered 0 to 6 in declaration order.
 */
namespace ClientData
{

    //舞蹈type
    public enum eDanceScene : byte
    {
        ccxc = 0,
        gjwt,
        qcxy,
        qdjy,
        wlsj,
        xywt,
        yfss,
    }

}
