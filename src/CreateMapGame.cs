using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CreateMapGame : MonoBehaviour
{
	/// <summary>
	/// This is the default mission name and can be changed per instance in the Inspector.
	/// </summary>
	public string MissionName = "Level1";

	/// <summary>
	/// Writes the layout of every item below this object to Resources under MissionName, where
	/// ManagerController.LoadLevel reads it.
	/// </summary>
	[ContextMenu("Save Map")]
	public void SaveMap()
	{
		List<SaveInfor> data = new List<SaveInfor>();
		foreach (ItemBase item in GetComponentsInChildren<ItemBase>())
		{
			data.Add(item.GetInfor());
		}
		ReadWriteFile.SaveToResources(data, MissionName);
	}
}
