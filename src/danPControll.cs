/*
 * Runs a pooled "danP" object. When spawned it takes its angle from the player's state, and each
 * frame it moves along its own local right at speed. It returns to the pool once it leaves the
 * orthographic view of Camera.main. On a trigger with the ground or any handled target tag it
 * spawns an effect, in some cases damages the target, calls the target's die method, and despawns
 * itself. id 1 gives the stronger EffectBomP and extra damage on several tags, while other ids
 * give lighter effects and usually no direct damage.
 */
using UnityEngine;
using PathologicalGames;

public class danPControll : MonoBehaviour {

    public float speed;
    /// <summary>
    /// id 1 selects EffectBomP and the extra damage in most hit branches; every other value takes
    /// the else paths.
    /// </summary>
    public int id;
    bool PlayerLookRight;
    bool Btn_Chong_bool;
    bool Btn_Ngoi_bool;
    bool Btn_Jump_bool;
    void OnEnable()
    {
        PlayerLookRight = PlayerControl.Instance.PlayerLooksRight;
        Btn_Chong_bool = PlayerControl.Instance.chong_bool;
        Btn_Jump_bool = PlayerControl.Instance.btnNhay_bool;
        Btn_Ngoi_bool = PlayerControl.Instance.ngoi_bool;
        // Same order as in danP4Controll: chong_bool first, then jump together with ngoi, then
        // facing. Because Translate below works in local space, 90° sends the object up, -90° down
        // and 180° left.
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
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Translate uses Space.Self by default, so the angle set in OnEnable is the travel
        // direction. Example: speed 10 with a 0.02 s frame moves it 0.2 units.
        transform.Translate(Vector3.right * speed * Time.deltaTime);

        // Despawns once the bullet leaves the orthographic view. Half-height is orthographicSize
        // and half-width is size * aspect.
        if (transform.position.y > Camera.main.transform.position.y + Camera.main.orthographicSize)
        {
            // The else-if chain makes sure at most one despawn happens per frame, even when the
            // object is outside on two sides at once, such as above and to the right.
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (transform.position.x > Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect)
        {
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (transform.position.x < Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect)
        {
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
        {
            PoolManager.Pools["danP"].Despawn(transform);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (other.tag == "ground" || other.tag == "boxdie")
        {


            // For ids other than 1, chong_bool is read at the moment of impact, not at spawn, to
            // choose between EffectDanP and EffectDanP2.
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);

            }
            else
            {
                if (!PlayerControl.Instance.chong_bool)
                {
                    PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
                }
                else
                {
                    PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
                }
            }
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "enemy" && !other.GetComponent<Enemy1>()._isDie)
        {
            SoundManagerController.Instance.PlaySound(SoundTypes.eChet);
            other.GetComponent<Enemy1>().KillEnemy();
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);

            }
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "oMan")
        {
            // This object is despawned only when CuuoldMan returns false. When it returns true,
            // the object passes on through.
            if (!other.GetComponent<oldMan>().CuuoldMan())
            {
                if (id == 1)
                {
                    PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                }
                else
                {
                    PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
                }

                PoolManager.Pools["danP"].Despawn(transform);
            }
        }
        else if (other.tag == "mbay")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                // With id 1 this takes 4 and the decrement below takes 1 more, 5 in all; other ids
                // take only 1. Example: healthBay 10 becomes 5 with id 1 or 9 otherwise, and
                // MaybayDie then checks the result.
                other.GetComponent<maybaycontroll>().healthBay = other.GetComponent<maybaycontroll>().healthBay - 4;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            }
            other.GetComponent<maybaycontroll>().healthBay--;
            other.GetComponent<maybaycontroll>().MaybayDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "truck")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                // Only id 1 does truck damage (10). Other ids still call TruckDie but leave health
                // unchanged.
                other.GetComponent<TruckControll>().health = other.GetComponent<TruckControll>().health - 10;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }

            other.GetComponent<TruckControll>().TruckDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "trong")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                // trong takes 18 from id 1, more than the 10 that id 1 does to truck, tank, boss
                // and flow, and nothing from other ids.
                other.GetComponent<trongControll>().healthy = other.GetComponent<trongControll>().healthy - 18;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<trongControll>().TrongDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "e52")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<ThungE52>().thungDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "fish")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<FishControl>().FishDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "tank")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                // Tank damage follows the same pattern: 10 from id 1 and none from other ids
                // before tankDie.
                other.GetComponent<TankBoss>().health = other.GetComponent<TankBoss>().health - 10;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<TankBoss>().tankDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "boss")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                other.GetComponent<bossMap4>().health = other.GetComponent<bossMap4>().health - 10;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }

            other.GetComponent<bossMap4>().bossDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "flow")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                other.GetComponent<FlowerControl>().healthy = other.GetComponent<FlowerControl>().healthy - 10;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<FlowerControl>().FlowerDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "danB")
        {
            // A "danB" contact sends the other object to the "danE" pool and always uses
            // EffectBomP, whatever the id.
            PoolManager.Pools["danE"].Despawn(other.transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            PoolManager.Pools["danP"].Despawn(transform);

        }
        else if (other.tag == "danhoa")
        {
            PoolManager.Pools["danE"].Despawn(other.transform);
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "master")
        {
            // The other object is returned to the "danE" pool before its MasterControl is damaged
            // (4 with id 1) and MasterDie is called. In this branch the self-despawn also comes
            // before the die call.
            PoolManager.Pools["danE"].Despawn(other.transform);
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
                other.GetComponent<MasterControl>().healthy = other.GetComponent<MasterControl>().healthy - 4;
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            PoolManager.Pools["danP"].Despawn(transform);
            other.GetComponent<MasterControl>().MasterDie();
        }
        else if (other.tag == "raochan")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            other.GetComponent<RaoChan>().RaoChanDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
        else if (other.tag == "oto")
        {
            if (id == 1)
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            // The "oto" contact changes no health here and relies on otoDie alone.
            other.GetComponent<otoControl>().otoDie();
            PoolManager.Pools["danP"].Despawn(transform);
        }
    }
}
