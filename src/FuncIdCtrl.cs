/*
 * Component that tags a button GameObject with the eFuncOpenKey it is locked behind.
 */
using UnityEngine;

public class FuncIdCtrl : MonoBehaviour
{
	private eFuncOpenKey funcId;

	public eFuncOpenKey FuncId
	{
		get {
			return funcId;
		}
		set {
			funcId = value;
		}
	}
}
