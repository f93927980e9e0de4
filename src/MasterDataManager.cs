/*
 * Loads the game's master tables and serves them by key. Awake registers the instance in
 * RefManager, InitData builds each table from the "Csv/" folder, and Get<T> returns a stored table
 * cast to the caller's type.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterDataManager : MonoBehaviour {

	public Dictionary<string, object> data = new Dictionary<string, object>();

	void Awake()
	{
		Scripts.Manager.RefManager.masterDataManager = this;

	}
	public void InitData()
	{
		string csvFilePath = "Csv/";
		MasterItems items = new MasterItems(csvFilePath);
		// Each table is keyed by its type's static fileName. Dictionary.Add throws on a repeated
		// key, so a second InitData call fails at the first table.
		data.Add(MasterItems.fileName, items);
		MasterMonsters monsters = new MasterMonsters(csvFilePath);
		data.Add (MasterMonsters.fileName, monsters);
		MasterHeroes heroes = new MasterHeroes(csvFilePath);
		data.Add (MasterHeroes.fileName, heroes);
		MasterBosses bosses = new MasterBosses(csvFilePath);
		data.Add (MasterBosses.fileName, bosses);
		MasterEvents events = new MasterEvents (csvFilePath);
		data.Add (MasterEvents.fileName, events);
		MasterBgBosses bgBosses = new MasterBgBosses (csvFilePath);
		data.Add (MasterBgBosses.fileName, bgBosses);
		MasterFgBosses fgBosses = new MasterFgBosses (csvFilePath);
		data.Add (MasterFgBosses.fileName, fgBosses);
		MasterBloodlines bloodlines = new MasterBloodlines (csvFilePath);
		data.Add (MasterBloodlines.fileName, bloodlines);
	}
	public T Get<T>(string fileName)
	{
		// Throws KeyNotFoundException before InitData has run or for an unknown key, and
		// InvalidCastException when T does not match the stored table.
		return (T)data [fileName];
	}
}
