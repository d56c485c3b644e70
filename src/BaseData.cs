/*
 * Serializable record for one placed map element: its unit type, prefab, position, skin, grass and
 * decorations.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BaseData {

	public MapUnit unit;
	public string prefabName;
	public Vector2 position;
	public int eLevelId;
	public int skinId;
	public string grassName;
	public int grassIndex;

	public List<DecorateInfo> decorates = new List<DecorateInfo>();



	/// <summary>
	/// Parses name into a MapUnit, with MapUnit.Null passed as the fallback value.
	/// </summary>
	public MapUnit GetUnitByName(string name)
	{
		return GlobalHelper.ConvertStrToEnum<MapUnit>(name, MapUnit.Null);
	}
}
