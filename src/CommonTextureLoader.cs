/*
 * Starts a load, with an empty callback, for each comma-separated name in Main.CommonTxts; does
 * nothing when that setting is null or empty.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class CommonTextureLoader : MonoBehaviour
{

	public static void Initialize()
	{
        if (string.IsNullOrEmpty(Main.CommonTxts))
        {
            return;
        }
        string[] commonTxts = Main.CommonTxts.Split(',');
        foreach (string commonTxt in commonTxts)
        {
            new CommonTextureAsset(commonTxt).Load(()=> { });
        }
	}
}
