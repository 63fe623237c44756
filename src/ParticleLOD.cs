using UnityEngine;

/// <summary>
/// Disables listed effects on lower device tiers; other tiers keep everything.
/// </summary>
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
			foreach (GameObject gameObject in this.lows)
			{
				if (gameObject)
				{
					gameObject.SetActive(false);
				}
			}
			break;
		case Device.SystemLevel.SysLevel.Midding:
			foreach (GameObject gameObject2 in this.middles)
			{
				if (gameObject2)
				{
					gameObject2.SetActive(false);
				}
			}
			break;
		}
	}
}
