/*
 * Reads the magazine XML resource once on Start and hands its numbers to the shop panels.
 * subMagazineBonus prices go to the ability bonus panel and subMagazinePlayer rows to the player
 * upgrade panel. Each subMagazineTower node goes, in document order, to the tower panel at the
 * same list index. Only attribute indices below maxIdBonus are read, and a repeated bonus or
 * player node replaces the parameters set by the previous one.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class SubMagazineXMLLoader : MonoBehaviour {

	public SubMagazineAbilityBonuses subMagazineAbilityBonus;
	public SubMagazinePlayerAbilityController subMagazinePlayer;
	public List<SubMagazineTowerController> subMagazinesTower;
	public int maxIdBonus;

	// Use this for initialization
	void Start () {
		LoadSubMagazinesInfo ();
	}

	void LoadSubMagazinesInfo()
	{
		//загружаем XML
		TextAsset asset = (TextAsset)Resources.Load("magazine_info/magazine",typeof(TextAsset)); 
		//полная структура
		XmlDocument magazineXML = new XmlDocument(); 
		//загружаем XML
		magazineXML.LoadXml(asset.text); 
		//загружаем параметры бонусов магазина
		foreach (XmlElement node in magazineXML.SelectNodes("magazine/subMagazineBonus"))
		{
			List<int> parametrs = new List<int>();
			// Missing indices are skipped and the list closes up: with only bonus_0_price and
			// bonus_2_price present, button 1 gets bonus_2's price.
			for (int i = 0; i < maxIdBonus; ++i) {
				if (node.HasAttribute ("bonus_" + i + "_price"))
					parametrs.Add (int.Parse (node.GetAttribute ("bonus_" + i + "_price")));
			}
			subMagazineAbilityBonus.SetParametrs (parametrs);
		}
		//загружаем параметры магазинов игрока
		foreach (XmlElement node in magazineXML.SelectNodes("magazine/subMagazinePlayer"))
		{
			List<MagazineBonusParametrs> parametrs = new List<MagazineBonusParametrs>();
			for (int i = 0; i < maxIdBonus; ++i) {
				// A present bonus_i also needs bonus_i_price and bonus_i_steps holding integers,
				// or int.Parse throws.
				if (node.HasAttribute ("bonus_" + i))
					parametrs.Add (new MagazineBonusParametrs (int.Parse(node.GetAttribute ("bonus_" + i)), int.Parse(node.GetAttribute ("bonus_" + i + "_price")), int.Parse(node.GetAttribute ("bonus_" + i + "_steps"))));
			}
			subMagazinePlayer.SetParametrs (parametrs);
		}
		//загружаем параметры магазинов башни
		int index = 0;
		foreach (XmlElement node in magazineXML.SelectNodes("magazine/subMagazineTower"))
		{
			List<int> prices = new List<int>();
			for (int i = 0; i < maxIdBonus; ++i) {
				if (node.HasAttribute ("bonus_" + i+ "_price"))
					prices.Add (int.Parse(node.GetAttribute ("bonus_" + i + "_price")));
			}
			subMagazinesTower[index].SetParametrs (prices);
			index++;
		}
	}
}
