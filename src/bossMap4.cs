/*
 * Drives a boss enemy through a timed attack cycle. Update locks player movement the first time
 * the player comes within 2 units on x, and slides the boss at 0.35 units per second while a
 * direction flag is set. Entering a trigger tagged "ac" starts Random on a 27-second repeat, and
 * Random launches seven delayed coroutines that switch the direction flags, set Spine animations,
 * punch-check or spawn pooled projectiles. bossDie is called once per hit and either flashes the
 * shared material or despawns the boss and awards points.
 */
using System.Collections;
using UnityEngine;

public class bossMap4 : ItemBase
{
    /// <summary>
    /// Hits remaining; reset to 80 on each enable, and bossDie removes the boss on the call after
    /// it reaches 0.
    /// </summary>
    public int health;
    /// <summary>
    /// Direction flags read by Update; the coroutines set at most one of them, and clearing both
    /// stops the boss in place.
    /// </summary>
    private bool left;
    private bool right;
    /// <summary>
    /// One-shot latch so movement is locked only the first time the player comes near.
    /// </summary>
    private bool check;
    public Transform danTank;
    public Transform EffectTank;
    public Transform danTank2;
    public Material material;

    /// <summary>
    /// Pooled objects are enabled again on reuse, so state that changes during a fight is restored
    /// here.
    /// </summary>
    private void OnEnable()
    {
        material.color = Color.white;
        check = false;
        health = 80;
        left = false;
        right = false;
    }

    private void Update()
    {
        if (!check)
        {
            if (transform.position.x - PlayerControl.Instance.postP.x < 2f)
            {
                ManagerController.Ins.CanMove = false;
                check = true;
            }
        }
        if (left)
            transform.Translate(Vector3.left * 0.35f * Time.deltaTime);
        else if (right)
            transform.Translate(Vector3.right * 0.35f * Time.deltaTime);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ac")
        {
            CancelInvoke("Random");
            // Cancelling first keeps a single schedule if the trigger is entered again; Random
            // runs now and every 27 seconds.
            InvokeRepeating("Random", 0f, 27);
        }
    }

    /// <summary>
    /// Each phase waits its own delay, giving one cycle: left at 0s, punch at 5s, right at 7s,
    /// volley at 12s, left at 15s, volley at 20s, right at 22s.
    /// </summary>
    void Random()
    {
        StartCoroutine(Move());
        StartCoroutine(Punch());
        StartCoroutine(Move2());
        StartCoroutine(ThaBom());
        StartCoroutine(Move3());
        StartCoroutine(SkillBanTenLua());
        StartCoroutine(Move4());
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(0f);
        left = true;
        right = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "move";
    }

    IEnumerator Move2()
    {
        yield return new WaitForSeconds(7f);
        right = true;
        left = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "move";
    }
    
    IEnumerator Move3()
    {
        yield return new WaitForSeconds(15f);
        left = true;
        right = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "move";
    }

    IEnumerator Move4()
    {
        yield return new WaitForSeconds(22f);
        right = true;
        left = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "move";
    }

    IEnumerator Punch()
    {
        yield return new WaitForSeconds(5f);
        left = false;
        right = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "skill punch";
        StartCoroutine("PunchDanh");
    }
    IEnumerator PunchDanh()
    {
        yield return new WaitForSeconds(1f);
        // One second into the punch, tests a 1.3-unit circle 2 units ahead and 1.5 up; zero
        // distance makes it a pure overlap test.
        RaycastHit2D target = Physics2D.CircleCast(new Vector3(transform.position.x - 2f, transform.position.y + 1.5f, transform.position.z), 1.3f, Vector2.zero, 0, PlayerControl.Instance.PLayerMask);
        if (target.collider != null)
        {
            PlayerControl.Instance.PlayerDie();
        }
    }

    IEnumerator ThaBom()
    {
        yield return new WaitForSeconds(12f);
        left = false;
        right = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "skill ban ten lua";
        StartCoroutine("FunsionDanDuoi");
    }

    IEnumerator SkillBanTenLua()
    {
        yield return new WaitForSeconds(20f);
        left = false;
        right = false;
        GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "skill tha bom";
        StartCoroutine("FunsionBanDan");
    }

    IEnumerator FunsionBanDan()
    {
        int count = 4;
        // Four shots spaced 0.5s, so a volley begun at 20s fires at 20.5, 21, 21.5 and 22.
        while(count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            --count;
            PathologicalGames.PoolManager.Pools["Explosion"].Spawn(EffectTank, new Vector3(transform.position.x - 0.4f, transform.position.y + 1.4f, transform.position.z), Quaternion.identity);
            PathologicalGames.PoolManager.Pools["danE"].Spawn(danTank, new Vector3(transform.position.x - 0.4f, transform.position.y + 1.4f, transform.position.z), Quaternion.identity);
        }
    }

    IEnumerator FunsionDanDuoi()
    {
        int count = 4;
        while (count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            --count;
            PathologicalGames.PoolManager.Pools["Explosion"].Spawn(EffectTank, new Vector3(transform.position.x - 1f, transform.position.y + 2f, transform.position.z), Quaternion.identity);

            PathologicalGames.PoolManager.Pools["danE"].Spawn(danTank2, new Vector3(transform.position.x -0.2f, transform.position.y + 2f, transform.position.z), Quaternion.identity);
        }
    }

    public void bossDie()
    {
        // From 80, 80 flashing hits bring health to 0 and the 81st call kills.
        if (health <= 0)
        {
            CancelInvoke("Random");
            PlayerControl.Instance.anDiem(200);
            PathologicalGames.PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectNo, transform.position, Quaternion.identity);
            PathologicalGames.PoolManager.Pools["Explosion"].Spawn(PlayerControl.Instance.EffectNo, new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z), Quaternion.identity);
            PathologicalGames.PoolManager.Pools["enemy"].Despawn(transform);
            // Restores the player movement that Update locked.
            ManagerController.Ins.CanMove = true;
        }
        else
        {
            // Restarting the flash keeps rapid hits from running overlapping tint loops.
            StopCoroutine("DoimauGameObj");
            StartCoroutine("DoimauGameObj");
            health--;
        }
    }

    IEnumerator DoimauGameObj()
    {
        // This local flag shadows the field; the loop goes tint, white, tint, white, tint over
        // 0.5s, then forces white.
        bool check = false;
        int count = 5;
        while (count > 0)
        {
            if (check)
                material.color = Color.white;
            else
                material.color = new Color(1, 0.5f, 0.5f, 1);
            check = !check;
            --count;
            yield return new WaitForSeconds(0.1f);
        }
        material.color = Color.white;
    }
}
