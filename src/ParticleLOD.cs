/*
 * On Start, deactivates the lows objects on low-tier devices and the middles objects on
 * middle-tier devices; other tiers keep everything active.
 */
using UnityEngine;

public class ParticleLOD : MonoBehaviour
{
	public GameObject[] lows;

	public GameObject[] middles;

	private void Start()
	{
		Device.SystemLevel.SysLevel sysLevel = Device.SystemLevel.Level();
		switch (sysLevel)
		{
		case Device.SystemLevel.SysLevel.Low:
			foreach (GameObject lowObj in this.lows)
			{
				// Null entries in the array are skipped.
				if (lowObj)
				{
					lowObj.SetActive(false);
				}
			}
			break;
		case Device.SystemLevel.SysLevel.Midding:
			foreach (GameObject middleObj in this.middles)
			{
				if (middleObj)
				{
					middleObj.SetActive(false);
				}
			}
			break;
		}
	}
}
