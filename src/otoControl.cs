using UnityEngine;
using PathologicalGames;

/// <summary>
/// Car in the "enemy" pool; it drives at the hero when he is near and is destroyed when its health
/// runs out.
/// </summary>
public class otoControl : ItemBase {

	public int healthy = 10;

	void OnEnable()
	{
		healthy = 10;
		GetComponent<SpriteRenderer> ().color = Color.white;
	}

	void Update () 
	{
		float dis = Vector3.Distance (transform.position, PlayerControl.Instance.postP);
		if (dis > 3 && dis < 6 && PlayerControl.Instance.transform.position.x < transform.position.x) 
		{
			transform.Translate (Vector3.left * speedrun * Time.deltaTime);
		}
	}

	public void otoDie()
	{
		if (healthy <= 0) 
		{
			PlayerControl.Instance.anDiem (200);
			PoolManager.Pools ["enemy"].Despawn (transform);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo, transform.position, Quaternion.identity);
			//Spawn vat pham
			int i = Random.Range(0 , 12);
			PoolManager.Pools["ItemV"].Spawn(ManagerController.Ins.Item[i], transform.position, Quaternion.identity);
		} 
		else 
		{
			StopCoroutine ("Doimau");
			StartCoroutine ("Doimau");
			healthy -= 1;
		}
	}
}
