/*
 * Animates one doll. FixedUpdate alternates idle spells of 0.5 to 1 s with actions of 4 to 7 s,
 * picking Shake or Move at random and starting it through DoActive. When an action ends, it eases
 * the shake rotation back to zero and returns to idle. JumpAction runs a separate per-frame jump
 * coroutine that bounces the doll until the timer condition ends it. Start hooks the effect slot
 * so each loaded prefab replaces the previous effect instance.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MatchDollObj : MonoBehaviour 
{
    public PrefabSlot ic_Doll_Effect;

    /// <summary>
    /// Current effect instance; it is destroyed when the slot loads another prefab.
    /// </summary>
    GameObject doll_effect;

    public uTweenRotation Shake;
    private GameObject DollPic;

    private Vector3 StartPoint;
    private Vector3 NextPoint;

    private int faceTo = 1;
    private float moveRange;
    private float shakeRange;
    private float JumpTime = 2;

    public float g = -9.81f;
    /// <summary>
    /// Length of the current idle spell or action, measured against dTime.
    /// </summary>
    private float NextActiveTime;
    private float dTime;
    /// <summary>
    /// Time since the jump began or last landed; it drives the growing downward pull.
    /// </summary>
    private float jdTime;
    private float Vx;
    private float Vy;
    private float Vz;
    private Vector3 speed;
    private Vector3 Gravity;

    /// <summary>
    /// True while no jump runs; JumpAction starts a jump only when this is set.
    /// </summary>
    private bool StopJump = true;
    private bool StopMove = true;
    private bool ReSetRot;
    private float talktime;
    private DollActiveMode mode;

    void Awake()
    {
        NextPoint = Vector3.zero;
        // Rest position that landings and idle spells return to.
        StartPoint = transform.localPosition;
        DollPic = transform.Find("Image_doll").gameObject;
    }

	void Start () 
    {
        ic_Doll_Effect.OnCompleted = (slot) =>
        {
            if (doll_effect) Object.DestroyImmediate(doll_effect);
            if (slot.Prefab) doll_effect = Instantiate(slot.Prefab, slot.transform, false);
        };
	}

    void FixedUpdate()
    {
        switch (mode)
        {
            case DollActiveMode.Jump:
                if (!StopJump)
                {
                    Gravity.y = g * (jdTime + Time.fixedDeltaTime);
                    this.transform.localPosition += speed;
                    this.transform.localPosition += Gravity;
                    if (this.transform.localPosition.y <= NextPoint.y)
                    {
                        this.transform.localPosition = NextPoint;
                        jdTime = 0;
                        if (NextActiveTime <= dTime*2f)
                        {
                            StopJump = true;
                        }
                    }
                }
                break;
            case DollActiveMode.Move:
                // Move only turns the picture: zero rotation when faceTo is negative, otherwise
                // 180° about Y. Clearing StopMove first makes this happen once per action.
                if (!StopMove)
                {
                    StopMove = true;
                    if (faceTo < 0) DollPic.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    else DollPic.gameObject.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

                }
                break;
            case DollActiveMode.Shake:
                break;
            default:
                break;
        }
        // While the spell lasts, both timers advance; once dTime passes NextActiveTime, the spell
        // ends and dTime restarts.
        if (dTime <= NextActiveTime)
        {
            dTime += Time.fixedDeltaTime;
            jdTime += Time.fixedDeltaTime;
        }
        else
        {
            dTime = 0;
            if (mode == DollActiveMode.Idle)
            { 
                // Ends an idle spell. The next action lasts 4 to 7 s (integer range with an
                // exclusive upper bound). It is Move or Shake with even odds, because
                // Random.Range(1, 3) returns 1 or 2.
                NextActiveTime = Random.Range(4, 8);
                mode = DollActiveMode.Shake;
                if (mode != DollActiveMode.Move) mode = Random.Range(1, 3) == 1 ? DollActiveMode.Move : mode;
                DoActive();
            }
            else
            {
                switch (mode)
                {
                    case DollActiveMode.Jump:
                        break;
                    case DollActiveMode.Move:
                    case DollActiveMode.Shake:
                        // Ends Move or Shake by tweening the rotation back to zero once over 1 s;
                        // the doll then idles for 0.5 to 1 s.
                        Shake.enabled = false;
                        Shake.to = Vector3.zero;
                        Shake.style = uTweener.Style.Once;
                        Shake.duration = 1f;
                        Shake.enabled = true;
                        break;
                    default:
                        break;
                }
                NextPoint = StartPoint;
                NextActiveTime = Random.Range(0.5f, 1f);
                mode = DollActiveMode.Idle;
            }
        }
    }

    void DoActive()
    {
        switch (mode)
        {
            case DollActiveMode.Jump:
                this.transform.localPosition = NextPoint;
                Vy = 10.0f / JumpTime;
                Vx = 0;
                speed = new Vector3(Vx, Vy, Vz);
                Gravity = Vector3.zero;
                StopJump = false;
                break;
            case DollActiveMode.Move:
                // Offset of -40, -20, 20 or 40, with 0 replaced by 20, so 20 comes up two times in
                // five; only its sign is kept, as faceTo.
                int Next = Random.Range(-2, 3) * 20;
                Next = Next == 0 ? 20 : Next;
                faceTo = Next > 0 ? 1 : -1;
                StopMove = false;
                break;
            case DollActiveMode.Shake:
                Shake.enabled = false;
                // Swings the rotation between (0,0,10) and (0,0,-10) until the action ends.
                Shake.from = Vector3.forward * 10;
                Shake.to = Vector3.back * 10;
                Shake.style = uTweener.Style.PingPong;
                Shake.method = EaseType.easeInOutSine;
                Shake.duration = 1f;
                Shake.enabled = true;
                break;
            default:
                break;
        }
    }

    public void JumpAction()
    {
        if (StopJump) StartCoroutine(Jump());
    }

    /// <summary>
    /// Each frame adds Vy = 10 / JumpTime = 5 upward and g × (jdTime + fixedDeltaTime) downward.
    /// jdTime grows only in FixedUpdate; at 0.5 s with the default 0.02 s step, the pull is about
    /// 5.1, so the doll starts falling. At NextPoint's height it snaps to StartPoint, resets
    /// jdTime, and bounces again unless NextActiveTime ≤ 2 × dTime.
    /// </summary>
    private IEnumerator Jump()
    {
        this.transform.localPosition = NextPoint;
        Vy = 10.0f / JumpTime;
        Vx = 0;
        speed = new Vector3(Vx, Vy, Vz);
        Gravity = Vector3.zero;
        jdTime = 0;
        StopJump = false;

        while (!StopJump)
        {
            Gravity.y = g * (jdTime + Time.fixedDeltaTime);
            this.transform.localPosition += speed;
            this.transform.localPosition += Gravity;
            if (this.transform.localPosition.y <= NextPoint.y)
            {
                this.transform.localPosition = StartPoint;
                jdTime = 0;
                if (NextActiveTime <= dTime * 2f)
                {
                    StopJump = true;
                }
            }
            yield return null;
        }
    }
}
