using PathologicalGames;
using UnityEngine;

/// <summary>
/// Jumping fish enemy kept in the "enemy" pool; touching the player kills the player unless the
/// fish has already been killed.
/// </summary>
public class FishControl : MonoBehaviour
{
    public float speed;
    Rigidbody2D _rigid;
    bool dead=false;
    // Use this for initialization
    void Start()
    {
        _rigid = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Pooled objects are reused, so the colour and the killed flag are reset each time the fish is
    /// spawned again.
    /// </summary>
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
        dead = false;

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "vachamp")
            if (!PlayerControl.Instance.playerDie&&!dead)
            {
                PlayerControl.Instance.PlayerDie();
                PoolManager.Pools["enemy"].Despawn(transform);
            }
        if (other.tag == "ground")
        {
            PoolManager.Pools["enemy"].Despawn(transform);
        }
        if (other.tag == "boxdie")
        {
            // The fish is removed by "boxdie" only while falling or at rest (velocity.y <= 0), so
            // it can rise through that trigger on the way up.
            if (GetComponent<Rigidbody2D>().velocity.y <= 0)
            {
                PoolManager.Pools["enemy"].Despawn(transform);
            }

        }
    }
    /// <summary>
    /// Runs only once per spawn; the dead flag blocks further calls and stops the fish from killing the
    /// player while it falls away.
    /// </summary>
    public void FishDie()
    {
        if (dead)
            return;
        PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectDanP2, transform.position, Quaternion.identity);

        // Velocity is cleared first so the upward push of 200 gives the same bounce no matter how
        // the fish was moving.
        _rigid.velocity = Vector2.zero;
        _rigid.AddForce(new Vector2(0, 200f));

        PlayerControl.Instance.anDiem(100);
        GetComponent<SpriteRenderer>().color = Color.green;
        dead = true;
    }
}
