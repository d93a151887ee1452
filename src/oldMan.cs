using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Tied-up prisoner in the "enemy" pool. A shot, a grenade or the hero's melee frees him; when the
/// hero then touches him he hands over the pickup his Id names.
/// </summary>
public class oldMan : ItemBase {
	public bool cuu;
	Transform item;

	// LoadLevel calls this again after each spawn, so a pooled prisoner is tied up afresh.
	public void Start () {
		cuu = false;
		if (Id == 101) {
			item = PlayerControl.Instance.danloai1;
		} else if (Id == 102) {
			item = PlayerControl.Instance.danloai2;
		} else if (Id == 103) {
			item = PlayerControl.Instance.danloai3;
		}
	}
	/// <summary>
	/// Frees him and returns whether he was free already, so the shot that frees him is spent and
	/// later shots pass.
	/// </summary>
	public bool CuuoldMan()
	{
		if (cuu)
			return true;
		cuu = true;
		return false;
	}
	public void CuuThanhcong()
	{
		if (!cuu || item == null)
			return;
		PoolManager.Pools ["ItemV"].Spawn (item, transform.position, Quaternion.identity);
		item = null;
		StartCoroutine (Despawn ());
	}
	IEnumerator Despawn()
	{
		yield return new WaitForSeconds (1f);
		PoolManager.Pools ["enemy"].Despawn (transform);
	}
}
