/*
 * Dart power-up for RobGoldController. It shows a power bar that fills from 0 to 1 each second and
 * restarts. On a tap it attacks with the bar's current value and then ends; it also ends when the
 * character dies. Each cast requires the current controller to be a RobGoldController.
 */
using UnityEngine;
using DG.Tweening;

public class Spoon : PowerProp
{
    private float value;
    private bool canDrop;
    private Tweener rollTweener;

    private Vector3 downPos;
    private Vector3 upPos;

    public override void OnAdd()
    {
        // dura -1 makes the base loop call Update every frame with no time limit.
        this.dura = -1;

        ViewGame.ShowPowerBar(true);

        rollTweener = DOTween.To(() => value, (v) =>
        {
            value = v;
        }, 1, 1).SetLoops(-1, LoopType.Restart).OnUpdate(delegate
        {
            ViewGame.UpdatePowerBar(this.value);
        });

        canDrop = true;

        RobGoldController cur = (RobGoldController)Game.curController;
        cur.ShowDart(true);
    }

    public override void Update()
    {
        // That loop keeps calling Update after OnEnd, so canDrop stops it from acting.
        if (!this.canDrop) return;

        if (Game.curController.CharacterDie())
        {
            OnEnd();
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            downPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            upPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A tap counts if the press moved less than 10 pixels and was released at least 100
            // pixels inside every screen edge, while hero input is enabled.
            if (Vector3.Distance(downPos, upPos) < 10 &&
                upPos.x > 100 && upPos.x < Screen.width - 100 &&
                upPos.y > 100 && upPos.y < Screen.height - 100 &&
                HeroAgent.curHero.heroController.isInputEnable)
            {
                Hit();
            }
        }

    }

    public void Hit()
    {
        RobGoldController cur = (RobGoldController)Game.curController;
        cur.Attack(value);
        cur.ShowDart(false);

        OnEnd();
    }

    public override void OnEnd()
    {
        canDrop = false;
        ViewGame.ShowPowerBar(false);

        rollTweener.Kill(false);

        RobGoldController cur = (RobGoldController)Game.curController;
        cur.ShowDart(false);

        base.OnEnd();
    }



}
