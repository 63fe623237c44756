/*
 * Declares an empty class with no fields or methods.
 */
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace ClientData
{
	public class RobotScoreInfo
	{
	}
}
