/*
 * Holds one jump-table row. Config_t_jump parses f_Jumpuiflag into a UIFlag, and f_jumpname holds
 * the target IDs.
 */
using System; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using Modules.UI;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;

[Serializable]
public class Item_t_jump
{
	public TUInt f_functionid;
	public TString f_lfunctionname_old;
	public TString f_jumpiconflag;
	public TString f_Jumpuiflag;
	public TString f_jumpname;
	public TUInt f_jumpType;

	public TString f_lfunctionname { get { return Localization.Get(f_lfunctionname_old); } }
	
	//跳转表中有多个时，以;分隔
	public uint[] GetJumpIds() {
		// Parses on every call, so each caller gets a fresh array. CheckHasJumpId only tests that
		// the text is not empty.
		return GameHelper.ParseUIntArray(f_jumpname);
	}
	public bool CheckHasJumpId() {
		return !string.IsNullOrEmpty (f_jumpname);
	}
}
