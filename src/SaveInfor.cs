using System;


/// <summary>
/// BinaryFormatter in ReadWriteFile can only serialize types marked Serializable.
/// </summary>
[Serializable]
public class SaveInfor {

	public int Id;
	public string Type;
	public string ToDo;
	public float speedrun;

	public SaveInfor()
	{
	}
	public SaveInfor(int id, string type, string toDo,float Speedrun)
	{
		Id = id;
		Type = type;
		ToDo = toDo;
		speedrun = Speedrun;
	}



}
