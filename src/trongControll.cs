using UnityEngine;
using PathologicalGames;

/// <summary>
/// Bunker in the "enemy" pool; it takes several hits and is destroyed when its health runs out.
/// </summary>
public class trongControll : ItemBase {

	public int healthy = 30;

	void OnEnable()
	{
		healthy = 30;
		GetComponent<SpriteRenderer> ().color = Color.white;
	}

	public void TrongDie()
	{
		if (healthy <= 0) 
		{
			PlayerControl.Instance.anDiem (200);
			PoolManager.Pools ["enemy"].Despawn (transform);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectTrong, transform.position, Quaternion.identity);
		} 
		else 
		{
			StopCoroutine ("Doimau");
			StartCoroutine ("Doimau");
			healthy -= 1;
		}
	}
}
