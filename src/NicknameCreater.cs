/*
 * Builds a random nickname. The default is "player" plus a number. When the language setting is
 * "China", it is an adjective plus a name built from word lists loaded once from localization
 * files. Trace logs 100 samples.
 */
using UnityEngine;

public class NicknameCreater{
	static string[] China_ADJ;
	static string[] China_X1;
	static string[] China_X2;
	static string[] China_X3;
	static string[] China_SM;

	static public string GetRndName()
	{
		var ADJ = "";
		// Integer Random.Range excludes its upper bound, so the number runs from 10000000 to
		// 99999998.
		var name = "player" + Random.Range(10000000,99999999);

		if (GC.GameSetting.Setting.language == "China")
		{
			if (China_ADJ == null )
			{
                // Adjectives are read one per line, while the other lists are split on spaces.
                China_ADJ = Global.LoadTxt("China_Nickname_ADJ.txt" , true).Split('\n');
                China_X1 = Global.LoadTxt("China_Nickname_X1.txt", true).Split(' ');
                China_X2 = Global.LoadTxt("China_Nickname_X2.txt", true).Split(' ');
                China_X3 = Global.LoadTxt("China_Nickname_X3.txt", true).Split(' ');
                China_SM = Global.LoadTxt("China_Nickname_SM.txt", true).Split(' ');
            }

			ADJ = China_ADJ[Random.Range(0, China_ADJ.Length)];
			name = China_X1[Global.GetRndInt(0, China_X1.Length, 1)];
			// About one name in five uses an SM word; the rest join an X2 word and an X3 word.
			if (Random.Range(0, 100) < 20) {
				name += China_SM[Global.GetRndInt(0, China_SM.Length, 1)];
			}
			else {
				name += China_X2[Global.GetRndInt(0, China_X2.Length, 1)];
				name += China_X3[Global.GetRndInt(0, China_X3.Length, 1)];
			}
		}
		
		return ADJ + name;
	}

	static public void Trace()
	{
		var len = 100;
		var t = "";
		for(var i=0; i<len; i++)
		{
			t += GetRndName() + "\n";
		}
		Debug.Log(t);
	}
}
