using UnityEngine;

[ExecuteInEditMode]
public class CreateMapGame : MonoBehaviour
{
	/// <summary>
	/// This is the default mission name and can be changed per instance in the Inspector.
	/// </summary>
	public string MissionName = "Level1";
}
