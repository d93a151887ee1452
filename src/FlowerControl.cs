using PathologicalGames;
using UnityEngine;

/// <summary>
/// Flower enemy kept in the "enemy" pool; it faces the player, bites at close range and fires
/// spreads of shots.
/// </summary>
public class FlowerControl : ItemBase
{
    Vector3 localScale;
    Animator ani;
    public Transform danhoa;
    bool hoaRight;
    public int healthy = 30;
    bool hoadie = false;
    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();
        // The first call is immediate, then it repeats every 3 seconds.
        CancelInvoke("RandomAni");
        InvokeRepeating("RandomAni", 0, 3f);

    }
    private void OnEnable()
    {
        hoadie = false;
        healthy = 30;
        //chúng ta cần thêm cái này để restart nó lại nếu không cho nó chạy 2 cái cùng lúc.
        CancelInvoke("RandomAni");
        // OnEnable also runs before Start on the first spawn, so Start cancels this schedule
        // before it sets its own.
        InvokeRepeating("RandomAni", 0, 3f);
    }
    // Update is called once per frame
    void Update()
    {
        if (hoadie)
            return;
        // The 0.05 dead zone keeps the flower from flipping back and forth every frame when the
        // player stands almost on top of it.
        if (PlayerControl.Instance.postP.x > transform.position.x + 0.05f)
        {
            localScale = new Vector3(-1, 1, 1);
            hoaRight = true;

        }
        else if (PlayerControl.Instance.postP.x < transform.position.x - 0.05f)
        {
            localScale = new Vector3(1, 1, 1);
            hoaRight = false;
        }
        transform.localScale = localScale;

        float distance = Vector2.Distance(transform.position, PlayerControl.Instance.postP);
        // Within 1.5 units the bite animation is started every frame, overriding the random
        // choice.
        if (distance < 1.5f)
        {
            ani.Play("FlowerDanh");
        }
    }
    void RandomAni()
    {
        if (hoadie)
            return;
        // Range(0, 10) gives 0 to 9: 0 to 4 shoots and 5 to 9 walks with a random sideways speed,
        // so the last branch is never reached.
        int randomA = Random.Range(0, 10);
        if (randomA < 5)
        {
            ani.Play("FlowerBan");
        }
        else if (randomA >= 5 && randomA <= 9)
        {
            ani.Play("FlowerNgi");
            GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-3f, 3f), 0);

        }
        else
        {
            ani.Play("FlowerNgi");
        }
    }
    /// <summary>
    /// Called by an event on the bite animation, as FlowerBan and DespawnObj are by theirs.
    /// </summary>
    void FlowerDanh()
    {
        // A CircleCast with zero distance works as an overlap test: a circle of radius 1.3 centred
        // half a unit above the flower.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position + Vector3.up * 0.5f, 1.3f, Vector2.zero, 0, PlayerControl.Instance.PLayerMask);
        if (hit.collider != null)
        {
            PlayerControl.Instance.PlayerDie();
        }
    }
    void FlowerBan()
    {
        // Values 0 to 2 skip the shot, so about 70% of shooting animations actually fire.
        int rd = Random.Range(0, 10);
        if (rd < 3)
            return;

        // Three shots from one unit above the flower, with vertical speeds of 1, 0 and -1, fan out
        // toward the side the player is on.
        Transform dan;
        if (hoaRight)
        {
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position+Vector3.up*1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 1f);
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position + Vector3.up * 1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 0);
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position + Vector3.up * 1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, -1f);
        }
        else
        {
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position + Vector3.up * 1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 1f);
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position + Vector3.up * 1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
            dan = PoolManager.Pools["danE"].Spawn(danhoa, transform.position + Vector3.up * 1f, Quaternion.identity);
            dan.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, -1);
        }
    }
    /// <summary>
    /// Each hit takes off 1 health; with 30 health the 31st hit kills the flower, gives 150 points
    /// and stops the random actions; later hits on the dying flower give nothing.
    /// </summary>
    public void FlowerDie()
    {
        if (healthy <= 0 && !hoadie)
        {
            PlayerControl.Instance.anDiem(150);
            hoadie = true;
            ani.Play("FlowerDie");
            CancelInvoke("RandomAni");
            return;
        }
        healthy--;
    }
    void DespawnObj()
    {
        PoolManager.Pools["enemy"].Despawn(transform);
    }
}
