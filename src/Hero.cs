/*
 * Tracks the running hero's stamina and death. Stamina drains for each new whole unit of z and for
 * every obstacle hit, and a death only takes effect once Game.curController.GameOver returns true.
 * OnTriggerEnter sorts hits into head-on, side, water and, while rushing or shielded, smash cases.
 * Birth must run first to cache the transform, both models and the HeroController, and ReadyGo
 * then sets stamina and starts running. Evolve and Degenerate swap the models and their effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Hero : MonoBehaviour
{

    public int heroID;
    public const int Shawn = 202;
    private Transform self;
    private GameObject model;
    private GameObject model_super;

    public HeroController heroController;
    private List<GameObject> List_Effects = new List<GameObject>();
    /// <summary>
    /// Kept as a float so fractional distance losses add up; it can drop below zero in Hurt.
    /// </summary>
    private float phy;
    private int maxPhy;
    private float def;
    private int obsHurt;
    private float phyLossRate;
    protected int skillValue;
    private bool isRunning;
    private bool isRush;
    private bool isShield;
    private bool isDie;
    public System.Action hurtCallBack;

    public Vector3 heroPos
    {
        get { return self.position + new Vector3(0, 0.5f, 0); }
    }
    /// <summary>
    /// The truncated z of this frame and the furthest truncated z so far; Update charges stamina
    /// only when the first passes the second.
    /// </summary>
    private int heroPosZ;
    private int prePosZ;
    /// <summary>
    /// Set by ImpactFace and cleared by Impact, so Die can choose a death animation that matches
    /// the last hit.
    /// </summary>
    private bool isImpactFace;

    public bool isSuper;

    /// <summary>
    /// Needs children named "shadow", "model" and "modelSurper"; it hides the shadow, shows only
    /// the normal model and passes the spawn point and lane to HeroController.
    /// </summary>
    public void Birth(Vector3 birthPos, HeroController.Lane lane)
    {
        self = transform;

        self.Find("shadow").gameObject.SetActive(false);

        model = self.Find("model").gameObject;
        model.SetActive(true);
        model_super = self.Find("modelSurper").gameObject;
        model_super.SetActive(false);

        heroController = self.GetComponent<HeroController>();
        heroController.Birth(birthPos, lane);
    }

    public virtual void ReadyGo(HeroInfo heroInfo)
    {
        // Stopping coroutines here cancels any evolve model swap still pending from an earlier
        // run.
        StopAllCoroutines();
        isDie = false;
        hurtCallBack = null;
        // Bonus percentage truncated: a base of 100 with HeroPhyPlus 15 gives 115, and with 12.5
        // it gives 100 + (int)12.5 = 112.
        maxPhy = heroInfo.phy + (int)(heroInfo.phy * GameAssist.HeroPhyPlus / 100f);
        phy = maxPhy;
        obsHurt = DataScene.CurrentLevel.obsHurt;
        // In PvE runs distance never drains stamina; other modes lose the level's phyRate per new
        // unit of z.
        if (Game.gameType == Game.GameType.Pve)
            phyLossRate = 0;
        else
            phyLossRate = DataScene.CurrentLevel.phyRate;
        heroPosZ = prePosZ = 0;
        Debug.Log("phy:" + phy + " obsHurt:" + obsHurt + " phyLossRate:" + phyLossRate);
        ViewGame.UpdatePHY(phy, maxPhy);
        SetEnable(true);
        Debug.LogError("phyLossRate="+phyLossRate);
    }

    public void DefaultStart()
    {
        heroController.SetAnimator(model.GetComponent<Animator>());
        heroController.PlayAnimation("run", false);
        heroController.SetDefaultSpeed();
    }

    public void ClearController()
    {
        StopAllCoroutines();
        self.Find("shadow").gameObject.SetActive(true);
        heroController.enabled = false;
        isRunning = false;
    }

    public void SetEnable(bool value)
    {
        isRunning = value;
        heroController.enabled = value;
    }

    void Update()
    {
        if (isRunning)
        {
            Game.curController.GameUpdate(self.position.z);
            heroPosZ = (int)self.position.z;
            // At most one phyLossRate per frame: moving from z 9.8 to 10.1 costs one loss, and so
            // does a single frame that jumps from 10.9 to 12.2.
            if (heroPosZ > prePosZ)
            {
                prePosZ = heroPosZ;
                phy -= phyLossRate;
                ViewGame.UpdatePHY(phy, maxPhy);
                if (phy <= 0f)
                {
                    PhyZero();
                }
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!isRunning)
            return;

        if (isDie)
            return;

        int layer = collider.gameObject.layer;
        // Obstacles hurt even while rushing or shielded; within 0.1 on x counts as head-on,
        // otherwise the signed offset (hero minus obstacle) drives a side impact.
        if (layer == (int)Layer.OBSTACLE)
        {
            float offest = self.position.x - collider.transform.position.x;
            if (Mathf.Abs(offest) < 0.1f)
            {
                ImpactFace(collider);
            }
            else
            {
                Impact(offest);
            }
        }
        else if (layer == (int)Layer.COIN)
        {
            collider.GetComponent<Coin>().Eat(self);
        }
        else
        {
            // A rushing or shielded hero smashes any other non-coin collider without damage; the
            // first smash uses up the shield, and a "City_1_road" collider still drowns the hero.
            if (isRush || isShield)
            {
                GameCamera.Instance.Shake();
                if (collider.GetComponent<ColliderUnit>())
                {
                    collider.GetComponent<ColliderUnit>().HitFly();
                }
                if (isShield)
                {
                    GameAssist.Clear(Consts.POWERUP_ID_HELMET);
                }
                if (collider.name.Contains("City_1_road"))
                {
                    Debug.LogError("Fall into water.....");
                    DieInWater();
                    return;
                }
            }
            else
            {
                if (collider.name.Contains("City_1_road"))
                {
                    Debug.LogError("Fall into water.....");
                    DieInWater();
                    return;
                }
                // Airborne and still behind the collider's z counts as a head-on hit; at or past
                // it the case goes to Fall, which only logs.
                if (!heroController.isGrounded)
                {
                    float offest = self.position.z - collider.transform.position.z;
                    if (offest < 0)
                    {
                        ImpactFace(collider);
                    }
                    else
                    {
                        Fall();
                    }
                }
                else
                {
                    float offest = self.position.x - collider.transform.position.x;
                    if (Mathf.Abs(offest) < 0.1f)
                    {
                        ImpactFace(collider);
                    }
                    else
                    {
                        Impact(offest);
                    }
                }
            }
        }
    }

    private void Die()
    {
        if (isDie)
            return;
        // If GameOver returns false, nothing changes and the hero keeps running.
        bool success = Game.curController.GameOver();
        if (!success) return;
        isDie = true;
        SetEnable(false);
        GameCamera.Instance.Shake(0.15f, 0.2f);
        heroController.PlayDie(isImpactFace);
        phy = 0;
    }

    void PhyZero()
    {
        if (isDie)
            return;
        bool success = Game.curController.GameOver();
        if (!success) return;
        isDie = true;
        phy = 0;
        // Running stays enabled until ForceDown calls DieInSpend, and isDie blocks any re-entry in
        // the meantime.
        heroController.ForceDown(DieInSpend);
    }

    void DieInSpend()
    {
        SetEnable(false);
        heroController.PlayAnimation("die3", false);
    }

    private void DieInWater()
    {
        if (isDie)
            return;
        bool success = Game.curController.GameOver();
        if (!success) return;
        isDie = true;
        SetEnable(false);
        heroController.FallInWater();
    }

    void Fall()
    {
        Debug.LogWarning("fall");
    }

    void ImpactFace(Collider collider)
    {
        isImpactFace = true;
        GameCamera.Instance.Shake();
        if (collider.GetComponent<ColliderUnit>())
        {
            collider.GetComponent<ColliderUnit>().HitFly();
        }
        heroController.ImpactFace();
        //碰撞阻挡减去百份比防御力
        var finalObsHurt = obsHurt - (int)(obsHurt * def);
        Hurt(finalObsHurt);
    }

    void Impact(float offest)
    {
        isImpactFace = false;
        heroController.Impact(offest);
        //碰撞阻挡减去百份比防御力
        var finalObsHurt = obsHurt - (int)(obsHurt * def);
        Hurt(finalObsHurt);
    }

    public void Hurt(int hurtValue)
    {
        if (hurtCallBack != null)
            hurtCallBack.Invoke();
        phy -= hurtValue;
        ViewWidget.PopHurt(hurtValue, self.position + new Vector3(0, 1.5f));
        ViewGame.UpdatePHY(phy, maxPhy);
        // Stamina is not clamped here, so if GameOver refuses the death, phy stays at or below
        // zero and the next hit calls Die again.
        if (phy <= 0)
        {
            Die();
        }
        else
        {
            // In RobTime a hit the hero survives requests 60% of DefaultSpeed with 0 and then
            // DefaultSpeed with 1, in that order.
            if (DataScene.CurrentLevel.mode == Level.Mode.RobTime)
            {
                heroController.SetSpeedFade(heroController.DefaultSpeed * 0.6f, 0f);
                heroController.SetSpeedFade(heroController.DefaultSpeed, 1f);
            }
        }
    }

    public void SetRush(bool value)
    {
        isRush = value;
    }

    public void SetShield(bool value)
    {
        isShield = value;
    }

    public void AddHP(int value)
    {
        phy = Mathf.Min(phy + value, maxPhy);
        ViewGame.UpdatePHY(phy, maxPhy);
    }

    public float GetHP()
    {
        return phy;
    }

    public void Revive()
    {
        // Leaves isSuper and prePosZ alone, so distance drain resumes only past the furthest z
        // already reached.
        isDie = false;
        phy = maxPhy;
        ViewGame.UpdatePHY(phy, maxPhy);
        heroController.PlayAnimation("run", false);
        heroController.SetDefaultSpeed();
        GameCamera.Instance.SetTargetBack();
        SetEnable(true);
    }
    /// <summary>
    /// 设置英雄防御
    /// </summary>
    /// <param name="factor">减伤比，计算实际伤害 = 伤害值 * (1-减伤比)</param>
    public void SetDef(float factor = 0.5f)
    {
        def = factor;
    }

    public void Evolve()
    {
        // isSuper is set at once, but the model swap waits 1.12 seconds; Degenerate, ReadyGo or
        // ClearController within that time stop the coroutine and the swap never happens.
        isSuper = true;
        StartCoroutine(IEEvolve());
    }
    private IEnumerator IEEvolve()
    {
        GameObject effect = Effect.GetEffectObj("EVO");
        effect.transform.SetParent(self);
        effect.transform.localScale = Vector3.one;
        effect.transform.rotation = Quaternion.identity;
        effect.transform.localPosition = Vector3.zero;
        // Both effects are tracked so Degenerate can destroy them, and it skips entries that are
        // already null.
        List_Effects.Add(effect);
        Evo();

        effect = Effect.GetEffectObj("Game_bianshenhou_02");
        AutoDestroy ad = effect.AddComponent<AutoDestroy>();
        ad.time = GameAssist.TalentTime;
        effect.transform.SetParent(self);
        effect.transform.localScale = Vector3.one;
        effect.transform.rotation = Quaternion.identity;
        effect.transform.localPosition = new Vector3(0f, 1.77f, 0f);
        List_Effects.Add(effect);

        yield return new WaitForSeconds(1.12f);
        heroController.SetAnimator(model_super.GetComponent<Animator>());
        model.SetActive(false);
        model_super.SetActive(true);
        // One hero ID uses an animator state named "run 0" instead of "run"; Degenerate makes the
        // same choice.
        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        { model_super.GetComponent<Animator>().Play("run 0"); }
        else { model_super.GetComponent<Animator>().Play("run"); }
    }
    public virtual void Evo() { }

    public void Degenerate()
    {
        // Returns early unless Evolve ran; the Smoke_End effect is not put in List_Effects, so
        // this method never destroys it.
        if (!isSuper) return;
        Debug.LogError("degenerate...");
        StopAllCoroutines();

        isSuper = false;
        GameObject effect = Effect.GetEffectObj("Smoke_End");
        effect.transform.SetParent(self);
        effect.transform.localPosition = Vector3.zero;
        heroController.SetAnimator(model.GetComponent<Animator>());
        model.SetActive(true);
        model_super.SetActive(false);

        for (int i = 0; i < List_Effects.Count; i++)
        {
            if (List_Effects[i] != null)
            { Destroy(List_Effects[i]); }
        }
        List_Effects.Clear();
        UnEvo();
        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        { model.GetComponent<Animator>().Play("run 0"); }
        else { model.GetComponent<Animator>().Play("run"); }
    }
    public virtual void UnEvo() { }
}
