using UnityEngine;

/// <summary>
/// Stores the data that SaveInfor holds; the position is kept as a string through Exten.MyString
/// and read back with MyVector3.
/// </summary>
public class ItemBase : MonoBehaviour {

    public string Type;
    public int Id;
    public float speedrun;
    public SaveInfor GetInfor()
    {
        return new SaveInfor { Id = Id, Type = Type, speedrun = speedrun, ToDo = Exten.MyString(transform.position) };
    }
    public void SetInfor(SaveInfor item)
    {
        Id = item.Id;
        Type = item.Type;
        speedrun = item.speedrun;
        transform.position = Exten.MyVector3(item.ToDo);
    }
}
