/*
 * Describes one serialized soap row with a count, currency, reward and drop ID, plus a name
 * resolved through Localization.Get.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_soap
{
	public uint f_Files;
	public string f_SoapName_old;
	public uint f_SoapNum;
	public ushort f_SoapCurrency;
	public string f_SoapReward;
	public uint f_SoapDropID;
	public string f_SoapName { get { return Localization.Get(f_SoapName_old); } }
}
