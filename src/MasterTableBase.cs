/*
 * Loads comma-separated text tables from Unity Resources into typed record objects.
 * MasterTableBase<T>.Load reads the asset and takes the first line as the header. Each later row
 * with a matching column count becomes a header-to-value dictionary, and MasterBase.Load copies it
 * into a new T by reflection. Records are stored both by their first column and in file order. The
 * table subclasses load a fixed file name and register themselves in the shared static instatnce
 * field, while MasterHeroe adds helpers that split its '_'-joined columns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Reflection;

/// <summary>
/// Record whose string columns VallevelID, VallevelPro, ItemID and ItemCount hold '_'-separated
/// lists, decoded by the Access methods below.
/// </summary>
public class MasterHeroe : MasterBase {
	public MasterHeroe() {
	}
	public string ID { get; protected set; }

	public string Name { get; protected set; }

	public string Desc { get; protected set; }

	public string VallevelID { get; protected set; }

	public string VallevelPro { get; protected set; }

	public float Speed { get; protected set; }

	public string ItemID { get; protected set; }

	public string ItemCount { get; protected set; }

	public float ItemTime { get; protected set; }

	public int MaxExp { get; protected set; }

	public int MonUpTime { get; protected set; }

	public int MonsterMaxCount { get; protected set; }

	public int AttackIconCount { get; protected set; }

	public int DeathPt { get; protected set; }

	public string BGM { get; protected set; }

	public int BossKeyCount { get; protected set; }

	public float MaxExpSpeed { get; protected set; }

	public float MaxMoveSpeed { get; protected set; }

	public string TwitterText { get; protected set; }

	/// <summary>
	/// Splits on '_', so "m1_m2" gives ["m1","m2"]. An empty VallevelID gives one empty entry.
	/// </summary>
	public List<string> AccessMonster()
	{
		var l = new List<string> ();

		var pattens = VallevelID.Split ('_');
		l.AddRange (pattens);

		return l;
	}
	/// <summary>
	/// Each '_' token must be an integer, or int.Parse throws; an empty VallevelPro throws too.
	/// </summary>
	public List<int> AccessMonsterPro()
	{
		var pro = new List<int> ();
		var pros = VallevelPro.Split ('_');
		foreach (var i in pros) {
			pro.Add (int.Parse(i));
		}
		return pro;
	}
	/// <summary>
	/// Keeps the token order but skips every "0" token, so "a_0_b" gives [a, b].
	/// </summary>
	public List<string> AccessItem()
	{
		var l = new List<string> ();
		var _items = ItemID.Split ('_');
		foreach (var i in _items) {
			if (i.Equals ("0")) {
				continue;
			}
			l.Add (i);
		}

		return l;

	}
	/// <summary>
	/// Nothing is skipped here, so each index matches a raw ItemID column, not a position in
	/// AccessItem's filtered list.
	/// </summary>
	public List<int> AccessItemCount()
	{
		var l = new List<int> ();

		var cs = ItemCount.Split ('_');

		foreach(var c in cs)
		{
			l.Add(int.Parse(c));
		}
		return l;
	}
	/// <summary>
	/// Each item takes the count of its own column, and the "0" tokens are dropped. For example,
	/// "a_0_b" with counts "1_2_3" gives {a:1, b:3}. A repeated item ID throws, and so do fewer
	/// counts than items.
	/// </summary>
	public Dictionary<string,int> AccessItemCounts()
	{
		var d = new Dictionary<string,int> ();
		var l = AccessItem ();
		var c = AccessItemCount ();

		for (int j = 0; j < l.Count; j++) {
			// The lookup uses the position in the unfiltered ItemID split, so skipped "0" columns
			// still count toward the index into the counts.
			d.Add (l [j], c[System.Array.IndexOf (ItemID.Split ('_'), l [j])]);
		}
		return d;
	}
}

/// <summary>
/// Resources path is filePath plus "item", so filePath needs its own trailing separator;
/// constructing another instance replaces the registered one.
/// </summary>
public class MasterItems : MasterTableBase<MasterItem>
{

	public static readonly string fileName = "item";

	public MasterItems(string filePath) : base()
	{
		Load (filePath + fileName);
		MasterTableBase<MasterItem>.instatnce = this;
	}
}

public class MasterItem : MasterBase
{
	public MasterItem() : base()
	{


	}
	public string ID { get; protected set; }

	public string Name { get; protected set; }

	public string Desc { get; protected set; }

	public int UnlockCost { get; protected set; }

	public int Cost { get; protected set; }

	public string Effect { get; protected set; }

	public int EffectCount { get; protected set; }

	public int Pro { get; protected set; }

	public string Icon { get; protected set; }

	public string TwitterText { get; protected set; }
}

/// <summary>
/// Same pattern as MasterItems, but for the "monster" asset.
/// </summary>
public class MasterMonsters : MasterTableBase<MasterMonster>
{

	public static readonly string fileName = "monster";

	public MasterMonsters(string filePath) : base()
	{
		Load (filePath + fileName);
		MasterTableBase<MasterMonster>.instatnce = this;
	}
}

public class MasterMonster : MasterBase
{
	public MasterMonster() : base()
	{


	}
	public string ID { get; protected set; }

	public string Name { get; protected set; }

	public string Desc { get; protected set; }

	public int Exp { get; protected set; }

	public string Icon { get; protected set; }

	public string TwitterText { get; protected set; }
}

public class MasterTableBase<T> where T : MasterBase, new()
{

	/// <summary>
	/// Being static in a generic class, there is one field per T, so the item and monster tables do
	/// not overwrite each other.
	/// </summary>
	public static MasterTableBase<T> instatnce;

	/// <summary>
	/// Keyed by each row's first column; every Load replaces both collections, so earlier rows are
	/// dropped.
	/// </summary>
	protected Dictionary<string, T> mastersDic;
	protected List<T> masterList;

	public MasterTableBase()
	{


	}

	public Dictionary<string,T> AllDic
	{ 
		get{ 
			return mastersDic;
		}
	}
	public List<T> AllList
	{ 
		get{ 
			return masterList;
		}
	}

	/// <summary>
	/// Resources.Load returns null when no asset matches the path, and the text read in the next
	/// Load then throws.
	/// </summary>
	public void Load(string filePath)
	{
		var masterData = (TextAsset)Resources.Load(filePath, typeof(TextAsset));

		Load (masterData);
	}
	public void Load(TextAsset ta)
	{
		var fileText = ta.text;
		// Removing '\r' keeps CRLF files from leaving '\r' on the last column; the appended '\n'
		// only adds an empty final line that the loop skips.
		fileText = fileText.Trim().Replace("\r", string.Empty) + "\n";

		var lines = fileText.Split ('\n').ToList();


		// Header names must match property names of T exactly, because they are used as reflection
		// lookups.
		var headerElements = lines[0].Split (',');

		lines.RemoveAt (0);

		this.mastersDic = new Dictionary<string, T>();
		this.masterList = new List<T>();

		foreach(var line in lines)
		{
			if (string.IsNullOrEmpty (line))
				continue;

			ParseLine (line, headerElements);
		}

	}
	/// <summary>
	/// Splitting on ',' has no quoting, so a value cannot contain a comma. A row with no comma, or
	/// with a column count other than the header's (such as "a,b" under a three-column header), is
	/// skipped silently.
	/// </summary>
	private void ParseLine(string line, string[] headerElements)
	{
		var elements = line.Split(',');

		if (elements.Length == 1)
			return;

		if (elements.Length != headerElements.Length)
			return;
		
		var paramDic = new Dictionary<string, string>();

		var newKey = string.Empty;

		for (int i = 0; i < elements.Length; i++)
		{
			// A repeated header name makes this Add throw.
			paramDic.Add(headerElements[i], elements[i]);

			if (i == 0)
				newKey = elements[i];
		}

		T newValue = new T ();
		newValue.Load (paramDic);

		// A repeated first-column value throws here and stops the rest of the Load, before that
		// row reaches masterList.
		mastersDic.Add (newKey, newValue);
		masterList.Add (newValue);
	}
}

/// <summary>
/// Base for record types, filling their properties from one parsed row.
/// </summary>
public class MasterBase
{
	public MasterBase()
	{

	}



	public void Load(Dictionary<string, string> param)
	{
		foreach (string key in param.Keys)
		{
			SetField(key, param [key]);
		}
	}
	private void SetField(string key, string value)
	{
		// GetType() gives the runtime subclass, so its properties are found. If no property has
		// this exact name, prop is null and the next line throws.
		PropertyInfo prop = GetType().GetProperty(key,
			BindingFlags.NonPublic |
			BindingFlags.Public |
			BindingFlags.Instance);

		// int, float, double and bool are parsed, and other property types are left unset. float
		// and double use the invariant culture so "1.5" parses in any locale, while int and bool
		// use the default parsers.
		if(prop.PropertyType == typeof(int))
		{
			prop.SetValue(this, int.Parse(value), null);

		}
		else if(prop.PropertyType == typeof(string))
		{
			prop.SetValue(this, value, null);

		}
		else if(prop.PropertyType == typeof(float))
		{
			prop.SetValue(this, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture), null);

		}
		else if(prop.PropertyType == typeof(double))
		{
			prop.SetValue(this, double.Parse(value, System.Globalization.CultureInfo.InvariantCulture), null);

		}	
		else if(prop.PropertyType == typeof(bool))
		{
			prop.SetValue(this, bool.Parse(value), null);
		}
	}

}
