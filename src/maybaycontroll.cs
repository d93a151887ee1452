using UnityEngine;
using PathologicalGames;

/// <summary>
/// Plane that ManagerController.SpawnMayBay brings in while the camera is held. It flies over the
/// hero dropping bombs, and lets the camera move again when it is shot down.
/// </summary>
public class maybaycontroll : ItemBase {

	public Transform bomBay;
	public int healthBay = 20;
	public float speed = 1.5f;

	void OnEnable()
	{
		healthBay = 20;
		CancelInvoke ("ThaBom");
		InvokeRepeating ("ThaBom", 1, 2);
	}

	void OnDisable()
	{
		CancelInvoke ("ThaBom");
	}

	void Update () 
	{
		if (PlayerControl.Instance.postP.x < transform.position.x - 0.1f) 
		{
			transform.Translate (Vector3.left * speed * Time.deltaTime);
		}
		else if (PlayerControl.Instance.postP.x > transform.position.x + 0.1f)
		{
			transform.Translate (Vector3.right * speed * Time.deltaTime);
		}
	}

	void ThaBom()
	{
		PoolManager.Pools ["danE"].Spawn (bomBay, transform.position + Vector3.down * 0.3f, Quaternion.identity);
		SoundManagerController.Instance.PlaySound (SoundTypes.bomMBay);
	}

	/// <summary>
	/// The callers take the damage off healthBay first.
	/// </summary>
	public void MaybayDie()
	{
		if (healthBay <= 0) 
		{
			SoundManagerController.Instance.PlaySound (SoundTypes.NoMaybay);
			PoolManager.Pools ["Explosion"].Spawn (PlayerControl.Instance.EffectNo, transform.position, Quaternion.identity);
			PlayerControl.Instance.anDiem (200);
			ManagerController.Ins.CanMove = true;
			PoolManager.Pools ["enemy"].Despawn (transform);
		}
	}
}
