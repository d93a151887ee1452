/*
 * Runs an object from the "danE" pool whose behaviour depends on id. On each enable, id 1 flies an
 * arc to the player's position and explodes there, and id 2 gets a spin whose direction depends on
 * which side the player is on. Trigger contacts despawn it and spawn an effect from the
 * "Explosion" pool. Touching "vachamp" while the player is alive also calls
 * PlayerControl.Instance.PlayerDie. Because pooled objects are reused, the setup sits in OnEnable
 * and runs on every spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class danEcontrol : MonoBehaviour {
    public int id;
    void OnEnable()
    {
        if (id == 1)
        {
            // Ends any arc left over from an earlier spawn of this pooled object, so two
            // coroutines never move it at once.
            StopAllCoroutines();
            // postP is read only once, so the arc ends where the player stood at spawn, not where
            // the player is when it lands.
            StartCoroutine(MoveToPositionCurve(transform.position, PlayerControl.Instance.postP, Vector3.up, 1.3f));
        }
        if (id == 2)
        {
            // In Unity 2D, positive torque turns counterclockwise, so +20 is applied when the
            // player is at or left of this object and -20 when the player is to its right.
            if (PlayerControl.Instance.postP.x <= transform.position.x)
            {
                GetComponent<Rigidbody2D>().AddTorque(20);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddTorque(-20);
            }
        }
    }


    /// <summary>
    /// The position is the straight line from start to end plus bending * sin(pi * t), which is
    /// zero at both ends and largest at the midpoint. Example: with bending (0,1,0) and 1.3 s, at
    /// 0.65 s t is 0.5 and the object sits 1 unit above the line.
    /// </summary>
    private IEnumerator MoveToPositionCurve(Vector3 startPosition, Vector3 endPosition, Vector3 bending, float timeToTravel)
    {
        float timeStamp = Time.time;
        while (Time.time < (timeStamp + timeToTravel))
        {
            Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            currentPos.x += bending.x * Mathf.Sin((Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI));
            currentPos.y += bending.y * Mathf.Sin((Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI));
            transform.position = currentPos;
            yield return new WaitForEndOfFrame();
        }
        // The loop stops once the travel time has passed, before t reaches 1, so the explosion
        // happens at the last position set, which may be slightly short of the end point.
        PoolManager.Pools["danE"].Despawn(transform);
        PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffecteBom, transform.position, Quaternion.identity);
        SoundManagerController.Instance.PlaySound(SoundTypes.eNo);
    }

    /// <summary>
    /// A solid (non-trigger) collision with "danB" returns the other object to the "danE" pool,
    /// while this object stays active.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "danB")
        {
            PoolManager.Pools["danE"].Despawn(coll.gameObject.transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectNo, transform.position + Vector3.down * 0.2f, Quaternion.identity);
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // id 2 reacts only to "vachamp" and "bomP" and then returns, so the ground and "destroy"
        // rules below never apply to it.
        if (id == 2)
        {
            if (other.tag == "vachamp" && !PlayerControl.Instance.playerDie)
            {
                PoolManager.Pools["danE"].Despawn(gameObject.transform);
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectNo, transform.position + Vector3.down * 0.2f, Quaternion.identity);
                PlayerControl.Instance.PlayerDie();
            }
            else if (other.tag == "bomP")
            {
                PoolManager.Pools["danP"].Despawn(other.gameObject.transform);
                PoolManager.Pools["danE"].Despawn(gameObject.transform);
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectNo, transform.position + Vector3.down * 0.2f, Quaternion.identity);
            }
            return;
        }
        if (other.tag == "ground" || other.gameObject.tag== "boxdie" || other.tag == "destroy")
        {
            PoolManager.Pools["danE"].Despawn(transform);
            if (id == 1)
            {
                SoundManagerController.Instance.PlaySound(SoundTypes.eNo);
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffecteBom, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);
            }
        }
        if (other.tag == "vachamp" && !PlayerControl.Instance.playerDie)
        {
            PoolManager.Pools["danE"].Despawn(gameObject.transform);
            // Because id 2 has already returned, only ids other than 1, 2 and 3 get EffectDanP
            // here.
            if (id == 1 || id == 3)
            {
                SoundManagerController.Instance.PlaySound(SoundTypes.eNo);
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffecteBom, transform.position, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP, transform.position, Quaternion.identity);
            }
            PlayerControl.Instance.PlayerDie();
        }
    }
}
