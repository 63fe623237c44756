/*
 * Builds random names by joining parts taken from the name rows. Singleton is set only once the
 * asset load callback runs.
 */
using UnityEngine;


public class Config_t_name : ScriptableObject
{
    public Item_t_name[] Array;

    public string GetRandomName()
    {
        string fmt = "{0}{1}{2}";
        int len = Array.Length;

        // Each part comes from its own random row, since Random.Range with ints excludes len. An
        // empty Array throws on indexing.
        return string.Format(fmt, Array[Random.Range(0, len)].f_name1, Array[Random.Range(0, len)].f_name2, Array[Random.Range(0, len)].f_name3);
    }

    public string GetRandomNameNew()
    {
        string fmt = "{0}{1}";
        int len = Array.Length;

        return string.Format(fmt, Array[Random.Range(0, len)].f_name1, Array[Random.Range(0, len)].f_name3);
    }

    public static Config_t_name Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_name.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_name;
			normal.Release();
		});
	}

}
