/*
 * NPC chat codes with explicit values running consecutively from 201 to 214, grouped by prefix:
 * Shop, Order, Workshop, Pet, Purchase.
 */
namespace ClientData
{
    public enum eCourtyardShopNpcChat
    {
        Shop_Lock = 201,
        Shop_Normal = 202,
        Order_Normal = 203,
        Order_All_Complete = 204,
        Order_Visit = 205,
        Order_Visit_Complete = 206,
        Workshop = 207,
        Pet_Lock = 208,
        Pet_Normal = 209,
        Pet_Get = 210,
        Pet_No = 211,
        Pet_All = 212,
        Purchase_No = 213,
        Purchase_All = 214,
    }
}
