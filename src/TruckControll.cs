/*
 * An enemy truck that drives toward the player, locks player movement and fires shells at a fixed
 * rate once something tagged "ac" enters its trigger. It is destroyed through TruckDie. Health
 * resets to 30 each time it is enabled.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class TruckControll : ItemBase {

	public Transform danTruck;
	public int health ;
	Animator truckAni;
	bool ban;
	/// <summary>
	/// A shared Material is tinted for the hit flash. It is reset to white on enable and disable so
	/// a flash cut short by despawning does not leave the tint behind.
	/// </summary>
	public Material material ;
	// Use this for initialization
	void Start () {
	
		truckAni = GetComponent<Animator> ();

	}
	
	void	OnEnable()
	{
		material.color = Color.white;
		// Clears any repeating fire left over from the truck's previous use in the pool.
		CancelInvoke ("Bandan");
		health = 30 ;

	}

	void OnDisable()
	{
		material.color = Color.white;
		CancelInvoke ("Bandan");
	}
	void Update () 
	{
		float dis = Vector3.Distance (transform.position, PlayerControl.Instance.postP);
		// The same distance rule as the tank: it moves left only while the player is 3 to 6 units
		// away and to its left.
		if (dis > 3 && dis < 6) 
		{
			if (PlayerControl.Instance.transform.position.x < transform.position.x) 
			{
				truckAni.Play ("truckbanh");
				transform.Translate (Vector3.left * 0.5f * Time.deltaTime);
			}
			else
			{
				truckAni.Play ("truckThan");
			}
		} 
		else 
		{
			truckAni.Play ("truckThan");
		}
	}

	public  void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "ac")
		{
			ManagerController.Ins.CanMove = false;
			// Cancelling first keeps a second trigger entry from stacking a second firing
			// schedule.
			CancelInvoke ("Bandan");
			if (ManagerController.Ins.easy) 
			{
				// The first shot comes after 2 s, then every 2 s on easy and every 1 s otherwise.
				InvokeRepeating ("Bandan", 2, 2);
			} 
			else 
			{
				InvokeRepeating ("Bandan", 2, 1);
			}
		}
	}

	IEnumerator DoimauGameObj()
	{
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

	void Bandan()
	{
		Transform dan = PoolManager.Pools["danE"].Spawn(danTruck , transform.position + Vector3.up*0.8f + Vector3.left ,Quaternion.identity);
		// The shell is given a fixed speed of 4 units per second to the left.
		dan.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-4f, 0);
	}

	public void TruckDie()
	{
		// For example, a bomb takes 5 and then calls this method. Starting from 30, each of the
		// first five bombs leaves 25, 19, 13, 7 and 1 health after the extra point lost here. The
		// sixth bomb brings health to -4, and the truck is destroyed.
		if (health <= 0) 
		{
			ManagerController.Ins.CanMove = true;
			PlayerControl.Instance.anDiem (200);
			CancelInvoke ("Bandan");
			PoolManager.Pools ["enemy"].Despawn (transform);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo, transform.position, Quaternion.identity);
			//Spawn vat pham
			int i = Random.Range(0 , 12);
			PoolManager.Pools["ItemV"].Spawn(ManagerController.Ins.Item[i], transform.position, Quaternion.identity);

		} 
		else 
		{
			StopCoroutine ("DoimauGameObj");
			StartCoroutine ("DoimauGameObj");
			health -= 1;
		}
	}
}
