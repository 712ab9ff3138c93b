/*
 * Stores strings in PlayerPrefs under keys prefixed with GC.Config.gameTag, or as files in the
 * persistent Save folder through Global. Clear deletes every PlayerPrefs key.
 */
using UnityEngine;
using GC_Utility;

public class GC_SaveManager : GC_BaseManager
{
	public void Clear()
	{
		PlayerPrefs.DeleteAll();
		Debug.Log("Clear");
	}

	public string Load(string key)
	{
		return PlayerPrefs.GetString(GC.Config.gameTag + key);
	}

	public void Save(string key , string json)
	{
		PlayerPrefs.SetString(GC.Config.gameTag + key, json);
	}
    
	public void Save2File(string file, string json) {
		Global.SavePersistentText("Save", file, json);
	}

	public string Load2File(string file) {
		return Global.LoadPersistentText("Save", file);
	}
}
