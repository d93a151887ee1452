using UnityEngine;
using PathologicalGames;

public class DespawnObj : MonoBehaviour {
	public int id;
	// Use this for initialization
	void Start () {

		// Only ids 1 and 10 return to the Explosion pool, after 0.8 s and 1 s; other ids stay.
		// OnEnable has already scheduled it on the first spawn, so that schedule is replaced.
		CancelInvoke("Despawn");
		if (id==1){
			Invoke("Despawn",0.8f);	
		}else if (id==10){
			Invoke("Despawn",1f);	
		}
		
	}
	void OnEnable(){
	
		if (id==1){
		
			Invoke("Despawn",0.8f);	
		}else if (id==10){
			Invoke("Despawn",1f);	
		}

	}
	void Despawn(){
		PoolManager.Pools["Explosion"].Despawn(transform);
	}
}
