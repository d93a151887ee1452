/*
 * Runs one enemy that reacts only within 8 units of PlayerControl.Instance.postP: it faces the
 * player, swings a melee attack inside 0.6 units, and otherwise follows an Id-specific behaviour
 * chosen from distance bands and the random rd and rdban that RandomE rerolls every 2 s. A kill
 * sets _isDie, disables the collider and starts EnemyDie, which rolls drops, scores 100, flickers
 * and deactivates the object; OnEnable reverses those changes when the object is enabled again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Enemy1 : ItemBase {
    public Transform groundck;
    public LayerMask Layercheck;
    public LayerMask check;
	public Transform bomE;
	public Transform danE;
	public Transform danphaoE;
	/// <summary>
	/// While true Update does nothing and a "boxdie" hit no longer kills; cleared only by OnEnable.
	/// </summary>
	public bool _isDie;
    private Animator eAnimator;
    private bool Isgroundck;
    private Vector3 localScale;
	/// <summary>
	/// True when the player was last more than 0.05 units to the right; sets the move direction and
	/// the sign of projectile velocity.
	/// </summary>
	private bool enemyRight;
	/// <summary>
	/// rd is 0 to 7, rdban alternates 0 and 1.
	/// </summary>
	private int rd;
	private int rdban;
	/// <summary>
	/// Lock the Id behaviour for 0.8 s after a melee swing or after Id 11's "eGiatminh".
	/// </summary>
	private bool timeE;
	private bool timeEhet;
	private bool checkHet;

    /// <summary>
    /// Integer Random.Range excludes 8. rdban flips each call, so attacks gated on it occur only in
    /// every other 2 s window.
    /// </summary>
    private void RandomE () {
		rd = Random.Range (0, 8);
		if (rdban != 1) {
			rdban = 1;
		} else {
			rdban = 0;
		}
	}

    /// <summary>
    /// Undoes a kill's fade and disabled collider. The Animator stays off after OnDisable until an
    /// "ac" trigger turns it on.
    /// </summary>
    void OnEnable() {
		checkHet = false;
		
		GetComponent<SpriteRenderer> ().color=Color.white;
		GetComponent<BoxCollider2D> ().enabled = true;
		_isDie = false;
		eAnimator = GetComponent<Animator>();
		if (Id==1){
			eAnimator.Play ("eNgi");
		}else if (Id==2){
			eAnimator.Play ("eNgiSungdai");
		}else if (Id==3){
			eAnimator.Play ("eNgivacphao");
		}else if (Id==4){
			eAnimator.Play ("eNgiSungdai");
		}else if (Id==5){
			eAnimator.Play ("eNgi");
		}else if (Id==6){
			eAnimator.Play ("eNgi");
		}else if (Id==7){
			eAnimator.Play ("eNgi");
		}else if (Id==8){
			eAnimator.Play ("eNgi");
		}else if (Id==9){
			eAnimator.Play ("eNgiSungdai");
		}else if (Id==10){
			eAnimator.Play ("eNgivacphao");
		}else if (Id==11){
			eAnimator.Play ("eNgivacphao");
		}else if (Id==12){
			eAnimator.Play ("eNgivacphao");
		}else if (Id==13){
			eAnimator.Play ("eNgivacphao");
		}
        // Cancelling first keeps one schedule; the zero delay rerolls at once.
        CancelInvoke("RandomE");
        
         InvokeRepeating("RandomE", 0f,2f);
    }

    void OnDisable()
    {
        eAnimator.enabled = false;
        CancelInvoke("RandomE");
    }

    void Update()
    {
		float distance=Vector2.Distance(transform.position,PlayerControl.Instance.postP);
		if (distance>8f) {
			return;
		}
		if ( _isDie) {
            return;
        }
			// The 0.05 dead zone avoids flipping when the player is straight above; Ids 8 and 9
			// set their own scale.
			if (PlayerControl.Instance.postP.x>transform.position.x+0.05f && Id!=8 && Id!=9){
				localScale = new Vector3 (-1f, 1f, 1f);
				enemyRight=true;
				transform.localScale=localScale;
			}
			else if (PlayerControl.Instance.postP.x<transform.position.x-0.05f && Id!=8 && Id!=9){
				localScale = new Vector3 (1f, 1f, 1f);
				enemyRight=false;
				transform.localScale=localScale;
			}
			// Near a living player the sound and the 0.8 s timer start once per swing while
			// "eChem" replays each frame; returning skips the Id behaviour.
			if (distance<0.6f && !PlayerControl.Instance.playerDie) {
				if (!timeE) {
					timeE = true;
					SoundManagerController.Instance.PlaySound(SoundTypes.eChem);
					StopCoroutine("timeEne");
					StartCoroutine("timeEne");
				}
				eAnimator.Play ("eChem");
				return;
			}
			// Until timeEne clears timeE the enemy stands still, even after the player leaves the
			// 0.6 unit range.
			if (timeE)
				return;
			// Id 1 walks toward the player within 3 units when speedrun is nonzero.
			if (Id==1){
				if (distance>3f){
					eAnimator.Play ("eNgi");
				} else if (speedrun==0) {
					eAnimator.Play ("eNgi");
				} else {
					eAnimator.Play ("eChay");
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				}
			}else if (Id==2){
				// Id 2 approaches from 6 to 4 units; closer, it shoots only when rdban is 1 and rd
				// is 0 to 4.
				if (distance>6f){
					eAnimator.Play ("eNgiSungdai");
				} else if (distance<=6f && distance>4f){
					if (speedrun==0) {
						eAnimator.Play ("eNgiSungdai");
					} else {
						eAnimator.Play ("eChaySungdai");
					}
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				} else {
					if (rdban==1 && rd<=4) {
						eAnimator.Play ("eBanSungdai");
					}else{
						eAnimator.Play ("eNgiSungdai");
					}
				}
			}else if (Id==3){
				if (distance>5f){
					eAnimator.Play ("eNgivacphao");
				} else if (distance == 5f){
					if (speedrun==0) {
						eAnimator.Play ("eNgivacphao");
					} else {
						eAnimator.Play ("eChayvacphao");
					}
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				} else {
					// Id 3 plays "eBanphao" only when rdban is 0 and rd is 5 to 7.
					if (rdban==1 || rd<=4) {
						eAnimator.Play ("eNgivacphao");
					}else{
						eAnimator.Play ("eBanphao");
					}
				}
			}else if (Id==4){
				// Id 4 moves only when speedrun is nonzero; closer than 4 it fires
				// "eBanSungdaiNgoi" when rdban is 0 and rd is 3 to 7.
				if (distance>5f){
					eAnimator.Play ("eNgiSungdai");
				} else if (distance<=5f && distance>4f){
					if (speedrun==0) {
						eAnimator.Play ("eNgiSungdai");
					} else {
						eAnimator.Play ("eChaySungdai");
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
					}
				} else {
					if (rdban==1 || rd<=2) {
						eAnimator.Play ("eNgiSungdai");
					}else{
						eAnimator.Play ("eBanSungdaiNgoi");
					}
				}
			}else if (Id==5){
				// Id 5 approaches between 3 and 5 units; closer than 3 it plays "eNembom" when
				// rdban is 0 and rd is 5 to 7.
				if (distance>5f){
					eAnimator.Play ("eNgi");
				} else if (distance<=5f && distance > 3f){
					if (speedrun==0) {
						eAnimator.Play ("eNgi");
					} else {
						eAnimator.Play ("eChayronren");
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
					}
				} else {
					if (rdban==1 || rd<=4) {
						eAnimator.Play ("eNgi");
					}else{
						eAnimator.Play ("eNembom");
					}
				}
			}else if (Id==6){
				// Within 5 units Id 6 ignores distance and rdban: rd 0 to 3 approaches, rd 4 to 7
				// plays "eNembom".
				if (distance>5f){
					eAnimator.Play ("eNgi");
				} else if(rd<4){
					if (speedrun==0) {
						eAnimator.Play ("eNgi");
					} else {
						eAnimator.Play ("eChayronren");
						if (enemyRight){
							transform.Translate (Vector3.right * speedrun * Time.deltaTime);
						}else{
							transform.Translate (Vector3.left * speedrun * Time.deltaTime);
						}
					}
				} else {
					eAnimator.Play ("eNembom");
				}
			}else if (Id==7){
				// Id 7 approaches between 3 and 6 units; closer than 3 it plays "eBanSungngan"
				// when rdban is 0 and rd is 4 to 7.
				if (distance>6f){
					eAnimator.Play ("eNgi");
				} else if (distance<=6f && distance>3f){
					if (speedrun==0) {
						eAnimator.Play ("eNgi");
					} else {
						eAnimator.Play ("eChayronren");
					}
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				} else {
					if (rdban==1 || rd<4) {
						eAnimator.Play ("eNgi");
					}else{
						eAnimator.Play ("eBanSungngan");
					}
				}
			} else if (Id==8){
				// Id 8 patrols without regard to the player: rd 0 to 2 runs right, 3 to 6 runs
				// left, 7 stands; rd 2 and 6 use "eChayronren" instead of "eChay".
				if (rd<3){
					if (rd<=1){
						eAnimator.Play ("eChay");
					} else {
						eAnimator.Play ("eChayronren");
					}
					transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (-1f, 1f, 1f);
				}else if (rd>=3 && rd<=6){
					if (rd<=5){
						eAnimator.Play ("eChay");
					} else {
						eAnimator.Play ("eChayronren");
					}
					transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (1f, 1f, 1f);
				} else if (rd>6){
					eAnimator.Play ("eNgi");
				}
			} else if (Id==9){
				if (rd<3){
					eAnimator.Play ("eChaySungdai");
					transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (-1f, 1f, 1f);
				}else if (rd>=3 && rd<=6){
					eAnimator.Play ("eChaySungdai");
					transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (1f, 1f, 1f);
				} else if (rd>6){
					eAnimator.Play ("eNgiSungdai");
				}
			} else if (Id==10){
				// Id 10 isn't excluded from facing, so these scales overwrite it. rd 6 or 7 runs
				// right, 3 to 5 left, 0 to 2 stands.
				if (rd<=8 && rd>=6){
					eAnimator.Play ("eChayvacphao");
					transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (-1f, 1f, 1f);
				}else if (rd>=3 && rd<6){
					eAnimator.Play ("eChayvacphao");
					transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					transform.localScale = new Vector3 (1f, 1f, 1f);
				}else if (rd<3){
					eAnimator.Play ("eNgivacphao");
				}
			} else if (Id==11){
				// Id 11: beyond 3.2 units "eNoichuyen"; the first frame in the 3 to 3.2 band after
				// enable plays "eGiatminh" with a sound and a 0.8 s lock; otherwise inside 3.2 it
				// plays "eNembom" when unlocked.
				if (distance>3.2f){
					eAnimator.Play ("eNoichuyen");
				}else if (distance<=3.2f&& distance>=3f && !timeEhet && !checkHet){
					timeEhet=true;
					eAnimator.Play ("eGiatminh");
					SoundManagerController.Instance.PlaySound(SoundTypes.eHet);
					StopCoroutine("timeEne");
					StartCoroutine("timeEne");
					checkHet=true;
				}else if (!timeEhet){
					eAnimator.Play ("eNembom");
				}
			} else if (Id==12){
						if (distance>6f){
					eAnimator.Play ("eNgivacphao");
				} else if (distance<=6f && distance>4f){
					if (speedrun==0) {
						eAnimator.Play ("eNgivacphao");
					} else {
						eAnimator.Play ("eChayvacphao");
					}
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				} else {
					// Id 12 approaches between 4 and 6 units; closer, it plays "eNgivacnam" when
					// rdban is 1 and rd is 0 to 3.
					if (rdban==1 && rd<=3) {
						eAnimator.Play ("eNgivacnam");
					}else{
						eAnimator.Play ("eNgivacphao");
					}
				}
			}else if (Id==13){
						if (distance>6f){
					eAnimator.Play ("eNgivacphao");
				} else if (distance<=6f && distance>4f){
					if (speedrun==0) {
						eAnimator.Play ("eNgivacphao");
					} else {
						eAnimator.Play ("eChayvacphao");
					}
					if (enemyRight){
						transform.Translate (Vector3.right * speedrun * Time.deltaTime);
					}else{
						transform.Translate (Vector3.left * speedrun * Time.deltaTime);
					}
				} else {
					// Same as Id 12, but rd 0 to 4 triggers "eNgivacnam".
					if (rdban==1 && rd<=4) {
						eAnimator.Play ("eNgivacnam");
					}else{
						eAnimator.Play ("eNgivacphao");
					}
				}
			}
    }

   	/// <summary>
   	/// Callers stop it by name first, so the 0.8 s counts from the latest start.
   	/// </summary>
   	IEnumerator timeEne () {
		yield return  new WaitForSeconds (0.8f);
		timeE = false;
		timeEhet = false;
	}
	void OnTriggerEnter2D(Collider2D collider)
	{

		// An "ac" trigger switches the Animator on; for Id 6 it also sets
		// ManagerController.Ins.CanMove to false.
		if (collider.tag == "ac") {
			eAnimator.enabled = true;
			if (Id==6){
				ManagerController.Ins.CanMove=false;
			}
		}
        else if (collider.tag == "EffectBomP")
        {
            SoundManagerController.Instance.PlaySound(SoundTypes.eChet2);
            KillEnemy2();
        } else if (collider.tag == "boxdie" || collider.tag == "boxdie2")
        {
            SoundManagerController.Instance.PlaySound(SoundTypes.eChet2);
			// The effect spawns 0.3 units below on every "boxdie" hit; only a living enemy is
			// killed.
			PoolManager.Pools ["Explosion"].Spawn(PlayerControl.Instance.EffectFish, new Vector3 (transform.position.x,transform.position.y - 0.3f,transform.position.z), Quaternion.identity);
            if (!_isDie)
            {
                KillEnemy();
            }
        }
	}

    /// <summary>
    /// Ids 6 and 13 also trigger ManagerController spawns; disabling the collider stops further
    /// trigger hits.
    /// </summary>
    public void KillEnemy()
    {
		if (Id==6) {
			ManagerController.Ins.SpawnMayBay ();
		} else if (Id==13) {
			ManagerController.Ins.SpawnMayBay2 ();
		}
        _isDie = true;
		eAnimator.Play ("eChet1");

        GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine("EnemyDie");

    }

    /// <summary>
    /// Like KillEnemy, but plays "eChet4" and adds an upward force of 220 once.
    /// </summary>
    public void KillEnemy2()
    {
		if (Id==6) {
			ManagerController.Ins.SpawnMayBay ();
		} else if (Id==13) {
			ManagerController.Ins.SpawnMayBay2 ();
		}
        _isDie = true;
     
		eAnimator.Play ("eChet4");
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 220f));
                GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine("EnemyDie");
    }

    /// <summary>
    /// rd 0 to 19: 3 calls SpawnVatPham, 0 spawns a random item[0] to item[11] into "ItemV", each a
    /// 1 in 20 chance. Alpha then steps 1.5, 0.8, 1.1, 0.4, 0.7, 0.3 s apart, and the object is
    /// deactivated about 1.5 s in.
    /// </summary>
    IEnumerator EnemyDie()
    {
		int rd=Random.Range(0,20);
		if (rd==3){
			ManagerController.Ins.SpawnVatPham();
		}
		if (rd<1){
			int rdi=Random.Range(0,12);
			PoolManager.Pools["ItemV"].Spawn(PlayerControl.Instance.item[rdi], transform.position, Quaternion.identity);
		}
		PlayerControl.Instance.anDiem(100);
		PlayerControl.Instance.ShowMenu ();

        SpriteRenderer render = GetComponent<SpriteRenderer>();
        bool check = false;

        int count = 5;
        while (true)
        {
            if (count <= 0)
            {
                StopCoroutine("EnemyDie");
                gameObject.SetActive(false);
                yield break;
            }
            if (check == true)
            {
                render.color = new Color(1, 1, 1, count / 5f);
            }
            else
            {
                render.color = new Color(1, 1, 1, count / 5f + 0.5f);
            }

            check = !check;

            count--;
            yield return new WaitForSeconds(0.3f);
        }
    }

	/// <summary>
	/// Spawns bomE 1 unit above the enemy, the same for either facing.
	/// </summary>
	public void eNembom(){
		if (enemyRight) {
			PoolManager.Pools["danE"].Spawn (bomE, transform.position + new Vector3 (0f, 1, 0), Quaternion.identity);
		} else {
			PoolManager.Pools["danE"].Spawn (bomE, transform.position + new Vector3 (0f, 1, 0), Quaternion.identity);
		}

	}
	/// <summary>
	/// Spawns danE 0.5 units up with speed 2 toward the facing side and plays the shot sound.
	/// </summary>
	public void eBanSungdai(){
		SoundManagerController.Instance.PlaySound(SoundTypes.eBanDan);
		if (enemyRight) {
			PoolManager.Pools["danE"].Spawn (danE, transform.position + new Vector3 (0f, 0.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (2f, 0);
		} else {
			PoolManager.Pools["danE"].Spawn (danE, transform.position + new Vector3 (0f, 0.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (-2f, 0);
		}

	}
	public void eBanSungdaiNgoi(){
		SoundManagerController.Instance.PlaySound(SoundTypes.eBanDan);
		if (enemyRight) {
			PoolManager.Pools["danE"].Spawn (danE, transform.position + new Vector3 (0f, 0.3f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (2f, 0);
		} else {
			PoolManager.Pools["danE"].Spawn (danE, transform.position + new Vector3 (0f, 0.3f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (-2f, 0);
		}

	}
	/// <summary>
	/// Like eBanSungdai with danphaoE from 0.6 units up, without a sound; eBanphaoNam fires from
	/// 0.25 units.
	/// </summary>
	public void eBanphao(){
		if (enemyRight) {
			PoolManager.Pools["danE"].Spawn (danphaoE, transform.position + new Vector3 (0f, 0.6f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (2f, 0);
		} else {
			PoolManager.Pools["danE"].Spawn (danphaoE, transform.position + new Vector3 (0f, 0.6f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (-2f, 0);
		}

	}
	public void eBanphaoNam(){
		if (enemyRight) {
			PoolManager.Pools["danE"].Spawn (danphaoE, transform.position + new Vector3 (0f, 0.25f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (2f, 0);
		} else {
			PoolManager.Pools["danE"].Spawn (danphaoE, transform.position + new Vector3 (0f, 0.25f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2 (-2f, 0);
		}

	}
	public void eChem(){

		// A zero direction makes the cast test only the 0.7 radius circle at the enemy; any
		// collider on PLayerMask there kills the player.
		if (Physics2D.CircleCast (transform.position, 0.7f, Vector2.zero,1f,PlayerControl.Instance.PLayerMask)) {
			PlayerControl.Instance.PlayerDie ();
		} 
	}

}
