/*
 * A boat that the player boards by touching it. It then carries the player right while throwing
 * fish at them at a set interval, until it reaches ground. The player is parented to the boat so
 * they move with it.
 */
using UnityEngine;
using PathologicalGames;

public class beOldman : ItemBase {

	public GameObject oldDaythuyen;
	Transform Player;
	float speed;
	float time;
	Animator ani;
	Vector2 forceRight;
	Vector2 forceLeft;
	/// <summary>
	/// Set to 1 when the boat can be boarded and 0 once the player is on, so touching it again
	/// during the ride starts nothing new.
	/// </summary>
	int vacham =1;
	// Use this for initialization
	void Start () 
	{
		Player = GameObject.Find ("PlayerControl").transform;
		ani = oldDaythuyen.GetComponent<Animator> ();
	}
	
	/// <summary>
	/// Resets the boat for reuse from the pool. Fish are thrown every 2 s on easy and every 1 s
	/// otherwise.
	/// </summary>
	void OnEnable()
	{
		if (ManagerController.Ins.easy) 
		{
			time = 2;
		} 
		else 
		{
			time = 1;
		}
		vacham = 1;
		speed = 0;
		CancelInvoke ("Sinhca");
	}

	void Update () 
	{
		if (speed > 0) 
		{
			transform.Translate (Vector2.right * speed*Time.deltaTime);
			
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "vachamp") 
		{
			if (vacham == 1) 
			{
				PlayerControl.Instance.Be = transform;
				vacham = 0;
				speed = 1;
				Player.SetParent (transform);
				CancelInvoke ("Sinhca");
				InvokeRepeating ("Sinhca", 1, time);
				// Switching the Animator off and on restarts its animation from the beginning.
				ani.enabled = false;
				ani.enabled = true;
			}
		}
		// Reaching ground ends the ride: the player is unparented, fish stop and the boat stops
		// moving.
		if(other.tag == "ground")
		{
			PlayerControl.Instance.Be = null;
			ani.enabled = false;
			CancelInvoke ("Sinhca");
			Player.SetParent(null);
			speed = 0 ;
		}
	}
	void Sinhca()
	{
		// With integer ranges the push is 150 to 199 units to the right or 50 to 99 to the left,
		// always with 350 upward.
		forceRight = new Vector2 (Random.Range (150, 200), 350);
		forceLeft = new Vector2 (-Random.Range (50, 100), 350);
		float offsetRight = Random.Range(3f , 4f);
		float offsetLeft = Random.Range(-3f , -4f);
		// The values 0 and 1 (two chances in three) put the fish 3 to 4 units to the right, thrown
		// back left and flipped to face left. The value 2 puts it 3 to 4 units to the left, thrown
		// right.
		int i = Random.Range(0 , 3);
		if(i<2)
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectFish , transform.position + new Vector3(offsetRight ,-0.3f , 0) , Quaternion.identity);
			GameObject Fish =  PoolManager.Pools["enemy"].Spawn (PlayerControl.Instance.Fish, transform.position + new Vector3 (offsetRight, 0, 0), Quaternion.identity).gameObject;
			Fish.GetComponent<Rigidbody2D> ().AddForce (forceLeft);
			Fish.transform.localScale = new Vector3(-1,1,1);
		}
		else
		{
			PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectFish , transform.position + new Vector3(offsetLeft ,-0.3f , 0) , Quaternion.identity);
			Transform Fish2 =  PoolManager.Pools["enemy"].Spawn (PlayerControl.Instance.Fish, transform.position + new Vector3 (offsetLeft, 0, 0), Quaternion.identity);
			Fish2.gameObject.GetComponent<Rigidbody2D> ().AddForce (forceRight);
			Fish2.localScale = Vector3.one;
		}
	}
}
