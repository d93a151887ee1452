/*
 * Gives a pooled enemy a hit counter that callers wear down through MasterDie. When the counter is
 * spent, it plays a defeat animation, runs right after 2 seconds and returns to the "enemy" pool
 * after 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
public class MasterControl : ItemBase {

	Animator aniMs;
	public int healthy=15;
	// Use this for initialization
	void Start () {
		aniMs=GetComponent<Animator>();
		aniMs.Play("Master");
	}

    private void OnEnable()
    {
        // Reset on each enable, so a reused pooled instance starts with 15 again.
        healthy = 15;
    }
    public void MasterDie()
	{
		// Starting from 15, sixteen calls are needed: fifteen bring it down to 0, and the
		// sixteenth triggers defeat.
		if(healthy<=0)
		{
			aniMs.Play("MasterSory");
			StopCoroutine("MasterRun");
			StartCoroutine("MasterRun");
			StopCoroutine("Despawn");
			StartCoroutine("Despawn");
		}
		else
		{
			healthy--;
		}
	}
	IEnumerator MasterRun()
	{
		yield return new WaitForSeconds(2);
		aniMs.Play("MasterThua");
		GetComponent<Rigidbody2D>().velocity=new Vector2(4,0);

		
	}
	IEnumerator Despawn()
	{
		yield return new WaitForSeconds(4);
		PoolManager.Pools["enemy"].Despawn(transform);
	}
}
