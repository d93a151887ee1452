/*
 * An enemy bomb that explodes on ground or an object tagged "boxdie", and that also kills the
 * player when it hits the player's hitbox.
 */
using UnityEngine;
using PathologicalGames;

public class bomBay : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "ground" || other.gameObject.tag == "boxdie") 
		{
			PoolManager.Pools ["danE"].Despawn (gameObject.transform);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectBomP , transform.position, Quaternion.identity);
			SoundManagerController.Instance.PlaySound (SoundTypes.eNo);
		}
		// "vachamp" is the player's contact tag, and this branch calls PlayerDie before showing
		// the explosion.
		if (other.gameObject.tag == "vachamp") 
		{
			PoolManager.Pools ["danE"].Despawn (gameObject.transform);
			PlayerControl.Instance.PlayerDie ();
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectBomP , transform.position, Quaternion.identity);
			SoundManagerController.Instance.PlaySound (SoundTypes.eNo);	
		}
	}
}
