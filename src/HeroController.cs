/*
 * Moves the runner hero across three lanes with a CharacterController, turning swipes and the
 * A/D/W/S keys into lane changes, jumps and rolls. Each frame Update reads input only while
 * isInputEnable is set, retries a buffered jump, moves the hero with forward speed and gravity in
 * Run, then lets CheckRoll end an expired roll. isFly marks being airborne after a jump, while
 * isFlyMode is a separate flight state that blocks Jump and Roll. Every speed method first kills a
 * playing tweenSpeed. SetAnimator must be called before any method that plays an animation.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class HeroController : MonoBehaviour
{
    /// <summary>
    /// A lane's integer value doubles as its offset: its x position is Game.roadWidth times the
    /// value, and turns step by adding -1 or +1.
    /// </summary>
    public enum Lane
    {
        Left = -1,
        Middle = 0,
        Right = 1
    }

    /// <summary>
    /// While true, Run skips gravity and keeps the animator on "empty", and Jump and Roll return at
    /// once.
    /// </summary>
    private bool isFlyMode = false;
    private Transform self;
    private CharacterController characterController;
    private Animator animator;

    private Vector3 currentPos;
    /// <summary>
    /// Stays true from a press until one swipe is handled, so a single drag fires at most one
    /// action.
    /// </summary>
    private bool activeInput = false;

    public bool isInputEnable = true;
    public bool isRoll = false;
    /// <summary>
    /// Set by a jump or by leaving fly mode, and cleared by Run on the first grounded frame, which
    /// also resets jumpCount.
    /// </summary>
    public bool isFly = false;
    private float runSpeed;

    public float DefaultSpeed = 16f;

    public bool isGrounded
    {
        get { return characterController.isGrounded; }
    }

    private float curTime = 0f;
    private bool canDoubleJump = false;

    /// <summary>
    /// Jumps since the last landing; a double jump is allowed only while it is below 2.
    /// </summary>
    private byte jumpCount = 0;
    private float rollTime = 0.9f;
    /// <summary>
    /// SetFlyMode(false) drops this to 0 and tweens it back to 30 over 5 seconds.
    /// </summary>
    private float gravity = 30f;
    private float jumpValue = 12f;
    private Vector3 moveDir = Vector3.zero;
    private float moveDirY = 0;
    private Lane curLane;
    private Lane preLane;

    private int performInterval = 5;

    public Lane CurLane { get { return curLane; } }

    private void Awake()
    {
        self = transform;
        characterController = GetComponent<CharacterController>();
    }

    /// <summary>
    /// Both lanes are set to the spawn lane, so an early Impact stays in place; runSpeed is 0 until
    /// a speed method runs.
    /// </summary>
    public void Birth(Vector3 birthPos, Lane lane)
    {
        self.position = birthPos;
        curLane = preLane = lane;
        runSpeed = 0f;
        canDoubleJump = false;
    }

    private System.Action callBack;
    /// <summary>
    /// A jump pressed in the air without double jump is buffered here, and Update keeps calling
    /// Jump until landing consumes it.
    /// </summary>
    private bool isReadyJump = false;
    private CollisionFlags flags;
    private float curRollTime = 0f;
    /// <summary>
    /// Set by a mid-air roll so that the next landing in Run skips the flyToRun animation once.
    /// </summary>
    private bool directDown = false;

    public void SetAnimator(Animator ani)
    {
        animator = ani;
    }

    public Animator GetAnimator()
    {
        return animator;
    }

    /// <summary>
    /// A face impact also pushes the hero back 3 units on z; both cases drop to y 0 over 0.3
    /// seconds, calling CheckBehind on every tween update.
    /// </summary>
    public void PlayDie(bool isImpactFace)
    {
        if (isImpactFace)
        {
            animator.Play("diePositive");
            self.DOMoveZ(-3f, 0.3f).SetRelative();
            self.DOMoveY(0f, 0.3f).OnUpdate(CheckBehind);
        }
        else
        {
            animator.Play("dieSide");
            self.DOMoveY(0f, 0.3f).OnUpdate(CheckBehind);
        }
    }

    /// <summary>
    /// Casts 50 units backwards from 1 unit up and 1 unit behind the hero and hides the Unit it
    /// hits, checking the collider's parent before the collider itself.
    /// </summary>
    private void CheckBehind()
    {
        var v2 = self.TransformDirection(Vector3.back);
        RaycastHit hit;
        if (Physics.Raycast(self.position + new Vector3(0, 1, -1), v2, out hit, 50))
        {
            if (hit.transform.parent.GetComponent<Unit>())
            {
                hit.transform.parent.gameObject.SetActive(false);
            }
            else if (hit.transform.GetComponent<Unit>())
            {
                hit.transform.gameObject.SetActive(false);
            }
        }
    }

    public void PlayAnimation(string name, bool isTrrigger = false)
    {
        if (isTrrigger)
        {
            animator.SetTrigger(name);
        }
        else
        {
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play(name + " 0");
            }
            else
            {
                animator.Play(name);
            }
        }
    }

    public void SetInputEnable(bool value)
    {
        isInputEnable = value;
    }

    public void SetFlyMode(bool value)
    {
        isFlyMode = value;

        if (isFlyMode)
        {
            moveDir.y = 0f;
            moveDirY = 0f;
            self.DOMoveY(13f, 0.5f);
            GameCamera.Instance.SetFly();
            SetSpeedFade(30, 0.5f);
            animator.Play("empty");
        }
        else
        {
            isFly = true;
            SetDefaultSpeed();
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("fly 0");
            }
            else
            {
                animator.Play("fly");
            }
            GameCamera.Instance.CamReset();
            moveDirY = 0f;
            gravity = 0f;
            DOTween.To(() =>
            {
                return gravity;
            }, x =>
            {
                gravity = x;
            }, 30, 5);
            self.DOKill();
            self.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Input runs before Run, so a jump pressed this frame already feeds its vertical speed into
    /// the same Move call.
    /// </summary>
    private void Update()
    {
        if (isInputEnable)
        {
            TouchInput();
            KeyInput();
        }
        if (isReadyJump)
        {
            Jump();
        }

        Run();

        CheckRoll();
    }

    private void KeyInput()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            TurnLeft();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            TurnRight();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            Jump();
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            Roll();
        }
    }

    /// <summary>
    /// Input is ignored once the hero is behind z -10, for example after PlayDie's knock-back.
    /// </summary>
    private void TouchInput()
    {
        if (self.position.z < -10f)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }

        if (Input.GetMouseButton(0))
        {
            if (!activeInput)
            {
                return;
            }

            Vector3 dir = Input.mousePosition - currentPos;
            float dis = dir.magnitude;

            // A drag must pass 15 pixels before it counts; until then it keeps being measured from
            // the press point.
            if (dis > 15f)
            {
                float sign = Mathf.Sign(dir.x);
                // Turns the swipe into a clockwise bearing from screen up in 0 to 360: a
                // right-leaning swipe keeps Vector3.Angle, a left-leaning one becomes 360 minus
                // it. A pure left swipe has Angle 90 and sign -1, giving 180 + 90 = 270, the left
                // sector. Mathf.Sign(0) is 1, so a straight vertical swipe counts as
                // right-leaning.
                float angle = 180f - (180f - Vector3.Angle(dir, Vector3.up)) * sign;

                if (angle > 315f || angle < 45f) //上
                {
                    Jump();
                    activeInput = false;
                }
                else if (angle >= 45f && angle <= 135f) //右
                {
                    TurnRight();
                    activeInput = false;
                }
                else if (angle > 135f && angle < 225f) //下
                {
                    Roll();
                    activeInput = false;
                }
                else if (angle >= 225f && angle <= 315f) //左
                {
                    TurnLeft();
                    activeInput = false;
                }
                else
                {
                    Debug.LogWarning("pos err");
                }
            }
        }
    }

    private void Run()
    {
        moveDir.z = runSpeed * Time.deltaTime;

        if (!characterController.isGrounded && !isFlyMode)
        {
            moveDirY -= gravity * Time.deltaTime;
        }
        // Lifts the hero to y 0.15 below y -10, or below y -0.1 anywhere outside a 50-unit window
        // centred 825 units into each 850-unit stretch. At z 1700, 1700 % 850 = 0 and |0 - 825| =
        // 825 > 25, so the hero is lifted; at z 1670 the value is 820, inside the window, so the
        // hero may sink.
        if (self.position.y < -10f || (Mathf.Abs(self.position.z % 850 - 825) > 25 && self.position.y < -0.1f))
        {
            self.position = new Vector3(self.position.x, 0.15f, self.position.z);
        }
        moveDir.y = moveDirY * Time.deltaTime;
        characterController.Move(moveDir);
        // First grounded frame after being airborne: ends the air state, plays the landing clip
        // unless a mid-air roll caused it, and resets jumpCount and vertical speed.
        if (isFly && characterController.isGrounded)
        {
            isFly = false;
            if (directDown)
            {
                directDown = false;
            }
            else if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("flyToRun 0");
            }
            else
            {
                animator.Play("flyToRun");
            }
            jumpCount = 0;
            moveDirY = 0f;
            SoundManage.PlaySound("hero_slide");
        }
        if (characterController.isGrounded)
        {
            GameCamera.Instance.UpdateCamHeightOnGround(self.position.y);
        }
        else if (!isFlyMode)
        {
            GameCamera.Instance.UpdateCamHeightInFly(self.position.y);
        }
        else
        {
            animator.Play("empty");
        }
    }

    private void Perform()
    {
        curTime += Time.deltaTime;

        if (curTime > performInterval)
        {
            curTime = 0f;
            animator.Play("turn1");
        }
    }

    /// <summary>
    /// Three separate checks run in order: a double jump, a normal or forced jump, then buffering.
    /// After a ground jump jumpCount is 1, so with canDoubleJump one air jump raises it to 2 and
    /// further presses do nothing until landing.
    /// </summary>
    public void Jump(bool bforce = false)
    {
        if (isFlyMode)
        {
            return;
        }

        if (canDoubleJump && isFly && jumpCount < 2)
        {
            moveDirY = 0;
            moveDirY += jumpValue;
            animator.Play("jump2");
            SoundManage.PlaySound("hero_jump");
            jumpCount++;

            if (callBack != null)
            {
                callBack();
            }
        }

        // bforce allows this jump in the air; setting isFly lets double jumps and Run's landing
        // logic apply.
        if (characterController.isGrounded || bforce)
        {
            moveDirY = 0f;
            moveDirY += jumpValue;
            jumpCount++;
            RollCancel();
            isFly = true;
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("jump" + UnityEngine.Random.Range(1, 5) + " 0");
            }
            else
            {
                animator.Play("jump" + UnityEngine.Random.Range(1, 5));
            }
            SoundManage.PlaySound("hero_jump");
            isReadyJump = false;
        }

        if (!characterController.isGrounded && !isReadyJump && !canDoubleJump && !bforce)
        {
            isReadyJump = true;
        }
    }

    /// <summary>
    /// Restores the standing capsule that Roll shrinks to height 0.5.
    /// </summary>
    private void RollCancel()
    {
        isRoll = false;
        curRollTime = 0f;
        characterController.radius = 0.6f;
        characterController.height = 1.5f;
        characterController.center = new Vector3(0f, 0.7f, 0f);
    }

    private void CheckRoll()
    {
        if (isRoll)
        {
            curRollTime += Time.deltaTime;
            if (curRollTime > rollTime)
            {
                RollCancel();
            }
        }
    }

    /// <summary>
    /// On the ground this only plays the roll. In the air it also drops the hero onto the surface
    /// found by a 10-unit downward linecast within 0.15 seconds. Both paths shrink the capsule
    /// until CheckRoll or RollCancel restores it.
    /// </summary>
    public void Roll()
    {
        if (isFlyMode)
        {
            return;
        }
        if (characterController.isGrounded)
        {
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("roll 0");
            }
            else
            {
                animator.Play("roll");
            }
        }
        else
        {
            directDown = true;
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("rollDown 0");
            }
            else
            {
                animator.Play("rollDown");
            }
            RaycastHit hit;
            if (Physics.Linecast(self.position, self.position - new Vector3(0f, 10f, 0f), out hit))
            {
                // Here the drop is found by lengthening the ray in 0.2-unit steps up to 9.8 units;
                // a surface 1.1 below first hits at i 6, so the hero moves down 1.2.
                if (hit.collider.transform.parent != null && hit.collider.transform.parent.name.Contains("obs_228"))
                {
                    for (int i = 1; i < 50; i++)
                    {
                        if (Physics.Linecast(self.position, self.position - new Vector3(0f, i * 0.2f, 0f), out hit))
                        {
                            self.DOMoveY(-0.2f * i, 0.15f).SetRelative();
                            break;
                        }
                    }
                }
                else if (hit.collider.name.Contains("brick") || (hit.collider.transform.parent != null && hit.collider.transform.parent.name.Contains("brick")))
                {
                    // Bricks put the hero 1.8 above the hit transform's y; other surfaces 0.2
                    // above it.
                    self.DOMoveY(hit.transform.position.y + 1.8f, 0.15f);

                }
                else
                {
                    self.DOMoveY(hit.transform.position.y + 0.2f, 0.15f);
                }
            }
        }

        characterController.radius = 0.5f;
        characterController.height = 0.5f;
        characterController.center = new Vector3(0f, 0.3f, 0f);
        SoundManage.PlaySound("hero_slide");
        isRoll = true;
    }

    private Tween fly_rotate_tween;
    /// <summary>
    /// Holds the Impact bounce: turns kill it, and Impact ignores new hits while it plays.
    /// </summary>
    Tweener impactTweener;

    /// <summary>
    /// Steps one lane left unless the hero is already leftmost, keeping the old lane in preLane so
    /// Impact can return to it.
    /// </summary>
    public void TurnLeft()
    {
        if (curLane == Lane.Left)
        {
            return;
        }
        if (impactTweener != null && impactTweener.IsPlaying())
        {
            impactTweener.Kill();
        }

        preLane = curLane;
        curLane += (int)Lane.Left;

        // Target x is Game.roadWidth times the lane value; from Middle (0) to Left (-1) this is
        // -roadWidth.
        self.DOMoveX(Game.roadWidth * (int)curLane, 0.2f);
        SoundManage.PlaySound("hero_slide");
        if (!isFlyMode)
        {
            RollCancel();
            if (isFly)
            {
                if (HeroAgent.ID == Consts.HEROID_LINZHILING)
                {
                    animator.Play("leftFly 0");
                }
                else
                {
                    animator.Play("leftFly");
                }
            }
            else
            {
                if (HeroAgent.ID == Consts.HEROID_LINZHILING)
                {
                    animator.Play("left 0");
                }
                else
                {
                    animator.Play("left");
                }
            }
        }
        else
        {
            if (fly_rotate_tween != null)
            {
                fly_rotate_tween.Kill();
            }
            self.rotation = Quaternion.identity;
            // Leans 10 degrees about z and yoyos back, two 0.15-second loops in all.
            fly_rotate_tween = self.DOLocalRotate(new Vector3(0, 0, 10), 0.15f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
        }
    }

    public void TurnRight()
    {
        if (curLane == Lane.Right)
        {
            return;
        }
        if (impactTweener != null && impactTweener.IsPlaying())
        {
            impactTweener.Kill();
        }
        RollCancel();
        preLane = curLane;
        curLane += (int)Lane.Right;
        self.DOMoveX(Game.roadWidth * (int)curLane, 0.2f);
        SoundManage.PlaySound("hero_slide");

        if (!isFlyMode)
        {
            if (isFly)
            {
                if (HeroAgent.ID == Consts.HEROID_LINZHILING)
                {
                    animator.Play("rightFly 0");
                }
                else
                {
                    animator.Play("rightFly");
                }
            }
            else
            {
                if (HeroAgent.ID == Consts.HEROID_LINZHILING)
                {
                    animator.Play("right 0");
                }
                else
                {
                    animator.Play("right");
                }
            }
        }
        else
        {
            if (fly_rotate_tween != null)
            {
                fly_rotate_tween.Kill();
            }
            self.rotation = Quaternion.identity;
            fly_rotate_tween = self.DOLocalRotate(new Vector3(0, 0, -10), 0.15f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Both lanes become Middle at once while the x tween takes 0.7 seconds, so a later Impact has
    /// no other lane to return to.
    /// </summary>
    public void ForceToMiddle(TweenCallback callBack)
    {
        self.DOMoveX(0f, 0.7f).OnComplete(callBack);
        curLane = Lane.Middle;
        preLane = curLane;
    }

    /// <summary>
    /// Swaps the current and previous lanes and tweens back to the one the hero came from. A hit
    /// during a Middle to Right move gives curLane Middle and preLane Right. A positive offest
    /// plays the left rebound, any other value the right one.
    /// </summary>
    public void Impact(float offest)
    {
        if (impactTweener != null && impactTweener.IsPlaying())
        {
            return;
        }
        Lane temp = curLane;
        curLane = preLane;
        preLane = temp;
        impactTweener = self.DOMoveX(Game.roadWidth * (int)curLane, 0.3f);
        SoundManage.PlaySound("hurt");
        if (offest > 0)
        {
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("leftRebound 0");
            }
            else
            {
                animator.Play("leftRebound");
            }
        }
        else
        {
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("rightRebound 0");
            }
            else
            {
                animator.Play("rightRebound");
            }
        }
    }

    public void ImpactFace()
    {
        SoundManage.PlaySound("hurt");
    }

    public void SetCanDoubleJump(bool enable = true)
    {
        canDoubleJump = enable;
    }

    public void SetCallBack(System.Action func)
    {
        callBack = func;
    }

    /// <summary>
    /// UI events stay off while the camera is detached; the effect plays after 1.65 seconds, and
    /// events come back only after the drop to y -5 that starts at 1.7 seconds and takes 0.2.
    /// </summary>
    public void FallInWater()
    {
        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        {
            animator.Play("dropsWaterA 0");
        }
        else
        {
            animator.Play("dropsWaterA");
        }
        ViewManage.SetUIEventEnable(false);
        GameCamera.Instance.SetTargetNull();
        CoroutineRunner.DelayRun(() =>
        {
            Effect.Play("Game_shuihua", new Vector3(HeroAgent.tran.position.x, 1.8f, HeroAgent.tran.position.z));
        }, 1.65f);
        self.DOMoveY(-5, 0.2f).SetDelay(1.7f).OnComplete(() =>
        {
            ViewManage.SetUIEventEnable(true);

        });
    }

    private Tweener tweenSpeed;

    /// <summary>
    /// A duration of zero or less sets the speed at once; otherwise it is tweened from the current
    /// speed.
    /// </summary>
    public void SetSpeedFade(float value, float dua)
    {
        if (tweenSpeed != null && tweenSpeed.IsPlaying())
        {
            tweenSpeed.Kill();
        }

        if (dua <= 0)
        {
            runSpeed = value;
        }
        else
        {
            tweenSpeed = DOTween.To(() =>
            {
                return runSpeed;
            }, x =>
            {
                runSpeed = x;
            }, value, dua);
        }

    }

    /// <summary>
    /// Brakes from the current speed to 0 over 1.5 seconds, then runs callBack if one is given.
    /// </summary>
    public void ForceDown(TweenCallback callBack)
    {
        if (tweenSpeed != null && tweenSpeed.IsPlaying())
        {
            tweenSpeed.Kill();
        }
        if (callBack == null)
        {
            DOTween.To(() =>
            {
                return runSpeed;
            }, x =>
            {
                runSpeed = x;
            }, 0, 1.5f);
        }
        else
        {
            DOTween.To(() =>
            {
                return runSpeed;
            }, x =>
            {
                runSpeed = x;
            }, 0, 1.5f).OnComplete(callBack);
        }

    }

    /// <summary>
    /// Reads the level's speed into DefaultSpeed and tweens runSpeed to it over 1 second.
    /// </summary>
    public void SetDefaultSpeed()
    {
        if (tweenSpeed != null && tweenSpeed.IsPlaying())
        {
            tweenSpeed.Kill();
        }
        DefaultSpeed = DataScene.CurrentLevel.speed;
        tweenSpeed = DOTween.To(() =>
        {
            return runSpeed;
        }, x =>
        {
            runSpeed = x;
        }, DefaultSpeed, 1);
    }

    /// <summary>
    /// Adds at once and caps the result at 25; at 24.5, adding 1 gives 25, which also becomes
    /// DefaultSpeed.
    /// </summary>
    public void SpeedAdd(float val = 1f)
    {
        if (tweenSpeed != null && tweenSpeed.IsPlaying())
        {
            tweenSpeed.Kill();
        }
        runSpeed += val;
        runSpeed = Mathf.Min(25f, runSpeed);
        DefaultSpeed = runSpeed;
    }

    /// <summary>
    /// Sets speed to 16 at once, leaving DefaultSpeed unchanged.
    /// </summary>
    public void SpeedRev()
    {
        if (tweenSpeed != null && tweenSpeed.IsPlaying())
        {
            tweenSpeed.Kill();
        }
        runSpeed = 16;
    }
}
