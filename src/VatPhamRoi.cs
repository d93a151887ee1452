/*
 * A falling pickup that, on touching ground, turns into one of three ammo pickups, each with a
 * one-in-three chance.
 */
using UnityEngine;
using PathologicalGames;

public class VatPhamRoi : MonoBehaviour 
{

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "ground") 
		{	
			int i = Random.Range(0 , 3);
			if(i == 0)
			{
				PoolManager.Pools ["ItemV"].Spawn (PlayerControl.Instance.danloai1,transform.position , Quaternion.identity);
			}
			else if (i==1)
			{
				PoolManager.Pools ["ItemV"].Spawn (PlayerControl.Instance.danloai2,transform.position , Quaternion.identity);
			}
			else
			{
				PoolManager.Pools ["ItemV"].Spawn (PlayerControl.Instance.danloai3,transform.position , Quaternion.identity);
			}
			// The pickup removes itself after spawning its replacement, so only one pickup stays
			// on the ground.
			PoolManager.Pools ["ItemV"].Despawn (transform);
		}
	}
}
