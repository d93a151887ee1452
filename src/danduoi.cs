/*
 * A homing object from the "danE" pool. It starts in a random direction, turns each frame toward
 * the object named "PlayerControl", and moves at Speed. It flips horizontally to face the player's
 * position. Ground, "boxdie", "destroy", "danP" and "bomP" contacts despawn it with EffectBomP. A
 * "vachamp" contact while the player is alive does the same and also calls PlayerDie.
 */
using UnityEngine;
using PathologicalGames;
public class danduoi : MonoBehaviour {
    public float Speed = 30;
    public Vector2 Velocity;
    public Transform Target;
    public float SteeringForce;
    private Vector2 _steering;
    private Vector2 _desiredVelocity;

    // Use this for initialization
    void Start () {
        Target = GameObject.Find("PlayerControl").transform;
        Velocity.x = Random.Range(-3f, 3f);
        Velocity.y = Random.Range(-3f, 3f);
        // Normalizing keeps only the direction; TruyDuoi moves it at Speed. If both random values
        // were 0, normalized would give zero and the missile would start still.
        Velocity = Velocity.normalized;
    }
	
	// Update is called once per frame
	void Update () {
        TruyDuoi();
        if(PlayerControl.Instance.postP.x > transform.position.x)
        {
            // A scale of -1 is used while the player is to the right. At an equal x neither branch
            // runs, so the last flip stays.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if(PlayerControl.Instance.postP.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
       
    }


    void TruyDuoi()
    {
        _desiredVelocity = (Target.transform.position - transform.position).normalized;
        // SteeringForce sets how fast it turns: 0 never turns and 1 points straight at the target.
        // It is applied once per frame, not per second. Example: Velocity (1,0), desired (0,1) and
        // force 0.5 give steering (-0.5,0.5), and the normalized sum (0.5,0.5) is about
        // (0.707,0.707), a 45° turn in one frame.
        _steering = (_desiredVelocity - Velocity) * SteeringForce;
        Velocity = (Velocity + _steering).normalized;
        transform.position += (Vector3)(Velocity * Speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "ground" || other.gameObject.tag == "boxdie" || other.tag=="destroy" || other.tag=="danP" || other.tag == "bomP")
        {
            PoolManager.Pools["danE"].Despawn(transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
        }
        if (other.tag == "vachamp" && !PlayerControl.Instance.playerDie)
        {
            PoolManager.Pools["danE"].Despawn(transform);
            PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectBomP, transform.position, Quaternion.identity);
            PlayerControl.Instance.PlayerDie();
        }
    }
}
