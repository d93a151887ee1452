/*
 * A breakable crate that explodes with an effect chosen by its Id, drops a random item and plays a
 * blast sound.
 */
using UnityEngine;
using PathologicalGames;

public class ThungE52 : ItemBase {

	public void thungDie()
	{
		PoolManager.Pools ["Dovat"].Despawn (transform);
		// Id 205 and 204 each get their own explosion effect, and every other Id gets the default
		// one.
		if(Id == 205)
		{
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo2, transform.position, Quaternion.identity);
		}
		else if(Id==204)
		{
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo3 ,transform.position , Quaternion.identity);
		}
		else
		{
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo , transform.position , Quaternion.identity);
		}
		// Spawn vat pham
		int i = Random.Range (0, 12);
		PoolManager.Pools["ItemV"].Spawn (ManagerController.Ins.Item[i], transform.position, Quaternion.identity);
		SoundManagerController.Instance.PlaySound (SoundTypes.NoMaybay);
	}
}
