/*
 * Runs the player character of a side-scrolling shooter. Update reads the ground and blocking
 * casts and sends two integer animation states to the animators: anithan for the body and anichan
 * for the legs. FixedUpdate turns the direction flags into Rigidbody2D velocity. OnJoytickMove or
 * OnMove set those flags, while btnBan, btnNem and btnNhay start melee, shooting, bomb and jump
 * actions, and named coroutines clear each action's short timed state again. Pickups change the
 * score, bombs, ammo, remaining deaths and a countdown, and ShowMenu displays them. Every death
 * goes through RamboDie, which either ends the game or starts a timed respawn followed by a
 * blinking protection period in which playerDie stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;
public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Integer sent to whichever body animator matches loaidan on every Update. Input handlers and
    /// timed coroutines overwrite it, and the last writer before the next Update wins.
    /// </summary>
    private int anithan;
    /// <summary>
    /// Integer sent to the leg animator ChanP on every Update, with the same last-writer-wins rule
    /// as anithan.
    /// </summary>
    private int anichan;
    private bool btnBan_bool, btnNem_bool;
    private bool IsGrounded;
    public Rigidbody2D _rigid;
    /// <summary>
    /// The jump and bomb throw vectors are passed to AddForce, so they act as forces over one
    /// physics step rather than as velocities.
    /// </summary>
    private Vector2 _velocity, _jumpForce = new Vector2(0f, 365f), bomForceright = new Vector2(150, 250), bomForceleft = new Vector2(-150, 250);
    /// <summary>
    /// Cleared by boolBan for a per-weapon cooldown. btnBan fires only while it is true.
    /// </summary>
    private bool _canAttack = true;
    private bool Btn_Left_bool, Btn_NgoiLeft_bool;
    private bool Btn_Right_bool, Btn_NgoiRight_bool;
    private Vector3 RamboSpriteScale;
    private bool _canmoveLeft, _canmoveRight;
    public bool isWin, isLose, camnotRun;
    public bool playerDie;
    /// <summary>
    /// mang goes down by one on each non-final death and up by one for each 10000 points in anDiem,
    /// and RamboDie ends the game when it is below 1. timer is decremented by Timer every two
    /// seconds.
    /// </summary>
    public int mang, diem, slbom, sldan,timer;
    public Text txtmang, txtDiem, txtslbom, txtsldan,txttimer,txtDiemLose,txtVictory;
    public bool btnNhay_bool, chong_bool, ngoi_bool;
    public bool PlayerLooksRight;
    public GameObject RamboSprite;
    public Transform GroundCheck;
    public LayerMask check, enemyCheck,manLayer,PLayerMask,trong,thunge52;
    public GameObject ThanP, ThanP2,ChanSprite,ThanP3;
    public Animator ChanP;
    public float speedrun,speedngoi;
    public Transform danP, danP2,danP3,danP4, bomP,posGiuP,posGiuP2;
    public GameObject PanelLose;
    /// <summary>
    /// Selects the weapon. 0 is the default with no ammo count and uses ThanP. 1 fires four-round
    /// bursts and uses ThanP2. 2 and 3 fire single shots and share ThanP3. Any other value fires
    /// the default bullet but drives no body animator.
    /// </summary>
    public int loaidan;
    private Transform top, top2, mid, mid2, ngoimid, ngoimid2, bot, bot2;
    public Transform EffectBomP,EffectDanP,EffectDanP2,EffectNo, EffecteBom,EffectTrong, EffectE52,EffectFish,EffectDanPhao,EffectNo2,EffectNo3;
    public Transform Itemchuoi, danloai1, danloai2,danloai3,Fish,EffectPDie,EffectPdie2;
	public List<Transform> item;//danh sách chứa item
    /// <summary>
    /// Copy of the player position taken at the start of each Update, before the camera-bound
    /// clamp.
    /// </summary>
    public Vector3 postP;
    /// <summary>
    /// Set in Awake, so other scripts can reach the most recently awoken player through this static
    /// field.
    /// </summary>
    public static PlayerControl Instance = null;
    public Transform txtShow, Canvas,Be;
	/// <summary>
	/// Runs before Start. It publishes Instance and forces the main camera to a 16:9 aspect
	/// whatever the screen shape.
	/// </summary>
	public void Awake()
	{
		Instance = this;
        Camera.main.aspect = 16f / 9f;
	}
	// Use this for initialization
	void Start ()
    {
        // Starts the countdown at 121. Timer's first call at one second shows 120, and later calls
        // follow every two seconds.
        timer = 121;
        ShowMenu();
        TranFormFire();
        playerDie = false;
        _rigid = GetComponent<Rigidbody2D>();
        RamboSpriteScale = RamboSprite.transform.localScale;
        PlayerLooksRight = true;
        // Cancelling first keeps a second InvokeRepeating from stacking a duplicate countdown.
        // ResetPlayer and ResetNextMiss repeat this same pattern.
        CancelInvoke("Timer");
        InvokeRepeating("Timer", 1.0f,2.0f);
    }
    /// <summary>
    /// Caches the eight muzzle points that BanLienTiep spawns bullets and flashes from. Each one is
    /// looked up by exact name under the first child, and a missing name throws here because Find
    /// returns null.
    /// </summary>
    private void TranFormFire()
    {
        top = this.transform.GetChild(0).Find("top").transform;
        top2 = this.transform.GetChild(0).Find("top2").transform;
        mid = this.transform.GetChild(0).Find("mid").transform;
        mid2 = this.transform.GetChild(0).Find("mid2").transform;
        ngoimid = this.transform.GetChild(0).Find("ngoimid").transform;
        ngoimid2 = this.transform.GetChild(0).Find("ngoimid2").transform;
        bot = this.transform.GetChild(0).Find("bot").transform;
        bot2 = this.transform.GetChild(0).Find("bot2").transform;
    }
    /// <summary>
    /// Countdown trace: the call at 1 s sets 120, and call k sets 121−k, so the display reads 0 at
    /// about 241 s. The following call at about 243 s finds 0 and triggers the loss, which stops
    /// the invoke, clears the level through ManagerController and shows PanelLose with the score.
    /// </summary>
    void Timer()
    {
        if(timer>0)
        {
            timer--;
        }
        else
        {
            CancelInvoke("Timer");
            ManagerController.Ins.RemoveAll();
            isLose = true;
            PanelLose.SetActive(true);
            SoundManagerController.Instance.PlaySound(SoundTypes.lose);
            txtDiemLose.text = diem.ToString();
        }
        txttimer.text = timer.ToString();
    }
    // Update is called once per frame
    void Update()
    {
        // The player is then clamped between the x positions of posGiuP and posGiuP2, so it can
        // never leave that horizontal band, whatever the physics does.
        postP = transform.position;
        //giữ vị trí camera
        if (transform.position.x <= posGiuP.position.x)
        {
            transform.position = new Vector3(posGiuP.position.x,transform.position.y,transform.position.z);
        }
        if (transform.position.x>=posGiuP2.position.x)
        {
            transform.position = new Vector3(posGiuP2.position.x, transform.position.y, transform.position.z);
        }
        // Both flags come from zero-length casts at the sprite position against the enemyCheck
        // layers. FixedUpdate refuses horizontal movement in a direction whose flag is false.
        _canmoveLeft = Physics2D.Raycast(RamboSprite.transform.position, Vector2.left, 0f, enemyCheck).collider == null;
        _canmoveRight = Physics2D.Raycast(RamboSprite.transform.position, Vector2.right, 0f, enemyCheck).collider == null;
        // RaycastHit2D converts to true when a collider on the check layers is hit, so IsGrounded
        // holds whenever the small box at GroundCheck touches ground.
        IsGrounded = Physics2D.BoxCast(GroundCheck.position, new Vector2(0.04f, 0.001f), 3f, Vector2.zero, 0.5f, check);
        if(!camnotRun)
        {
            // The body animator is picked to match the body object that anDan, anDan2, anDan3 and
            // RamboDie keep active for the current loaidan. While camnotRun is set, during death,
            // neither animator is updated.
            if (loaidan == 0)
            {
                ThanP.GetComponent<Animator>().SetInteger("anithan", anithan);
            }
            else if (loaidan == 1)
            {
                ThanP2.GetComponent<Animator>().SetInteger("anithan", anithan);
            }
            else if (loaidan == 2 || loaidan==3)
            {
                ThanP3.GetComponent<Animator>().SetInteger("anithan", anithan);
            }
            // ChanP is already an Animator, so this GetComponent resolves the Animator on the same
            // object.
            ChanP.GetComponent<Animator>().SetInteger("anichan", anichan);
        }
        
    }
    private void FixedUpdate()
    {
        // Starts from the current physics velocity so vertical speed from jumps and gravity
        // carries over. Only x is changed in the moving branches.
        _velocity = _rigid.velocity;
        // The branches are checked in order: run left, run right, crouch-walk left, crouch-walk
        // right. Crouch-walking is skipped while btnBan_bool is set, so shooting while crouched
        // stops the player.
        if (Btn_Left_bool && _canmoveLeft)
        {
            _rigid.gravityScale = 2f;
            _velocity.x = - speedrun;
            if (PlayerLooksRight)
            {
                PlayerLooksRight = false;
                RamboSprite.transform.localScale = new Vector3(-RamboSpriteScale.x, RamboSpriteScale.y, RamboSpriteScale.z);
            }
        }
        else if (Btn_Right_bool && _canmoveRight)
        {
            _rigid.gravityScale = 2f;
            _velocity.x = speedrun;
            if (!PlayerLooksRight)
            {
                PlayerLooksRight = true;
                RamboSprite.transform.localScale = RamboSpriteScale;
            }
        }
        else if (Btn_NgoiLeft_bool && !btnBan_bool && _canmoveLeft)
        {
            // Crouch-walking uses speedngoi instead of speedrun but the same facing flip, done by
            // negating the sprite's stored x scale.
            _rigid.gravityScale = 2f;
            _velocity.x = - speedngoi;
            if (PlayerLooksRight)
            {
                PlayerLooksRight = false;
                RamboSprite.transform.localScale = new Vector3(-RamboSpriteScale.x, RamboSpriteScale.y, RamboSpriteScale.z);
            }
        }
        else if (Btn_NgoiRight_bool && !btnBan_bool && _canmoveRight)
        {
            _rigid.gravityScale = 2f;
            _velocity.x = speedngoi;
            if (!PlayerLooksRight)
            {
                PlayerLooksRight = true;
                RamboSprite.transform.localScale = RamboSpriteScale;
            }
        }         
        else
        {
            // With no movement flag set, a grounded player stops dead and gravity is switched off,
            // so it rests with zero velocity until the next move or jump. In the air, x decays by
            // 0.1 per physics step, so a speed of 2 reaches 0 after 20 steps while gravity keeps
            // pulling.
            if (IsGrounded)
            {
                _velocity = new Vector2(0f, _velocity.y);
                _rigid.gravityScale = 0f;
            }
            else
            {
                _velocity.x = Mathf.MoveTowards(_velocity.x, 0f, 0.1f);
                _rigid.gravityScale = 2f;
            }
            _rigid.velocity = _velocity;
        }
        // Writes the adjusted velocity back on every physics step, including in the moving
        // branches.
        _rigid.velocity = _velocity;
    }
    /// <summary>
    /// Maps a joystick delta to direction flags and animation states. It ignores input while the
    /// game is paused or won. The bounds are inclusive and the first matching branch wins, so (0,
    /// 0) is taken as a move to the right and (0.5, 0.5) as up plus right.
    /// </summary>
    public void OnJoytickMove(JoytickControl joytick)
    {
        Vector2 move = joytick.Delta;
        if (ManagerController.Ins.pause || isWin)
            return;
        // Each branch clears all direction flags first, so only the newly chosen direction stays
        // set. Leg animation is left alone while jumping, and body animation while shooting or
        // throwing.
        if (move.x >= 0f && move.x <= 1f && move.y >= -0.25f && move.y <= 0.25f) //sang phải
        {
            resetJoystick();
            Btn_Right_bool = true;
            if(!btnNhay_bool)
            {
                anichan = 1;
                if(!btnBan_bool&& !btnNem_bool)
                {
                    anithan = 2;
                }
            }
        }
        else if (move.x >= -1f && move.x <= 0f && move.y >= -0.25f && move.y <= 0.25f)//sang trái
        {
            resetJoystick();
            Btn_Left_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
                if (!btnBan_bool && !btnNem_bool)
                {
                    anithan = 2;
                }
            }
        }
        else if (move.x >= -0.25f && move.x <= 0.25f && move.y >= 0f && move.y <= 1f) //chổng
        {
            resetJoystick();
            chong_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 0;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x >= -0.25f && move.x <= 0.25f && move.y >= -1f && move.y <= 0f) //ngồi
        {
            resetJoystick();
            ngoi_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 3;
            }
        }
        else if (move.x >= 0.25f && move.x <= 1f && move.y >= 0.25f && move.y <= 1f) //chổng + phải
        {
            resetJoystick();
            chong_bool = true;
            Btn_Right_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x >= -1f && move.x <= -0.25f && move.y >= 0.25f && move.y <= 1f) //chổng + trái
        {
            resetJoystick();
            chong_bool = true;
            Btn_Left_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x >= -1f && move.x <= -0.25f && move.y >= -1f && move.y <= -0.25f) //ngồi + trái
        {
            resetJoystick();
            ngoi_bool = true;
            Btn_NgoiLeft_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 2;
            }
        }
        else if (move.x >= 0.25f && move.x <= 1f && move.y >= -1f && move.y <= -0.25f) //ngồi + phải
        {
            resetJoystick();
            ngoi_bool = true;
            Btn_NgoiRight_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 2;
            }
        }
    }
    /// <summary>
    /// Same mapping as OnJoytickMove but with strict bounds on a raw vector. A vector on an edge,
    /// such as (0.25, 0.25) or (1, 0), matches no branch and leaves the previous flags untouched.
    /// </summary>
    public void OnMove(Vector2 move)
    {
        if (ManagerController.Ins.pause || isWin)
            return;
        if (move.x > 0f && move.x < 1f && move.y > -0.25f && move.y < 0.25f) //sang phải
        {
            resetJoystick();
            Btn_Right_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
                if (!btnBan_bool && !btnNem_bool)
                {
                    anithan = 2;
                }
            }
        }
        else if (move.x > -1f && move.x < 0f && move.y > -0.25f && move.y < 0.25f)//sang trái
        {
            resetJoystick();
            Btn_Left_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
                if (!btnBan_bool && !btnNem_bool)
                {
                    anithan = 2;
                }
            }
        }
        else if (move.x > -0.25f && move.x < 0.25f && move.y > 0f && move.y < 1f) //chổng
        {
            resetJoystick();
            chong_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 0;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x > -0.25f && move.x < 0.25f && move.y > -1f && move.y < 0f) //ngồi
        {
            resetJoystick();
            ngoi_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 3;
            }
        }
        else if (move.x > 0.25f && move.x < 1f && move.y > 0.25f && move.y < 1f) //chổng + phải
        {
            resetJoystick();
            chong_bool = true;
            Btn_Right_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x > -1f && move.x < -0.25f && move.y > 0.25f && move.y < 1f) //chổng + trái
        {
            resetJoystick();
            chong_bool = true;
            Btn_Left_bool = true;
            if (!btnNhay_bool)
            {
                anichan = 1;
            }
            if (!btnBan_bool && !btnNem_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x > -1f && move.x < -0.25f && move.y > -1f && move.y < -0.25f) //ngồi + trái
        {
            resetJoystick();
            ngoi_bool = true;
            Btn_NgoiLeft_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 2;
            }
        }
        else if (move.x > 0.25f && move.x < 1f && move.y > -1f && move.y < -0.25f) //ngồi + phải
        {
            resetJoystick();
            ngoi_bool = true;
            Btn_NgoiRight_bool = true;
            if (!btnNhay_bool && !btnBan_bool && !btnNem_bool)
            {
                anithan = 7;
                anichan = 2;
            }
        }
    }
    /// <summary>
    /// Clears the up, down and four horizontal movement flags. It does not touch the jump, shoot or
    /// throw flags, which are ended by their own coroutines.
    /// </summary>
    void resetJoystick()
    {
        chong_bool = ngoi_bool = Btn_Left_bool = Btn_Right_bool = Btn_NgoiLeft_bool = Btn_NgoiRight_bool = false;
    }
    /// <summary>
    /// Waits about ten frames' worth of time, then sets only the leg and body animation states for
    /// the given direction, with wider ±0.5 bands. It sets no movement flags.
    /// </summary>
    IEnumerator OnMoveJoystick(Vector2 move)
    {
        yield return new WaitForSeconds(Time.deltaTime * 10);
        if (move.x > 0f && move.x <= 1f && move.y > -0.5f && move.y <= 0.5f) //sang phải
        {
            anichan = 1;
            if (!btnBan_bool)
            {
                anithan = 2;
            }
        }
        else if (move.x >= -1f && move.x < 0f && move.y > -0.5f && move.y <= 0.5f)//sang trái
        {
            anichan = 1;
            if (!btnBan_bool)
            {
                anithan = 2;
            }
        }
        else if (move.x >= -0.5f && move.x <= 0.5f && move.y > 0f && move.y <= 1f) //chổng
        {
            anichan = 0;
            if (!btnBan_bool)
            {
                anithan = 1;
            }
        }
        else if(move.x >= -0.5f && move.x <= 0.5f && move.y >= -1f && move.y < 0f) //ngồi
        {
            anichan = 3;
            if(!btnBan_bool)
            {
                anithan = 7;
            }
        }
        else if (move.x > 0.5f && move.x < 1f && move.y > 0.5f && move.y < 1f) //chổng + phải
        {
            anichan = 1;
            if (!btnBan_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x > -1f && move.x < -0.5f && move.y > 0.5f && move.y < 1f) //chổng + trái
        {
            anichan = 1;
            if (!btnBan_bool)
            {
                anithan = 1;
            }
        }
        else if (move.x > -1f && move.x < -0.5f && move.y >-1f && move.y < -0.5f) //ngồi + trái
        {
            anichan = 2;
            if (!btnBan_bool)
            {
                anithan = 7;
            }
        }
        else if (move.x > 0.5f && move.x < 1f && move.y > -1f && move.y < -0.5f) //ngồi + phải
        {
            anichan = 2;
            if (!btnBan_bool)
            {
                anithan = 7;
            }
        }
    }
    /// <summary>
    /// Always clears the direction flags, so FixedUpdate falls into its stop-or-coast branch. The
    /// immediate stop and idle animation happen only on the ground, so an airborne player keeps its
    /// arc.
    /// </summary>
    public void OnMoveEnd()
    {
        if (IsGrounded)
        {
            _rigid.velocity = Vector2.zero;
            anichan = 0;
            anithan = 0;
        }
        resetJoystick();
    }
    /// <summary>
    /// Applies the melee animation choice used by btnBan and kills the enemy. A null collider does
    /// nothing, and the collider is expected to carry Enemy1.
    /// </summary>
    void Dap(Collider2D collider)
    {
        if (collider != null)
        {
            if(!ngoi_bool)
            {
                if (Btn_Left_bool || Btn_Right_bool)
                {
                    anithan = 8;
                }
                else
                {
                    anithan = 9;
                }
            }
            else
            {
                anithan = 12;
            }
            collider.GetComponent<Enemy1>().KillEnemy();
        }
    }
    /// <summary>
    /// One press resolves in a fixed order. Enemies or destructibles within reach are hit in melee
    /// and nothing is fired. Otherwise an unrescued oldMan in reach is rescued. Only then is a
    /// bullet fired, subject to the cooldown and ammo.
    /// </summary>
    public void btnBan()
    {
        if (camnotRun || ManagerController.Ins.pause || isWin)
            return;
        btnBan_bool = true;
        // Restarting by name resets the 0.2 s window in btn_bool on every press. It has to be
        // started by name so this string-based StopCoroutine can find it.
        StopCoroutine("btn_bool");
        StartCoroutine("btn_bool");
        // Every probe is a 0.75 radius circle centred 0.2 above the player, with zero cast
        // distance, so each one is an overlap test against its own layer mask.
        RaycastHit2D hitman = Physics2D.CircleCast(transform.position + Vector3.up * 0.2f, 0.75f, Vector2.zero, 0, manLayer);
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position + Vector3.up * 0.2f, 0.75f, Vector2.zero, 0, enemyCheck);
        RaycastHit2D hit2 = Physics2D.CircleCast(transform.position + Vector3.up * 0.2f, 0.75f, Vector2.zero, 0, trong);
        RaycastHit2D hit52 = Physics2D.CircleCast(transform.position + Vector3.up * 0.2f, 0.75f, Vector2.zero, 0, thunge52);
        // Melee kills every overlapping enemy, takes 4 from the healthy field of a trongControll
        // before calling TrongDie, and destroys a ThungE52. The early return means melee never
        // uses ammo or the shot cooldown.
        if (hits.Length > 0 || hit2.collider != null || hit52.collider != null) //chém
        {
            SoundManagerController.Instance.PlaySound(SoundTypes.pChao);
            if (!ngoi_bool)
            {
                if (Btn_Left_bool || Btn_Right_bool)
                {
                    anithan = 8;
                }
                else
                {
                    anithan = 9;
                }
            }
            else
            {
                anithan = 12;
            }
                if (hits.Length > 0)
                {
                    foreach (RaycastHit2D hit in hits)
                    {
                        hit.collider.GetComponent<Enemy1>().KillEnemy();
                    }
                }
                if (hit2.collider != null)
                {
                    hit2.collider.GetComponent<trongControll>().healthy -= 4;
                    hit2.collider.GetComponent<trongControll>().TrongDie();
                }
            if (hit52.collider != null)
            {
                hit52.collider.GetComponent<ThungE52>().thungDie();
            }
            return;
        }
        else if (hitman.collider != null && !hitman.collider.GetComponent<oldMan>().cuu)
        {
            // The rescue path ignores oldMan objects whose cuu flag is already set, so an already
            // rescued one lets the press fall through to shooting.
            if (!ngoi_bool)
            {
                if (Btn_Left_bool || Btn_Right_bool)
                {
                    anithan = 8;
                }
                else
                {
                    anithan = 9;
                }
            }
            else
            {
                anithan = 12;
            }
            if (hitman.collider != null)
            {
                hitman.collider.GetComponent<oldMan>().CuuoldMan();
            }
            return;
        }
        else if (_canAttack) //bắn đạn
        {
            // The body pose for the shot is chosen by stance: aiming up, down while jumping,
            // crouched (which also sets the crouched leg pose), or standing.
            if (chong_bool)
            {
                anithan = 11;
            }
            else if (ngoi_bool && btnNhay_bool)
            {
                anithan = 5;
            }
            else if(ngoi_bool)
            {
                anithan = 14;
                anichan = 4;
            }
            else
            {
                anithan = 6;
            }
        }
        //-------------xử lý bắn đạn
        if(loaidan == 0)
        {
            // The default weapon has no ammo and only waits out its 0.15 s cooldown. The
            // coroutines are started only when _canAttack is true, so extra presses during the
            // cooldown do nothing.
            if (_canAttack)
            {
                StartCoroutine("boolBan");
                StartCoroutine(BanLienTiep(1));
            }
        }
        else if(loaidan == 1)
        {
            // A press with no ammo left fires nothing. It reverts to the default weapon and body
            // instead, so the next press shoots normally.
            if (sldan <= 0)
            {
                loaidan = 0;
                sldan = 0;
                ThanP.SetActive(true);
                ThanP2.SetActive(false);
                ThanP3.SetActive(false);
            }
            else
            {
                if (_canAttack)
                {
                    StartCoroutine("boolBan");
                    StartCoroutine(BanLienTiep(4));
                    // Four rounds go per burst. A count of 2 still fires and leaves -2, and the
                    // next press sees ≤ 0 and switches back.
                    sldan -= 4;
                    ShowMenu();
                }
            }
        }
        else if(loaidan == 2)
        {
            if (sldan <= 0)
            {
                loaidan = 0;
                sldan = 0;
                ThanP.SetActive(true);
                ThanP2.SetActive(false);
                ThanP3.SetActive(false);
            }
            else
            {
                if (_canAttack)
                {
                    StartCoroutine("boolBan");
                    StartCoroutine(BanLienTiep(1));
                    sldan--;
                    ShowMenu();
                }
            }
        }
        else if (loaidan == 3)
        {
            if (sldan <= 0)
            {
                loaidan = 0;
                sldan = 0;
                ThanP.SetActive(true);
                ThanP2.SetActive(false);
                ThanP3.SetActive(false);
            }
            else
            {
                if (_canAttack)
                {
                    StartCoroutine("boolBan");
                    StartCoroutine(BanLienTiep(1));
                    sldan--;           
                    ShowMenu();
                }
            }
        }

    }
    /// <summary>
    /// Blocks shooting for a time that depends on loaidan: 0.15 s for weapon 0, 0.4 s for weapons 2
    /// and 3, and 0.3 s for any other value, which covers weapon 1.
    /// </summary>
    IEnumerator boolBan()
    {
        _canAttack = false;
        yield return new WaitForSeconds(loaidan == 0 ? 0.15f : loaidan == 3 ? 0.4f : loaidan == 2 ? 0.4f : 0.3f);
        _canAttack = true;
    }
    /// <summary>
    /// Fires max rounds 0.1 s apart. With max 4, rounds leave at 0, 0.1, 0.2 and 0.3 s and the
    /// coroutine ends at 0.4 s. Stance and weapon are read again on each round, so a burst follows
    /// the stick as it changes.
    /// </summary>
    IEnumerator BanLienTiep(int max)
    {
        int count = 0;
        while (true)
        {
            if(loaidan == 2)
            {
                SoundManagerController.Instance.PlaySound(SoundTypes.BanDanLua);
            }
            else if (loaidan == 3)
            {
                SoundManagerController.Instance.PlaySound(SoundTypes.BanDanPhao);
            }
            else
            {
                SoundManagerController.Instance.PlaySound(SoundTypes.BanDan);
            } 
            Vector3 pos;
            // The muzzle is chosen by stance: top2 when aiming up, bot when down while jumping,
            // ngoimid when crouched, and mid otherwise. All bullets come from the "danP" pool.
            if (chong_bool)
            {
                pos = top2.position;
                if(loaidan == 1)
                {
                    // Weapon 1 scatters each round by up to 0.2 units across the firing line.
                    // Switching a flash object off and on again makes its enable-time behaviour
                    // run once more for each shot.
                    pos.x += Random.value * 0.2f;
                    PoolManager.Pools["danP"].Spawn(danP2, pos, Quaternion.identity);
                    top2.gameObject.SetActive(false);
                    top2.gameObject.SetActive(true);
                }
				else if (loaidan == 2)
				{
					PoolManager.Pools["danP"].Spawn(danP4, pos, Quaternion.identity);
                    top2.gameObject.SetActive(false);
                    top2.gameObject.SetActive(true);
                }
				else if (loaidan == 3)
				{
                    // The weapon 3 muzzle effect is rotated to match the shot: 90 degrees about y
                    // when aiming up, −90 for the downward shot, and 0 or 180 by facing for
                    // sideways shots.
                    Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, pos, Quaternion.identity); t3.localEulerAngles = new Vector3(0,90,0);
					PoolManager.Pools["danP"].Spawn(danP3, pos, Quaternion.identity);
                }
				else
                {
                    top.gameObject.SetActive(false);
                    top.gameObject.SetActive(true);
                    PoolManager.Pools["danP"].Spawn(danP, pos, Quaternion.identity);
                }
            }
            else if (ngoi_bool && btnNhay_bool)
            {
                pos = bot.position;
                if(loaidan == 1)
                {
                    bot2.gameObject.SetActive(false);
                    bot2.gameObject.SetActive(true);
                    pos.x += Random.value * 0.2f;
                    PoolManager.Pools["danP"].Spawn(danP2, pos + Vector3.left * 0.15f, Quaternion.identity);
                }
				else if (loaidan == 3)
				{
                    Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, pos, Quaternion.identity); t3.localEulerAngles = new Vector3(0, -90, 0);
					PoolManager.Pools["danP"].Spawn(danP3, pos, Quaternion.identity);
				}
                else if (loaidan == 2)
                {
                    bot2.gameObject.SetActive(false);
                    bot2.gameObject.SetActive(true);
                    PoolManager.Pools["danP"].Spawn(danP4, pos, Quaternion.identity);
                }
                else
                {
                    bot.gameObject.SetActive(false);
                    bot.gameObject.SetActive(true);
                    PoolManager.Pools["danP"].Spawn(danP, pos, Quaternion.identity);
                }
            }
            else if (ngoi_bool)
            {
                pos = ngoimid.position;
                if(loaidan == 1)
                {
                    ngoimid2.gameObject.SetActive(false);
                    ngoimid2.gameObject.SetActive(true);
                    // Crouched weapon 1 rounds start from the standing mid point lowered by 0.2
                    // plus a random 0 to 0.2, so their y lies between mid.y − 0.2 and mid.y.
                    pos = mid.position + Vector3.down * 0.2f;
                    pos.y += Random.value * 0.2f;
                    PoolManager.Pools["danP"].Spawn(danP2, pos, Quaternion.identity);
                }
				else if (loaidan == 2)
				{
					ngoimid2.gameObject.SetActive(false);
					ngoimid2.gameObject.SetActive(true);
					PoolManager.Pools["danP"].Spawn(danP4, pos, Quaternion.identity);
				}
                else if (loaidan == 3)
                {
                    if(PlayerLooksRight)
                    {
                        Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, ngoimid2.position, Quaternion.identity); t3.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, ngoimid2.position, Quaternion.identity); t3.localEulerAngles = new Vector3(0, 180, 0);
                    }              
                    PoolManager.Pools["danP"].Spawn(danP3, ngoimid2.position, Quaternion.identity);
                }
                else
                {
                    ngoimid.gameObject.SetActive(false);
                    ngoimid.gameObject.SetActive(true);
                    PoolManager.Pools["danP"].Spawn(danP, pos, Quaternion.identity);
                }
            }
            else
            {
                pos = mid.position;
                if (loaidan == 1)
                {
                    mid2.gameObject.SetActive(false);
                    mid2.gameObject.SetActive(true);
                    pos = mid.position + Vector3.down * 0.2f;
                    pos.y += Random.value * 0.2f;
                    PoolManager.Pools["danP"].Spawn(danP2, pos, Quaternion.identity);
                }
				else if (loaidan == 2)
				{
					PoolManager.Pools["danP"].Spawn(danP4, pos, Quaternion.identity);
                    mid2.gameObject.SetActive(false);
                    mid2.gameObject.SetActive(true);
                }
				else if (loaidan == 3)
				{
                    if (PlayerLooksRight)
                    {
                        Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, pos, Quaternion.identity); t3.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        Transform t3 = PoolManager.Pools["Explosion"].Spawn(EffectDanPhao, pos, Quaternion.identity); t3.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    PoolManager.Pools["danP"].Spawn(danP3, pos, Quaternion.identity);
                }
				else
                {
                    mid.gameObject.SetActive(false);
                    mid.gameObject.SetActive(true);
                    PoolManager.Pools["danP"].Spawn(danP, pos, Quaternion.identity);
                }
            }
            // The count is checked after the wait, so the coroutine stays alive 0.1 s past its
            // last round.
            count += 1;
            yield return new WaitForSeconds(0.1f);
            if (count >= max)
                yield break;
        }
    }
    /// <summary>
    /// Ends the shooting state 0.2 s after the last press and resets the body animation.
    /// Crouch-walking in FixedUpdate is blocked until then.
    /// </summary>
    public IEnumerator btn_bool()
    {
        yield return new WaitForSeconds(0.2f);
        btnBan_bool = false;
        anithan = 0; 
    }
    /// <summary>
    /// The throw animation plays on each allowed press, but a bomb is spawned and counted down only
    /// while slbom is above zero.
    /// </summary>
    public void btnNem()
    {
        if (camnotRun || ManagerController.Ins.pause || isWin)
            return;
        btnNem_bool = true;
        if(ngoi_bool)
        {
            anithan = 13;
        }
        else
        {
            anithan = 10;
        }  
        if (slbom > 0)
        {
            slbom--;
            if (PlayerLooksRight)
            {
                // The bomb spawns 0.3 units to the facing side and 0.5 up from the sprite, and
                // inherits the player's current velocity.
                Rigidbody2D bomrigi = PoolManager.Pools["bomP"].Spawn(bomP, RamboSprite.transform.position + new Vector3(0.3f, 0.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>();
                bomrigi.velocity = _rigid.velocity;
                bomrigi.AddForce(bomForceright);
                bomrigi.AddTorque(3f);
                // AddForce takes effect in the next physics step, so this normalize acts on the
                // inherited velocity first. That caps the carry-over at length 1 before the throw
                // force from bomForceright or bomForceleft is applied.
                bomrigi.velocity = bomrigi.velocity.normalized;
            }
            else
            {
                Rigidbody2D bomrigi = PoolManager.Pools["bomP"].Spawn(bomP, RamboSprite.transform.position + new Vector3(-0.3f, 0.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>();
                bomrigi.velocity = _rigid.velocity;
                bomrigi.AddForce(bomForceleft);
                bomrigi.AddTorque(3f);
                bomrigi.velocity = bomrigi.velocity.normalized;
            }
	    }
	    ShowMenu();
	    StopCoroutine("btnnem_bool");
	    StartCoroutine("btnnem_bool");
	}
	/// <summary>
	/// Clears the throw state after 0.15 s. The body returns to idle only if the player is neither
	/// crouched nor jumping, so those poses are kept.
	/// </summary>
	public IEnumerator btnnem_bool()
	{
        yield return new WaitForSeconds(0.15f);
        btnNem_bool = false;
        if (!ngoi_bool && !btnNhay_bool)
        {
            anithan = 0;
        }
	}
    /// <summary>
    /// Jumping is allowed only while grounded. IsGrounded is cleared at once, so a second press
    /// before the next Update's BoxCast is rejected.
    /// </summary>
    public void btnNhay()
    {
        if (!IsGrounded || ManagerController.Ins.pause || isWin)
            return;
        IsGrounded = false;
        btnNhay_bool = true;
        if (ngoi_bool)
        {
            anithan = 4;
        }
        else
        {
            anithan = 3;
        }
        anichan = 5;
        _rigid.AddForce(_jumpForce);
        // As with bombs, the pending jump force is applied in the next physics step, and this line
        // limits the current velocity to length 1 before that happens.
        _rigid.velocity = _rigid.velocity.normalized;
        StopCoroutine("btnnhay_bool");
        StartCoroutine("btnnhay_bool");
    }
    /// <summary>
    /// The jump state ends purely on a 0.65 s timer, with no landing check, and both animations
    /// return to idle.
    /// </summary>
    public IEnumerator btnnhay_bool()
    {
        yield return new WaitForSeconds(0.65f);      
        btnNhay_bool = false;
        anithan = 0;
        anichan = 0;
    }
    /// <summary>
    /// Refreshes all counters on screen. The ammo field shows "b" for the default weapon instead of
    /// a count.
    /// </summary>
    public void ShowMenu()
    {
        txtDiem.text= diem.ToString();
        txtmang.text=mang.ToString();
        txtslbom.text = slbom.ToString();
        if(loaidan == 0)
        {
            txtsldan.text = "b";
        }
        else
        {
            txtsldan.text = sldan.ToString();
        }
    }
	#region Hồi sinh
	/// <summary>
	/// Respawn sequence started by RamboDie. It optionally parents the player to Be and counts
	/// frame time, and once 0.8 s has built up it respawns the player exactly once.
	/// </summary>
	IEnumerator Hoisinh()//hồi sinh
	{
        if(Be != null)
        {
            transform.SetParent(Be);
        }
        float time = 0;
        bool isHoiSinh = false;
		// After the respawn the loop keeps idling, because isHoiSinh stays true. The next RamboDie
		// stops it by name before starting a fresh one.
		while (true)
		{
			yield return new WaitForSeconds(Time.deltaTime);
            // The position is set above Be when Be exists, otherwise at posGiuP, with physics
            // restored and the sprite shown again. playerDie stays true until ShowProtectState
            // finishes blinking, and camnotRun is cleared so the animators run again.
            if (time >= 0.8f && !isHoiSinh)
            {
                transform.position = (Vector2)Camera.main.transform.position + new Vector2(0, 1);
                _rigid.velocity = Vector2.zero;
                _rigid.gravityScale = 2f;
                if(Be != null)
				{
                    transform.position = new Vector3(Be.position.x, Be.position.y + 1, transform.position.z);
				}
                else
                {
                    transform.position = new Vector3(posGiuP.position.x, posGiuP.position.y, transform.position.z);
                }
                RamboSprite.SetActive(true);
                anithan = 0;
                anichan = 0;
                StopCoroutine("ShowProtectState");
                StartCoroutine("ShowProtectState");
                // Each respawn sets the bomb count to 10, whatever was left before.
                slbom = 10;
                ShowMenu();
                isHoiSinh = true;
                camnotRun = false;
            }
			time += Time.deltaTime;
		}
	}
    #endregion
    #region nhận item
    /// <summary>
    /// Picking up weapon 1 adds 200 rounds. When switching from another weapon, that weapon's
    /// leftover ammo is dropped first: weapon 2 with 5 left becomes weapon 1 with 200, while weapon
    /// 1 with 120 left becomes 320.
    /// </summary>
    public void anDan()
    {
        if(loaidan != 1)
        {
            sldan = 0;
        }
        loaidan = 1;
        sldan += 200;
        ShowMenu();
        ThanP2.SetActive(true);
        ThanP.SetActive(false);
        ThanP3.SetActive(false);

    }
    /// <summary>
    /// Weapon 2 pickup works like anDan but with 20 rounds and the ThanP3 body. Update drives
    /// ThanP3 for both weapons 2 and 3.
    /// </summary>
    public void anDan2()
    {
        if (loaidan != 2)
        {
            sldan = 0;
        }
        loaidan = 2;
        sldan += 20;
        ShowMenu();
        ThanP2.SetActive(false);
        ThanP.SetActive(false);
        ThanP3.SetActive(true);

    }
    /// <summary>
    /// Same as anDan2 but for weapon 3, which uses the same ThanP3 body object.
    /// </summary>
    public void anDan3()
    {
        if (loaidan != 3)
        {
            sldan = 0;
        }
        loaidan = 3;
        sldan += 20;
        ShowMenu();
        ThanP2.SetActive(false);
        ThanP.SetActive(false);
        ThanP3.SetActive(true);
    }
    /// <summary>
    /// Bomb pickups stack: each one adds 10 with no upper limit.
    /// </summary>
    public void anBom()
    {
        slbom += 10;
        ShowMenu();
    }
    /// <summary>
    /// Adds points and converts 10000 of them into one extra mang. At most one conversion happens
    /// per call, so 9500 + 1200 ends at 700 with mang + 1, while a single award of 20000 or more
    /// leaves a balance of 10000 or more in diem.
    /// </summary>
    public void anDiem(int number)
    {
        diem+=number;
        if (diem >= 10000)
        {
            diem -= 10000;
            mang += 1;
        }
        ShowMenu();
    }
    #endregion
    /// <summary>
    /// Trigger tags: "oMan" completes a rescue, "boxdie", "boxdie2" and "laser" each kill through a
    /// different death method, and "end" wins the level.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "oMan")
        {
            other.gameObject.GetComponent<oldMan>().CuuThanhcong();
        }
       else if(other.tag == "boxdie")
        {
            PlayerDie2();
        }
        else if (other.tag == "boxdie2")
        {
            PlayerDie3();
        }
        else if (other.tag == "laser")
        {
            PlayerDie();
        }
        else if (other.tag == "end" && !isLose && !playerDie)
        {
            // Winning is accepted only if the player has not already lost and is not in a death or
            // protection period. The countdown stops so it cannot trigger a loss afterwards.
            CancelInvoke("Timer");
            txtVictory.text = diem.ToString();
            ManagerController.Ins.Victory();
            isWin = true;
        }
    }
    #region Đụng quái
    /// <summary>
    /// Only this death path checks playerDie, so lasers are ignored while the player is dead or
    /// blinking after a respawn. The death effect follows Be when there is one.
    /// </summary>
    public void PlayerDie()
    {
        if (playerDie)
        {
            return;
        }
        RamboDie();
		GameObject eff = PoolManager.Pools["Explosion"].Spawn(EffectPDie, transform.position, Quaternion.identity).gameObject;
		if (Be != null)
		{
			eff.transform.SetParent(Be);
		}
	}
    /// <summary>
    /// Kills without checking playerDie and spawns its effect 0.3 below the player.
    /// </summary>
    public void PlayerDie2()
    {
        RamboDie();
        PoolManager.Pools["Explosion"].Spawn(EffectFish, new Vector3(transform.position.x,transform.position.y - 0.3f, transform.position.z), Quaternion.identity);
    }
    public void PlayerDie3()
    {
        RamboDie();
        PoolManager.Pools["Explosion"].Spawn(EffectPdie2, new Vector3(transform.position.x, transform.position.y - 0.3f, transform.position.z), Quaternion.identity);
    }
    /// <summary>
    /// Shared death handling, which every PlayerDie variant calls. It detaches the player from any
    /// parent, stops the animators through camnotRun, and drops back to the default weapon with
    /// zero ammo.
    /// </summary>
    public void RamboDie()
    {
        ChanSprite.GetComponent<BoxCollider2D>().size = new Vector2(0.1437829f, 0.6771523f);
        ChanSprite.GetComponent<BoxCollider2D>().offset = new Vector2(-0.09310865f, 0.13726f);
        transform.SetParent(null);
        camnotRun = true;
        loaidan = 0;
        ThanP2.SetActive(false);
        ThanP3.SetActive(false);
        ThanP.SetActive(true);
        sldan = 0;
        // The game ends when mang is below 1. Otherwise one is taken and a respawn starts, so mang
        // 1 gives one more respawn at 0 and the next death ends the game.
        if (mang < 1 && !isWin)
        {
			API.ShowFull();
			ManagerController.Ins.RemoveAll();
            isLose = true;
            PanelLose.SetActive(true);
            SoundManagerController.Instance.PlaySound(SoundTypes.lose);
            txtDiemLose.text = diem.ToString();
        }
        else
        {
            mang = mang - 1;
            StopCoroutine("Hoisinh");
            StartCoroutine("Hoisinh");
        }
        _rigid.velocity = Vector2.zero;
        // Set after the branch so PlayerDie ignores further hits until ShowProtectState clears it
        // following the respawn.
        playerDie = true;
        SoundManagerController.Instance.PlaySound(SoundTypes.pDie);
        RamboSprite.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Blinks the leg sprite between alpha 0.6 and 1 and then clears playerDie. Changing
    /// sharedMaterial affects every renderer using that material.
    /// </summary>
    public IEnumerator ShowProtectState()
    {
        float time = 0;
        bool isFade = false;
        while (true)
        {
            // time grows by one frame's delta on each pass, but each pass waits about five frames.
            // At 60 fps that is about 42 passes of 0.083 s, so the blink lasts roughly 3.5 s.
            ChanP.GetComponent<SpriteRenderer>().sharedMaterial.color = new Color(1, 1, 1, isFade ? 0.6f : 1f);
            isFade = !isFade;
            time += Time.deltaTime;

            if (time >= 0.7f)
            {
                ChanP.GetComponent<SpriteRenderer>().sharedMaterial.color = Color.white;
                playerDie = false;
                yield break;
            }
            yield return new WaitForSeconds(Time.deltaTime * 5);
        }

    }
    /// <summary>
    /// Full restart: four mang, zero score and ammo, ten bombs, default weapon and a new countdown
    /// at posGiuP.
    /// </summary>
    public void ResetPlayer()
    {
        isWin = false;
        // playerDie is set true here so that ShowProtectState, which clears it at the end, gives
        // the player the same protected blink as a respawn.
        playerDie = true;
        camnotRun = false;
        RamboSprite.SetActive(true);
        anithan = 0;
        anichan = 0;
        StopCoroutine("ShowProtectState");
        StartCoroutine("ShowProtectState");
        Be = null;
        transform.position = new Vector3(posGiuP.position.x, posGiuP.position.y, transform.position.z);
        ThanP.SetActive(true);
        ThanP2.SetActive(false);
        ThanP3.SetActive(false);
        loaidan = 0;
        mang = 4;
        diem = 0;
        sldan = 0;
        slbom = 10;
        timer = 121;
        CancelInvoke("Timer");
        InvokeRepeating("Timer", 1.0f, 2.0f);
        ShowMenu();
        resetJoystick();
    }
    /// <summary>
    /// Restarts only position, countdown and the protection blink. Score, mang, bombs, ammo and
    /// weapon carry over, and the body and sprite visibility are left as they are.
    /// </summary>
    public void ResetNextMiss()
    {
        isWin = false;
        playerDie = true;
        camnotRun = false;
        StopCoroutine("ShowProtectState");
        StartCoroutine("ShowProtectState");
        Be = null;
        transform.position = new Vector3(posGiuP.position.x, posGiuP.position.y, transform.position.z);
        CancelInvoke("Timer");
        timer = 121;
        InvokeRepeating("Timer", 1.0f, 2.0f);
        ShowMenu();
        resetJoystick();
    }
}
