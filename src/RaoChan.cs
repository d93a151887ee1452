/*
 * A destructible object with a hit counter that starts at 10; it swaps to its broken sprite and
 * turns off its collider and first child once the counter runs out.
 */
using UnityEngine;

public class RaoChan : ItemBase {
	public Sprite[] lsSprite;
	public int healthy = 10;
	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer> ().sprite = lsSprite [0];
	}
	
	/// <summary>
	/// Resets everything so a pooled copy is whole again each time it is enabled.
	/// </summary>
	void OnEnable()
	{
		healthy = 10;
		GetComponent<SpriteRenderer> ().sprite = lsSprite [0];
		GetComponent<BoxCollider2D> ().enabled = true;
		transform.GetChild (0).gameObject.SetActive (true);
	}
	public void RaoChanDie()
	{
		// The check comes before the decrement, so the object only breaks on the hit after the
		// counter has reached zero or below.
		if(healthy <=0)
		{
			GetComponent<SpriteRenderer> ().sprite = lsSprite [1];
			GetComponent<BoxCollider2D> ().enabled = false;
			transform.GetChild (0).gameObject.SetActive (false);
		}
		else
		{
			healthy -= 1;
		}
	}
}
