/*
 * Runs the player's touch controls, attack combos, life display and end-of-stage sequence. Awake
 * spawns the GUI prefab and, on a 1-in-50 roll, swaps in another character and music. Start caches
 * scene objects, then loops: each pass raycasts every touch against layer-8 GUI objects, sets
 * button flags, picks animations and calls checkGameEnd, then waits 0.01 s or the attack lag. When
 * checkGameEnd clears loopFlg, the coroutine plays a win or lose animation and music, fades in a
 * black curtain and calls sceneChange, which saves progress to PlayerPrefs and loads the next
 * level. AEcon coroutines switch the left and right attack-area objects on and off in time with
 * each attack clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConChara2 : MonoBehaviour
{
    /// <summary>
    /// While false, each touch is raycast from its own screen position; it is cleared whenever no
    /// finger is down and after every slideOffset.
    /// </summary>
    public bool oneTopFlg;

    public Ray ray;

    public RaycastHit hit;

    public Vector3 touchPos;

    public GameObject GUI_CharaCon;

    /// <summary>
    /// Rest position of the movement pad, captured in Start; the pad snaps back here when no finger
    /// is down, and slideOffset clamps around it.
    /// </summary>
    public Vector3 GUI_CharaConPos;

    public GameObject GUI_CameraCon;

    public Vector3 GUI_CameraConPos;

    public RittaiKidou rittaiKidouChash;

    /// <summary>
    /// Latched while the jump button is held, so one press jumps once; it is also pulsed for 0.1 s
    /// per pass while holdMeflg is set.
    /// </summary>
    public bool btJump;

    public bool btWire;

    private CameraRelativeControl CRCchash;

    private GameObject chara;

    public bool btAttack;

    private GameObject AEright;

    private GameObject AEleft;

    public bool holdMeflg;

    /// <summary>
    /// Counts jump-button presses made while holdMeflg is set, instead of jumping.
    /// </summary>
    public int dassyutu;

    public Transform cameraPivot;

    /// <summary>
    /// Double-tap timer for the jump button: set to 0.05 on a jump, reduced in doubleTap, floored
    /// at 0.02.
    /// </summary>
    private float tapTime;

    private bool dobleTapFlg;

    private bool oneTapFlg;

    /// <summary>
    /// Seconds the input loop waits after starting an attack, taken as a fraction of the attack
    /// clip's length.
    /// </summary>
    private float attackLag;

    private bool attackLagFlg;

    /// <summary>
    /// Keeps Start's input loop running; checkGameEnd clears it.
    /// </summary>
    public bool loopFlg;

    public int life;

    /// <summary>
    /// The stage ends when this or life drops to zero or below.
    /// </summary>
    public int titanList;

    private GameObject curten;

    private TextMesh tmLife;

    /// <summary>
    /// Added to the stored "point" total when the stage is won.
    /// </summary>
    public int point;

    /// <summary>
    /// Attack level from PlayerPrefs: above 1 unlocks attack2 in the combo, above 2 unlocks
    /// attack3.
    /// </summary>
    private int lvAtk;

    private GameObject bgm;

    /// <summary>
    /// These defaults hold only until statusFix in Start overwrites life and lvAtk.
    /// </summary>
    public ConChara2()
    {
        attackLag = 0.01f;
        loopFlg = true;
        life = 20;
        lvAtk = 1;
    }

    public virtual void Awake()
    {
        // Spawned in Awake, so it exists before Start runs its GameObject.Find lookups.
        UnityEngine.Object.Instantiate(Resources.Load("GUI_Group", typeof(GameObject)));
        // The integer overload excludes the upper bound, so this picks 1..50, a 1-in-50 chance.
        if (UnityEngine.Random.Range(1, 51) == 1)
        {
            mikasatan();
        }
        else
        {
            // Cached only on this path; mikasatan assigns bgm itself.
            bgm = GameObject.Find("BGM");
        }
    }

    public virtual IEnumerator Start()
    {
        touchPos = new Vector3(0f, 0f, 0f);
        GUI_CharaCon = GameObject.Find("GUI_Con");
        GUI_CharaConPos = GUI_CharaCon.transform.position;
        GUI_CameraCon = GameObject.Find("GUI_CameraRot");
        GUI_CameraConPos = GUI_CameraCon.transform.position;
        rittaiKidouChash = (RittaiKidou)GameObject.Find("WireB").GetComponent(typeof(RittaiKidou));
        tmLife = (TextMesh)GameObject.Find("GUI_Life").GetComponent("TextMesh");
        CRCchash = (CameraRelativeControl)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CameraRelativeControl));
        chara = GameObject.FindGameObjectWithTag("Chara");
        curten = GameObject.Find("Black");
        // The curtain stays hidden until the end sequence fades it in.
        curten.active = false;
        animeCon();
        searchAE();
        statusFix();
        yield return new WaitForSeconds(0.1f);
        while (loopFlg)
        {
            tmLife.text = life + string.Empty;
            if (Input.touchCount == 0)
            {
                oneTopFlg = false;
                GUI_CharaCon.transform.position = GUI_CharaConPos;
                GUI_CameraCon.transform.position = GUI_CameraConPos;
            }
            int count = Input.touchCount;
            int i = 0;
            while (i < count)
            {
                Touch touch = Input.GetTouch(i);
                if (Input.touchCount >= 1 && !oneTopFlg)
                {
                    ray = Camera.main.ScreenPointToRay(touch.position);
                }
                else
                {
                    ray = Camera.main.ScreenPointToRay(touchPos);
                }
                // 1 << 8 is 256, so only colliders on layer 8 within 100 units are hit.
                int layerMask = 1 << 8;
                if (Physics.Raycast(ray, out hit, 100f, layerMask))
                {
                    // Dragging the pad moves it with the finger, clamped to ±2 units around its
                    // rest position, and plays the walk clip unless an attack is playing.
                    if (hit.transform.gameObject.name == "GUI_Con")
                    {
                        ((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = true;
                        slideOffset(GUI_CharaConPos, 2);
                        if (!isAttack())
                        {
                            chara.animation.CrossFade("work");
                        }
                    }
                    if (hit.transform.gameObject.name == "GUI_CameraRot")
                    {
                        ((PosReset)GUI_CameraCon.GetComponent(typeof(PosReset))).touch = true;
                        slideOffset(GUI_CameraConPos, 2);
                    }
                    // The wire fires once per press, because btWire blocks repeats until this
                    // touch ends on the same button.
                    if (hit.transform.gameObject.name == "GUI_Action" && !btWire && !holdMeflg)
                    {
                        if (!rittaiKidouChash.hassya)
                            rittaiKidouChash.hassya = true;
                        btWire = true;
                    }
                    if (hit.transform.gameObject.name == "GUI_Jump" && !btJump && !oneTapFlg)
                    {
                        if (!holdMeflg)
                        {
                            CRCchash.canJump = true;
                            if (!chara.animation.IsPlaying("jumpAttack"))
                            {
                                chara.animation.CrossFade("jump");
                            }
                            btJump = true;
                            // A second jump press while dobleTapFlg is still set and tapTime is
                            // above 0.03 resets the camera pivot. tapTime starts at 0.05 and drops
                            // by 0.1 × deltaTime per pass, so it falls to 0.03 once the frame
                            // deltas add up to 0.2 s.
                            if (dobleTapFlg && tapTime > 0.03f)
                            {
                                cameraPivot.rotation = Quaternion.identity;
                            }
                            oneTapFlg = true;
                            dobleTapFlg = true;
                            tapTime = 0.05f;
                        }
                        else
                        {
                            dassyutu++;
                        }
                    }
                    // Combo order matters: a jump or jumpAttack leads to jumpAttack, attack2 leads
                    // to attack3 at level 3, attack leads to attack2 at level 2, and otherwise
                    // attack plays. For a 1 s attack clip the loop waits 0.3 s before reading
                    // input again. The AEcon flags choose the hitboxes: attack uses the right one,
                    // attack2 the left, and attack3 and jumpAttack both.
                    if (hit.transform.gameObject.name == "GUI_Attack" && !btAttack)
                    {
                        if (chara.animation.IsPlaying("jump") || chara.animation.IsPlaying("jumpAttack"))
                        {
                            StartCoroutine(AEcon("jumpAttack", true, true));
                        }
                        else if (chara.animation.IsPlaying("attack2") && lvAtk > 2)
                        {
                            StartCoroutine(AEcon("attack3", true, true));
                            chara.animation.CrossFadeQueued("idol");
                            attackLag = chara.animation["attack3"].length * 0.5f;
                            attackLagFlg = true;
                        }
                        else if (chara.animation.IsPlaying("attack") && lvAtk > 1)
                        {
                            StartCoroutine(AEcon("attack2", false, true));
                            chara.animation.CrossFadeQueued("idol");
                            attackLag = chara.animation["attack2"].length * 0.3f;
                            attackLagFlg = true;
                        }
                        else
                        {
                            StartCoroutine(AEcon("attack", true, false));
                            chara.animation.CrossFadeQueued("idol");
                            attackLag = chara.animation["attack"].length * 0.3f;
                            attackLagFlg = true;
                        }
                        btAttack = true;
                    }
                    // Releases are matched against the object under the finger at the moment it
                    // lifts, and only that button's flag is cleared.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        if (hit.transform.gameObject.name == "GUI_Con")
                        {
                            ((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = false;
                            if (!chara.animation.IsPlaying("jump"))
                            {
                                chara.animation.CrossFade("idol");
                            }
                        }
                        else if (hit.transform.gameObject.name == "GUI_CameraRot")
                        {
                            ((PosReset)GUI_CameraCon.GetComponent(typeof(PosReset))).touch = false;
                        }
                        else if (hit.transform.gameObject.name == "GUI_Jump")
                        {
                            btJump = false;
                            oneTapFlg = false;
                        }
                        else if (hit.transform.gameObject.name == "GUI_Action")
                        {
                            btWire = false;
                        }
                        else if (hit.transform.gameObject.name == "GUI_Attack")
                        {
                            btAttack = false;
                        }
                    }
                }
                i++;
            }
            // Runs after all touches, so a jump press in this pass has already reset tapTime to
            // 0.05.
            doubleTap();
            // The jump flag is pulsed for 0.1 s, and this yield pauses the whole loop for that
            // time.
            if (holdMeflg)
            {
                btJump = true;
                yield return new WaitForSeconds(0.1f);
                btJump = false;
            }
            // In the air the jump clip plays unless an attack is playing. On the ground, idle
            // replaces anything except walking, including a jumpAttack that is still playing when
            // the character lands.
            if (!CRCchash.character.isGrounded)
            {
                if (!isAttack())
                {
                    chara.animation.CrossFade("jump");
                }
            }
            else if (!chara.animation.IsPlaying("work"))
            {
                if (!isAttack() || chara.animation.IsPlaying("jumpAttack"))
                {
                    chara.animation.CrossFade("idol");
                }
            }
            checkGameEnd();
            // After an attack the longer lag is used once, giving the window in which the next
            // press chains the combo.
            if (attackLagFlg)
            {
                attackLagFlg = false;
                yield return new WaitForSeconds(attackLag);
            }
            else
            {
                yield return new WaitForSeconds(0.01f);
            }
            // canJump is set only by a jump press and cleared after the wait, so each jump request
            // lasts a single pass.
            CRCchash.canJump = false;
        }
        // Shows the final life value once the loop has ended.
        tmLife.text = life + string.Empty;
        yield return new WaitForSeconds(2f);
        if (life <= 0)
        {
            changeBgm();
            chara.animation.CrossFade("down");
        }
        else
        {
            changeBgm();
            chara.animation.CrossFade("keirei");
        }
        yield return new WaitForSeconds(1.5f);
        curten.active = true;
        // Fades the curtain in by 0.6 alpha per second of frame time, checked every frame.
        // Starting from zero alpha this takes about 1.7 s, then the scene changes.
        while (curten.renderer.material.color.a < 1)
        {
            Color color = curten.renderer.material.color;
            color.a += 0.6f * Time.deltaTime;
            curten.renderer.material.color = color;
            yield return null;
        }
        // Runs once the curtain is fully opaque.
        sceneChange();
    }

    public virtual void Update()
    {
        // Outside Android this check never fires.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("selectLv");
        }
    }

    /// <summary>
    /// Moves the touched object to the ray's hit point in x and y, keeps its z, then clamps each
    /// axis to offset ± max. It uses the shared hit field, so it must follow the raycast for the
    /// same touch. Example: offset x 5 and max 2 with a hit at x 8 gives x 7.
    /// </summary>
    public virtual void slideOffset(Vector3 m_offset, int m_max)
    {
        hit.transform.position = new Vector3(hit.point.x, hit.point.y, hit.transform.position.z);
        oneTopFlg = false;
        if (!(hit.transform.position.y > m_offset.y - m_max))
        {
            Vector3 pos = hit.transform.position;
            pos.y = m_offset.y - m_max;
            hit.transform.position = pos;
        }
        if (!(hit.transform.position.y < m_offset.y + m_max))
        {
            Vector3 pos = hit.transform.position;
            pos.y = m_offset.y + m_max;
            hit.transform.position = pos;
        }
        if (!(hit.transform.position.x > m_offset.x - m_max))
        {
            Vector3 pos = hit.transform.position;
            pos.x = m_offset.x - m_max;
            hit.transform.position = pos;
        }
        if (!(hit.transform.position.x < m_offset.x + m_max))
        {
            Vector3 pos = hit.transform.position;
            pos.x = m_offset.x + m_max;
            hit.transform.position = pos;
        }
    }

    /// <summary>
    /// Attack clips use WrapMode.Once, so this turns false as soon as the clip finishes.
    /// </summary>
    public virtual bool isAttack()
    {
        return chara.animation.IsPlaying("attack") || chara.animation.IsPlaying("attack2") || chara.animation.IsPlaying("attack3") || chara.animation.IsPlaying("jumpAttack");
    }

    /// <summary>
    /// Both attack areas start inactive and are only enabled inside AEcon.
    /// </summary>
    public virtual void searchAE()
    {
        AEright = GameObject.Find("AttackEriaR");
        AEleft = GameObject.Find("AttackEriaL");
        AEright.active = false;
        AEleft.active = false;
    }

    /// <summary>
    /// The chosen areas are active only during the second half of the clip: for a 0.8 s clip, from
    /// 0.4 s to 0.8 s. Then both are switched off.
    /// </summary>
    public virtual IEnumerator AEcon(string m_name, bool m_R, bool m_L)
    {
        chara.animation.CrossFade(m_name);
        yield return new WaitForSeconds(chara.animation[m_name].length / 2);
        if (m_R)
        {
            AEright.active = true;
        }
        if (m_L)
        {
            AEleft.active = true;
        }
        yield return new WaitForSeconds(chara.animation[m_name].length / 2);
        AEright.active = false;
        AEleft.active = false;
    }

    /// <summary>
    /// When tapTime is at or below 0.02, it is pinned there and both tap flags are cleared. On the
    /// first pass tapTime is 0, so it is set to 0.02 right away.
    /// </summary>
    public virtual void doubleTap()
    {
        if (dobleTapFlg)
        {
            tapTime -= 0.1f * Time.deltaTime;
        }
        if (!(tapTime > 0.02f))
        {
            tapTime = 0.02f;
            dobleTapFlg = false;
            oneTapFlg = false;
        }
    }

    /// <summary>
    /// WrapMode.Once lets IsPlaying turn false at a clip's end, which the combo checks and isAttack
    /// rely on; the defeat clip also plays at 0.7 speed.
    /// </summary>
    public virtual void animeCon()
    {
        chara.animation["attack"].wrapMode = WrapMode.Once;
        chara.animation["attack2"].wrapMode = WrapMode.Once;
        chara.animation["attack3"].wrapMode = WrapMode.Once;
        chara.animation["jumpAttack"].wrapMode = WrapMode.Once;
        chara.animation["down"].wrapMode = WrapMode.Once;
        chara.animation["down"].speed = 0.7f;
        chara.animation["keirei"].wrapMode = WrapMode.Once;
    }

    /// <summary>
    /// Stops the loop and releases both pads, so Start moves on to the ending sequence.
    /// </summary>
    public virtual void checkGameEnd()
    {
        if (life <= 0 || titanList <= 0)
        {
            loopFlg = false;
            GameObject.Find("wire2").SetActiveRecursively(false);
            ((PosReset)GUI_CameraCon.GetComponent(typeof(PosReset))).touch = false;
            ((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = false;
            chara.animation.CrossFade("idol", 1f);
        }
    }

    public virtual void sceneChange()
    {
        // On a loss the stored points are halved by integer division, for example 7 becomes 3.
        if (life <= 0)
        {
            PlayerPrefs.SetInt("point", PlayerPrefs.GetInt("point", 0) / 2);
            Application.LoadLevel("selectLv");
        }
        else
        {
            // The loaded level's name is parsed as the stage number; the highest stage cleared so
            // far is kept.
            int stage = UnityScript.Lang.UnityBuiltins.parseInt(Application.loadedLevelName);
            int clearStage = PlayerPrefs.GetInt("clearStage", 0);
            if (clearStage <= stage)
            {
                PlayerPrefs.SetInt("clearStage", stage);
            }
            PlayerPrefs.SetInt("point", point + PlayerPrefs.GetInt("point", 0));
            Application.LoadLevel("edit");
        }
    }

    public virtual void statusFix()
    {
        // Each life level above 1 adds 10 to the base of 20, so lvLife 3 gives 40.
        life = 20 + (PlayerPrefs.GetInt("lvLife", 1) - 1) * 10;
        lvAtk = PlayerPrefs.GetInt("lvAtk", 1);
    }

    public virtual void changeBgm()
    {
        // Destroys the cached music object before the result music is spawned.
        Destroy(bgm);
        if (life <= 0)
        {
            UnityEngine.Object.Instantiate(Resources.Load("BGM_lose", typeof(GameObject)));
        }
        else
        {
            UnityEngine.Object.Instantiate(Resources.Load("BGM_win", typeof(GameObject)));
        }
    }

    /// <summary>
    /// Hides the Chara-tagged object and spawns a prefab under the Player at its local origin. It
    /// sets the WireA spring damper to 10 and replaces the scene's BGM with another clip, cached in
    /// bgm.
    /// </summary>
    public virtual void mikasatan()
    {
        GameObject.FindGameObjectWithTag("Chara").SetActiveRecursively(false);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("mikasanon", typeof(GameObject)));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        go.transform.parent = player.transform;
        go.transform.localPosition = Vector3.zero;
        Quaternion rot = go.transform.localRotation;
        // This edits the raw quaternion y component, not an Euler angle.
        rot.y = 0;
        go.transform.localRotation = rot;
        ((SpringJoint)GameObject.Find("WireA").GetComponent(typeof(SpringJoint))).damper = 10f;
        Destroy(GameObject.Find("BGM"));
        bgm = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BGM_mikasatan2", typeof(GameObject)));
    }

    public virtual void Main()
    {
    }
}
