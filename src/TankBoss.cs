/*
 * A boss tank that wakes when something tagged "ac" enters its trigger. While awake it creeps left
 * toward the player and switches between its running and firing animations. Hits pass through
 * tankDie, which counts health down from 100, flashes the sprite, and scores and despawns the tank
 * once health is gone.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;



public class TankBoss : ItemBase 
{
	public Transform danTank;
	public Transform EffectTank;
	public int health ;
	public Transform danTank2;
	Animator tankAni;
	bool ban;
	/// <summary>
	/// Stays false until the "ac" trigger, so the tank does nothing in Update until then.
	/// </summary>
	bool active;
	// Use this for initialization
	void Start () {
	
		tankAni = GetComponent<Animator> ();

	}
	
	void OnEnable()
	{
		health = 100;
		active = false;
	}


	void Update () 
	{
		if(active)
		{
			float dis = Vector3.Distance (transform.position, PlayerControl.Instance.postP);
			// It drives left only while the player is between 3 and 6 units away and to its left.
			// Otherwise it stands and plays the firing animation.
			if (dis > 3 && dis < 6) 
			{
				if (PlayerControl.Instance.transform.position.x < transform.position.x) 
				{
					tankAni.Play ("tankrun");
					// 0.5 units per second, scaled by frame time.
					transform.Translate (Vector3.left * 0.5f * Time.deltaTime);
				}
				else
				{
					tankAni.Play ("tankban");
				}
			} 
			else 
			{
				tankAni.Play ("tankban");
			}
		}
	}


	public  void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "ac")
		{
			active = true;
			ManagerController.Ins.CanMove = false;
		}
	}

	void Bandan()
	{

		// The integer range gives 0 to 9. The values 0 to 3 fire one shell (a 40% chance), 4
		// starts a four-shell burst (10%), and 5 to 9 fire nothing.
		int i = Random.Range (0, 10);
		if( i <= 3)
		{
			PoolManager.Pools ["danE"].Spawn (danTank, transform.position + Vector3.up * 2.1f + Vector3.left, Quaternion.identity);
			PoolManager.Pools ["Explosion"].Spawn (EffectTank, transform.position + new Vector3 (-1.1f, 2.2f, 0), Quaternion.identity);
		}
		if( i == 4)
		{
			StartCoroutine ("FunsionBanDan");
		}
	}


	/// <summary>
	/// Waits before each shot, so the four shells leave 0.5 s apart and the burst ends after about
	/// 2 s.
	/// </summary>
	IEnumerator FunsionBanDan()
	{
		int count = 4;
		while(true)
		{
			if (count <= 0) 
			{
				break;
			}
			yield return new WaitForSeconds (0.5f);
			count -= 1;
			PoolManager.Pools ["Explosion"].Spawn (EffectTank, transform.position + new Vector3 (-1.1f, 2.2f, 0), Quaternion.identity);
			PoolManager.Pools ["danE"].Spawn (danTank2, transform.position + Vector3.up * 2f + Vector3.left, Quaternion.identity);
		}
	}



	public void tankDie()
	{
		if (health <= 0) 
		{
			PlayerControl.Instance.anDiem (200);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo, transform.position, Quaternion.identity);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo, new Vector3 (transform.position.x - 0.5f, transform.position.y, transform.position.z), Quaternion.identity);
			PoolManager.Pools ["enemy"].Despawn (gameObject.transform);
		} 
		else 
		{
			// From 20 health down, the tank plays its dying animation and frees the player's
			// movement again, even though it still takes hits.
			if(health <=20)
			{
				tankAni.Play("tankdie");
			
				ManagerController.Ins.CanMove = true;
			}
			
			// Restarting the flash makes sure rapid hits never run two flash loops together.
			StopCoroutine ("DoimauGameObj");
			StartCoroutine ("DoimauGameObj");
			health -= 1;
		}
	}

	/// <summary>
	/// Toggles the tint five times, 0.1 s apart (tinted, white, tinted, white, tinted), then ends
	/// on white.
	/// </summary>
	IEnumerator DoimauGameObj()
	{
		SpriteRenderer material = GetComponent<SpriteRenderer> ();
		bool check = false;
		int count = 5;
		while(true)
		{
			if (count <= 0) {
				material.color = Color.white;
				break;
			}
			if (check) {
				material.color = Color.white;
			} else {
				material.color = new Color (1, 0.5f, 0.5f, 1);
			}
			check = !check;
			count -= 1;

			yield return new WaitForSeconds (0.1f);
		}	

	}
}
