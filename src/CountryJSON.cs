/*
 * Lazily loads Country.json into one shared instance and puts a built "Hot" continent in front of
 * the loaded ones. Hot holds up to 20 countries ordered by their hot rank. GetCountryById scans
 * every continent, Hot included, for a matching shortName, and returns an entry named Unknown when
 * there is no match.
 */
using UnityEngine;

[System.Serializable]
public class CountryJSON
{
	static CountryJSON m_JSON;
	[SerializeField]
	private Continent[] continentList;

	public static CountryLi GetCountryById(string id)
	{
		var li = new CountryLi();
		li.cnName = "Unknown";
		li.enName = "Unknown";
		li.shortName = "Unknown";
		// break leaves only the inner loop, so a later match in another continent overwrites li; a
		// hot country is the same object in Hot and in its own continent.
		for (var i=0; i<Json.continentList.Length; i++)
		{
			int len2 = Json.continentList[i].countryList.Length;
			for (var j = 0; j < len2 ; j++)
			{
				if (Json.continentList[i].countryList [j] != null && Json.continentList[i].countryList [j].shortName == id)
				{
                    li = Json.continentList[i].countryList[j];
					break;
				}
			}
		}
		return li;
	}

	public static CountryJSON Json
    {
        get
        {
            if (m_JSON == null)
            {
				var json = JsonUtility.FromJson<CountryJSON>(Global.LoadTxt("Country.json" ));
				Continent hot = new Continent ();
				hot.continent = "Hot";
				hot.countryList = new CountryLi[20];
				int ipt = 0;
				// Pass i collects countries whose hot equals i, so Hot is ordered by rank from 0
				// to 19. Countries with hot -1 never match, and slots left unfilled stay null,
				// which is why lookups check for null.
				for (int i=0;i<20;i++) {
					for (int j = 0; j < json.continentList.Length; j++) {
						int len2 = json.continentList [j].countryList.Length;
						for (int k = 0; k < len2; k++) {
							if (hot.countryList[19] == null && json.continentList [j].countryList [k].hot == i) {
								hot.countryList[ipt] = json.continentList [j].countryList [k];
								if (ipt >= 19) {
									break;
								}
								ipt += 1;
							}
						}
					}
				}
								
				m_JSON = new CountryJSON();
				// Index 0 is always Hot, and the loaded continents shift up by one.
				m_JSON.continentList = new Continent[json.continentList.Length + 1];
				m_JSON.continentList[0] = hot;
				for (int i = 0; i < json.continentList.Length; i++)
				{
					m_JSON.continentList[i + 1] = json.continentList[i];
				}
			}
			return m_JSON;
        }
    }

	public Continent[] Continents
    {
        get
        {
            return continentList;
        }
    }

	[System.Serializable]
	public class Continent
	{
		public CountryLi[] countryList;
		public string continent = "";
	}

	[System.Serializable]
	public class CountryLi
	{
		public string cnName="";
		public string enName="";
		public string shortName="";
		public int hot = -1;
	}

}
