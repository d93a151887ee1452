/*
 * A player bomb that goes off on contact and deals damage by target tag. For most targets it
 * lowers the target's health field and then calls the target's death check, which decides whether
 * the target is destroyed. Each hit shows an explosion and returns the bomb to its pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class bomPControll : MonoBehaviour 
{

	public int id;

	void OnEnable () 
	{
		// Switching the Animator off and on restarts its animation when a pooled bomb is reused.
		GetComponent<Animator> ().enabled = false;
		GetComponent<Animator> ().enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		
		if(other.gameObject.tag =="enemy")
		{
			// Stops any pending ground fuse so the bomb does not despawn a second time.
			StopCoroutine("Despawn");
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if (other.gameObject.tag == "oMan")
		{
			// Against an "oMan" the bomb explodes only when CuuoldMan returns false. Otherwise it
			// passes on untouched.
			if(!other.GetComponent<oldMan>().CuuoldMan())
			{
				other.GetComponent<oldMan>().CuuoldMan();
				SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
				PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
				PoolManager.Pools ["bomP"].Despawn (transform);
			}
		}
		else if(other.gameObject.tag == "truck")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			// Most targets lose 5 health per bomb. The "trong" target loses 18, "mbay" and "oto"
			// lose 4, and an "e52" crate is destroyed outright.
			other.GetComponent<TruckControll>().health -=5;
			other.GetComponent<TruckControll>().TruckDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if (other.tag == "trong") 
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<trongControll>().healthy -=18;
			other.GetComponent<trongControll>().TrongDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if (other.gameObject.tag == "e52") 
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<ThungE52>().thungDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if (other.gameObject.tag == "ground") 
		{
			// Only a bomb that is falling arms the fuse. Touching ground while rising does
			// nothing.
			if (GetComponent<Rigidbody2D> ().velocity.y < 0) 
			{
				StopCoroutine ("Despawn");
				// Restarting the fuse keeps one delay running even if ground is touched several
				// times.
				StartCoroutine ("Despawn");
			}
		} 
		else if (other.tag == "tank") 
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<TankBoss>().health -=5;
			other.GetComponent<TankBoss>().tankDie();
			PoolManager.Pools ["bomP"].Despawn (transform); 
		}
		else if (other.tag == "boss")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<bossMap4>().health -=5;
			other.GetComponent<bossMap4>().bossDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if(other.tag == "flow")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<FlowerControl>().healthy -=5;
			other.GetComponent<FlowerControl>().FlowerDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if(other.tag == "master")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<MasterControl>().healthy -=5;
			other.GetComponent<MasterControl>().MasterDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if(other.tag == "raochan")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
			other.GetComponent<RaoChan>().healthy -=5;
			other.GetComponent<RaoChan>().RaoChanDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
		else if(other.tag == "mbay")
		{
			// The "mbay" and "oto" branches play no bomb sound.
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			other.GetComponent<maybaycontroll>().healthBay -=4;
			other.GetComponent<maybaycontroll>().MaybayDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
			
		}
		else if(other.tag == "oto")
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);
			other.GetComponent<otoControl>().healthy -=4;
			other.GetComponent<otoControl>().otoDie();
			PoolManager.Pools ["bomP"].Despawn (transform);
		}
	}

	/// <summary>
	/// A bomb resting on the ground goes off 0.2 s after landing unless it hits something first.
	/// </summary>
	IEnumerator Despawn()
	{
		yield return new WaitForSeconds(0.2f);
		SoundManagerController.Instance.PlaySound(SoundTypes.bomP);
		PoolManager.Pools ["bomP"].Despawn (transform);
		PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP , transform.position ,Quaternion.identity);

	}

}
