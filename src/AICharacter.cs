/*
 * A runner character that follows a waypoint path while keeping a fixed distance ahead of the
 * hero. SetMapInfo supplies the path and the map length, and Birth then picks a starting waypoint
 * and shows the character. Each frame, Update calls Run while isRunning is set, and then calls the
 * overridable Behaviour. Run uses linecasts to adjust height over certain ground, avoid
 * FlyObstacle objects and roll under named obstacles. It then advances the waypoint index and
 * tweens lane and height with DOTween. The isBusy flag blocks new avoidance moves until delayed
 * callbacks clear it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class AICharacter : MonoBehaviour
{
    protected Transform tran;
    protected Animator animator;
    protected int mapLength = 1000;//镜头能看到的最大距离

    protected Vector3[] path;
    protected bool isRunning;
    protected float farDistance = 15f;
    /// <summary>
    /// The z lead kept over HeroAgent.heroPos each frame; SetSpeed writes this value, so "speed"
    /// here means the size of that lead.
    /// </summary>
    protected float distance = 15f;
    public bool isDie;

    //战斗属性
    protected bool isAnimation = true;

    /// <summary>
    /// A float so that hp / maxHp in Hurt is float division; for example 40 / 100f gives 0.4.
    /// </summary>
    protected float maxHp = 100f;
    protected int hp = 100;
    protected int atk;

    /// <summary>
    /// Index of curPoint in path. SearchPoint only ever chooses an even index, but Run then
    /// advances it one point at a time.
    /// </summary>
    protected int index;
    protected Vector3 curPoint;
    protected Vector3 prePoint;
    protected Vector3 nextPoint;
    public bool hasHPBar;
    /// <summary>
    /// Set while a hop or sidestep is in progress, so the FlyObstacle probe does not start a second
    /// move; it is cleared after 1 s (hop) or 0.3 s (sidestep).
    /// </summary>
    private bool isBusy;

    private void Awake()
    {
        isRunning = false;
        tran = transform;
        // Searched in children, so the Animator may sit on a child model rather than on this
        // object.
        animator = tran.GetComponentInChildren<Animator>();
    }

    public void SetMapInfo(Vector3[] points, int length)
    {
        path = points;
        mapLength = length;
        // Birth must be called after this, because SearchPoint reads path.
        index = 0;
    }

    public virtual void Birth(int showZ)
    {
        // If no waypoint qualifies, curPoint and index keep their previous values.
        SearchPoint(showZ);
        isDie = false;
        gameObject.SetActive(true);
        // x is forced to 0, the centre lane; only y and z come from the chosen waypoint.
        tran.localPosition = new Vector3(0, curPoint.y, curPoint.z);
        animator.Play("idle");
    }

    /// <summary>
    /// Scans only even indices and takes the first point past showZ with y below 1. For example,
    /// with points at z 0, 10, 20, 30 and showZ 15, index 2 (z 20) is chosen if its y is below 1;
    /// otherwise index 4 is tried.
    /// </summary>
    private void SearchPoint(int showZ)
    {
        for (int i = 0; i < path.Length; i = i + 2)
        {
            Vector3 point = path[i];
            if (point.z > showZ && point.y < 1)
            {
                curPoint = point;
                index = i;
                break;
            }
        }
    }

    public void SetHP(int value)
    {
        hp = value;
        // Both values are set, so the HP ratio sent in Hurt starts again from 1.
        maxHp = value;
    }

    public void SetSpeed(float value)
    {
        distance = value;
    }

    public void SetATK(int value)
    {
        atk = value;
    }

    private void Update()
    {
        if (isRunning)
        {
            Run();
        }
        // Runs every frame, whether or not the character is running.
        Behaviour();
    }

    public void Run()
    {
        RaycastHit hit;
        // Ground probe from 0.5 above to 1 below. Over objects whose parent name contains
        // "obs_228", it lengthens the line downward in 0.1 steps and lifts the character by 0.5
        // minus that step at the first hit. For example, a first hit at i = 3 lifts it by 0.2.
        if (Physics.Linecast(this.tran.position + new Vector3(0, 0.5f, 0), this.tran.position - new Vector3(0, 1f, 0), out hit))
        {
            if (hit.collider.transform.parent != null && hit.collider.transform.parent.name.Contains("obs_228"))
            {
                for (int i = 0; i < 15; i++)
                {
                    if (Physics.Linecast(this.tran.position + new Vector3(0, 0.5f, 0), this.tran.position - new Vector3(0, 0.1f*i, 0), out hit))
                    {
                        this.tran.position += new Vector3(0, 0.5f - 0.1f*i, 0);
                        break;
                    }
                }  
            }
        }
        // Probes 5 units ahead at 0.5 height for a FlyObstacle; this is skipped while isBusy is
        // set.
        if (!isBusy && Physics.Linecast(this.tran.position + new Vector3(0, 0.5f, 0), this.tran.position + new Vector3(0, 0.5f, 5f), out hit) && hit.collider.GetComponent<FlyObstacle>() != null)
        {
            if (!Physics.Linecast(this.tran.position + new Vector3(0, 3.5f, 0), this.tran.position + new Vector3(0, 3.5f, 5), out hit))
            {
                Debug.LogError("here...");
                isBusy = true;
                TurnUp(2.5f);
                CoroutineRunner.DelayRun(() => { TurnDown(0f); }, 0.5f);
                CoroutineRunner.DelayRun(() => { isBusy = false; }, 1f);
                return;
            }
            else
            {
                // Otherwise it sidesteps. Off-centre characters (|x| > 0.5) tween back to x 0.
                if (this.tran.position.x < -0.5f)
                {
                    TurnRight(0f);
                }
                else if (this.tran.position.x > 0.5f)
                {
                    TurnLeft(0f);
                }
                else
                {
                    // In the centre lane, it probes 19 units ahead in both neighbour lanes and
                    // moves only when exactly one side is blocked. If both sides are blocked, or
                    // neither is, it stays put.
                    RaycastHit neighborBarrier1, neighborBarrier2;
                    bool barrier1 = Physics.Linecast(this.tran.position + new Vector3(-Game.roadWidth, 1.5f, 0), this.tran.position + new Vector3(-Game.roadWidth, 1.5f, 19f), out neighborBarrier1);
                    bool barrier2 = Physics.Linecast(this.tran.position + new Vector3(Game.roadWidth, 1.5f, 0), this.tran.position + new Vector3(Game.roadWidth, 1.5f, 19f), out neighborBarrier2);
                    if (barrier1 && !barrier2)
                    {
                        TurnRight(Game.roadWidth);
                    }
                    if (barrier2 && !barrier1)
                    {
                        TurnLeft(-Game.roadWidth);
                    }
                    Debug.LogError("b1=" + barrier1 + " br=" + barrier2 + " tran=" + tran.position);
                }
                isBusy = true;
                CoroutineRunner.DelayRun(() => { isBusy = false; }, 0.3f);
            }

        }
        // Probes 4 units ahead at chest height. For names containing "obs_", the text from the
        // seventh character on must be an integer, or int.Parse throws; the values 1, 2 and 4
        // trigger a roll.
        if (Physics.Linecast(this.tran.position + new Vector3(0, 1.5f, 0), this.tran.position + new Vector3(0, 1.5f, 4f), out hit))
        {
            string hitName = hit.collider.name;
            if (hitName.Contains("obs_"))
            {
                int barrier = int.Parse(hitName.Substring(6));
                if (barrier == 1 || barrier == 2 || barrier == 4)//翻滚
                {
                    Roll();
                }
            }
        }
        // Passing the z of curPoint advances one waypoint. Running past the last one calls
        // SetDisable and returns before z is pinned.
        if (this.tran.position.z > curPoint.z)
        {
            prePoint = curPoint;
            index++;
            if (index > path.Length - 1)
            {
                //关闭
                SetDisable();
                return;
            }
            curPoint = path[index];
            // At the last point, nextPoint equals curPoint, so the peak test below cannot fire and
            // no jump happens there.
            if (index > path.Length - 2)
            {
                nextPoint = curPoint;
            }
            else
            {
                nextPoint = path[index + 1];
            }
            // A change is acted on only if it exceeds 0.1. The lane target is curPoint.x scaled by
            // roadWidth, so a waypoint x of -1 tweens to -roadWidth.
            float x = curPoint.x - prePoint.x;
            float y = curPoint.y - prePoint.y;
            if (isAnimation)
            {
                if (x < -0.1f)
                {
                    TurnLeft(curPoint.x * Game.roadWidth);
                }
                else if (x > 0.1f)
                {
                    TurnRight(curPoint.x * Game.roadWidth);
                }

                // A waypoint higher than both of its neighbours is treated as a hump and jumped;
                // any other rise or fall is followed with a tween.
                if (prePoint.y < curPoint.y && nextPoint.y < curPoint.y)
                {
                    Jump();
                }
                else if (y > 0.1f)
               {
                   TurnUp(curPoint.y);
               }
               else if (y < -0.1f)
               {
                   TurnDown(curPoint.y);
               }
            }
        }
        // Movement along z comes only from the hero's position, not from time or the tweens.
        tran.position = new Vector3(tran.position.x, tran.position.y, HeroAgent.heroPos.z + distance);
        if (tran.position.z > mapLength)
        {
            SetDisable();
        }

    }

    public virtual void Behaviour()
    {
    }

    public virtual void SetEnable()
    {
    }

    public virtual void SetDisable()
    {
    }

    public void Clear()
    {
        // Tweens are killed first, so none keeps moving the deactivated object.
        tran.DOKill();
        gameObject.SetActive(false);
        SetDisable();
    }
    public void SetAnimationEnable(bool value)
    {
        isAnimation = value;
    }

    public void PlayAni(string ani)
    {
        animator.SetTrigger(ani);
    }

    public void PlayRun()
    {
        animator.Play("escape");
    }

    /// <summary>
    /// Uses the same up-and-down timing as the obstacle hop. After 1 s, it returns to a run clip
    /// that depends on the current hero ID.
    /// </summary>
    public void Jump()
    {
        animator.Play("jump");

        TurnUp(2.5f);
        CoroutineRunner.DelayRun(() => { TurnDown(0f); }, 0.5f);
        CoroutineRunner.DelayRun(() => {
            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
            {
                animator.Play("run 0");
            }
            else
            {
                animator.Play("run");
            }
        }, 1f);
    }

    public void Roll()
    {
        animator.Play("roll");
    }

    public void TurnLeft(float x = 0f)
    {
        tran.DOMoveX(x, 0.3f);
        animator.Play("left");
    }

    public void TurnRight(float x = 0f)
    {
        tran.DOMoveX(x, 0.3f);
        animator.Play("right");
    }

    public void TurnUp(float y)
    {
        // This kills every tween on the transform, including a running x tween from TurnLeft or
        // TurnRight, before tweening y.
        tran.DOKill();
        tran.DOMoveY(y, 0.3f);
    }

    public void TurnDown(float y = 0f)
    {
        tran.DOMoveY(y, 0.3f);
    }

    public void ChangeModle(int id)
    {
    }

    /// <summary>
    /// hp is clamped at 0, and Die runs on every hit that leaves hp at or below 0. The top bar
    /// receives the ratio, for example 30 / 100f = 0.3.
    /// </summary>
    public void Hurt(int value)
    {
        hp -= value;
        ViewWidget.PopAIHurt(value, tran.position);
        if (hp <= 0)
        {
            hp = 0;
            Die();
        }
        ViewGame.UpdateTopHP(hp / maxHp);
    }

    public virtual void Die()
    {
        isDie = true;
    }

    /// <summary>
    /// Draws the path as yellow segments between consecutive waypoints when the object is selected
    /// in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (path == null)
        {
            return;
        }
        for (int i = 1; i < path.Length; ++i)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(path[i - 1], path[i]);
        }
    }

    /// <summary>
    /// Places one cube at each waypoint. Each cube's collider is disabled, so it cannot be hit by
    /// the linecasts in Run.
    /// </summary>
    private void DebugPath()
    {
        if (path == null)
        {
            return;
        }
        Debug.Log("path:" + path.Length);
        for (int i = 0; i < path.Length; ++i)
        {
            GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
            obj.transform.position = path[i];
            BoxCollider coll = obj.GetComponent<BoxCollider>();
            coll.enabled = false;
        }
    }
}
