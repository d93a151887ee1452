/*
 * A pooled "danP" object that never moves forward on its own. When spawned it takes its angle from
 * the player's state, and while chong_bool is true it follows the player's x every frame. Each
 * trigger tag has its own response: it spawns an effect, sometimes subtracts fixed damage from the
 * target's health field, and calls the target's die method. No hit branch despawns this object, so
 * one spawn can strike several targets, and it leaves the scene only through DespawnObj. Some
 * branches also return the other object to the "danE" pool.
 */
using UnityEngine;
using PathologicalGames;

public class danP4Controll : MonoBehaviour {

    public float speed;
    bool PlayerLookRight;
    bool Btn_Chong_bool;
    bool Btn_Ngoi_bool;
    bool Btn_Jump_bool;

    void OnEnable()
    {
        // The player's state is copied once per spawn, so later changes by the player do not turn
        // an object that is already active.
        PlayerLookRight = PlayerControl.Instance.PlayerLooksRight;
        Btn_Chong_bool = PlayerControl.Instance.chong_bool;
        Btn_Jump_bool = PlayerControl.Instance.btnNhay_bool;
        Btn_Ngoi_bool = PlayerControl.Instance.ngoi_bool;
        // Rules are checked in order: chong_bool gives 90°, jump and ngoi together give -90°, and
        // otherwise the facing gives 0° or 180°. Because the last test is simply the opposite of
        // the one before it, one of the four angles is always set.
        if (Btn_Chong_bool)
        {
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        else if (Btn_Jump_bool && Btn_Ngoi_bool)
        {
            transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        else if (PlayerLookRight)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else if (!PlayerLookRight)
        {
            transform.localEulerAngles = new Vector3(0, 0, 180);
        }
    }

    void Update()
    {
        if (PlayerControl.Instance.chong_bool)
        {
            // The two-argument Vector3 sets z to 0. The object keeps its own y and only its x
            // tracks postP.x.
            transform.position = new Vector3(PlayerControl.Instance.postP.x, transform.position.y);
        }
    }

    /// <summary>
    /// Called by an event at the end of the flame's animation, which returns the bullet to the pool.
    /// </summary>
    void DespawnObj()
    {
        PoolManager.Pools["danP"].Despawn(transform);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A trigger event can still arrive in the same frame after the object has been despawned,
        // and this check ignores it.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Enemies that are already dying are skipped, so KillEnemy and its sound do not run twice.
        // Such a hit matches none of the later tags and does nothing.
        if (other.tag == "enemy" && !other.GetComponent<Enemy1>()._isDie)
        {
            SoundManagerController.Instance.PlaySound(SoundTypes.eChet3);
            other.GetComponent<Enemy1>().KillEnemy();

            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
        }
        else if (other.tag == "oMan")
        {
            // The effect appears only when CuuoldMan returns false. The call is made on every
            // contact, whatever it returns.
            if (!other.GetComponent<oldMan>().CuuoldMan())
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            }


        }
        else if (other.tag == "mbay")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            // Damage is written straight into the target's health field. The target's die method
            // then checks whether health has run out.
            other.GetComponent<maybaycontroll>().healthBay = other.GetComponent<maybaycontroll>().healthBay - 5;
            other.GetComponent<maybaycontroll>().MaybayDie();

        }
        else if (other.tag == "truck")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            // truck, trong, tank, boss and flow each lose 6 per contact, mbay and master lose 5,
            // oto is set straight to 0, and e52, fish, raochan and enemy take no health change
            // before their die method.
            other.GetComponent<TruckControll>().health = other.GetComponent<TruckControll>().health - 6;
            other.GetComponent<TruckControll>().TruckDie();
        }
        else if (other.tag == "trong")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<trongControll>().healthy = other.GetComponent<trongControll>().healthy - 6;
            other.GetComponent<trongControll>().TrongDie();
        }
        else if (other.tag == "e52")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<ThungE52>().thungDie();
        }
        else if (other.tag == "fish")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<FishControl>().FishDie();
        }
        else if (other.tag == "tank")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<TankBoss>().health = other.GetComponent<TankBoss>().health - 6;
            other.GetComponent<TankBoss>().tankDie();
        }
        else if (other.tag == "boss")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<bossMap4>().health = other.GetComponent<bossMap4>().health - 6;
            other.GetComponent<bossMap4>().bossDie();
        }
        else if (other.tag == "flow")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            other.GetComponent<FlowerControl>().healthy = other.GetComponent<FlowerControl>().healthy - 6;
            other.GetComponent<FlowerControl>().FlowerDie();
        }
        else if (other.tag == "danB")
        {
            // "danB" and "danhoa" contacts only send the other object back to the "danE" pool,
            // with different effects and no damage.
            PoolManager.Pools["danE"].Despawn(other.transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
        }
        else if (other.tag == "danhoa")
        {
            PoolManager.Pools["danE"].Despawn(other.transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
        }
        else if (other.tag == "master")
        {
            // The other object is despawned first, and its MasterControl is then still read,
            // damaged by 5 and told to check for death.
            PoolManager.Pools["danE"].Despawn(other.transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            other.GetComponent<MasterControl>().healthy = other.GetComponent<MasterControl>().healthy - 5;
            other.GetComponent<MasterControl>().MasterDie();
        }
        else if (other.tag == "raochan")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            other.GetComponent<RaoChan>().RaoChanDie();
        }
        else if (other.tag == "oto")
        {
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            other.GetComponent<otoControl>().healthy = 0;
            other.GetComponent<otoControl>().otoDie();
        }
    }

}
