using System.Collections;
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
    /// <summary>
    /// The hit flash of the bunker and the car: five 0.1 s steps starting on red, then white.
    /// </summary>
    protected IEnumerator Doimau()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        for (int count = 5; count > 0; count--)
        {
            render.color = count % 2 == 1 ? new Color(1, 0.5f, 0.5f, 1) : Color.white;
            yield return new WaitForSeconds(0.1f);
        }
        render.color = Color.white;
    }
}
