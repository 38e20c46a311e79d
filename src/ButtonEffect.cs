/*
 * Draws a looping highlight around a UI button. It fetches an effect object, parents it under this
 * transform, and uses DOTween to move it along a rectangle or a hexagon, or to swing it around a
 * circle. Assemble sets up the hierarchy for the current type, and each shape method builds one
 * endless tween, stored in sequence or tweener. TweenKill stops those tweens and hides the effect,
 * and OnDisable also calls it. The Play overload with arguments rewrites the shape fields and
 * rebuilds the hierarchy, while the parameterless Play reuses whatever Assemble last built.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonEffect : MonoBehaviour
{
    public enum EffectType
    {
        Square = 0,
        Circle,
        Hexagon,
    }

    /// <summary>
    /// Chosen shape. Circle needs rotateCenter, which Assemble creates only when type is Circle at
    /// the time it runs.
    /// </summary>
    public EffectType type;
    /// <summary>
    /// Seconds per hexagon leg and per full circle turn. For Square it is the divisor that turns
    /// each side length into a leg duration.
    /// </summary>
    public float speed = 0.2f;
    public Vector2 size = new Vector2(90f, 100f);
    /// <summary>
    /// Corner where the rectangle path starts. Adding size gives the opposite corner, and the
    /// Circle pivot sits at the centre of that rectangle.
    /// </summary>
    public Vector3 start_pos = new Vector3(30f, -45f, 0f);
    public bool isClockwize;
    public bool isAutoPlay;
    /// <summary>
    /// Arm length for Circle, and the distance of the outer hexagon vertices along X.
    /// </summary>
    public float radious = 50f;

    private Transform effectTrans;
    private Transform rotateCenter;
    private Sequence sequence;
    private Tweener tweener;

    /// <summary>
    /// Builds the hierarchy for the type set at that moment, reusing the effect and rotateCenter
    /// once they exist. Square and Hexagon parent the
    /// effect straight under this transform. Only Circle creates rotateCenter and puts the effect
    /// on an arm under it.
    /// </summary>
    private void Assemble()
    {
        // The effect object is fetched once, and later calls only reparent it.
        if (effectTrans == null)
        {
            effectTrans = Effect.GetEffectObj("UI_ButtonLoop").transform;
        }

        if (type == EffectType.Square)
        {
            effectTrans.SetParent(transform);
            effectTrans.localScale = Vector3.one;
        }
        else if (type == EffectType.Hexagon)
        {
            effectTrans.SetParent(transform);
            effectTrans.localScale = Vector3.one;
        }
        else
        {
            if (rotateCenter == null)
            {
                GameObject rotate_center_obj = new GameObject();
                rotate_center_obj.name = "rotateCenter";
                rotateCenter = rotate_center_obj.transform;
            }
            rotateCenter.SetParent(transform);
            rotateCenter.localScale = Vector3.one;
            // Centre of the rectangle. With the defaults this is 30 + 90/2 = 75 and -45 + 100/2 =
            // 5.
            rotateCenter.localPosition = new Vector3(start_pos.x + size.x / 2f, start_pos.y + size.y / 2f, 0f);

            effectTrans.SetParent(rotateCenter);
            // This offset is the arm, so rotating rotateCenter swings the effect around a circle
            // of this radius.
            effectTrans.localPosition = new Vector3(radious, 0f, 0f);
            effectTrans.localScale = Vector3.one;
        }
    }

    private void OnEnable()
    {
        // Only the first enable builds the hierarchy, using the inspector type; later enables
        // reuse it.
        if (effectTrans == null)
        {
            Assemble();
        }
        // Without auto play, the effect stays as TweenKill left it, which is hidden after any
        // disable.
        if (isAutoPlay)
        {
            effectTrans.gameObject.SetActive(true);
            if (type == EffectType.Square)
            {
                Square();
            }
            if (type == EffectType.Circle)
            {
                Circle();
            }
            if (type == EffectType.Hexagon)
            {
                Hexagon();
            }
        }
    }

    private void OnDisable()
    {
        TweenKill();
    }

    /// <summary>
    /// Relies on effectTrans having been built by OnEnable or the other overload, and does not
    /// rebuild the hierarchy after a type change.
    /// </summary>
    public void Play()
    {
        TweenKill();
        effectTrans.gameObject.SetActive(true);
        if (type == EffectType.Square)
        {
            Square();
        }
        if (type == EffectType.Circle)
        {
            Circle();
        }
        if (type == EffectType.Hexagon)
        {
            Hexagon();
        }
    }

    /// <summary>
    /// Only hides the effect and leaves running tweens going. StopEffect instead kills them through
    /// TweenKill.
    /// </summary>
    public void Stop()
    {
        effectTrans.gameObject.SetActive(false);
    }

    public void Play(EffectType playType, Vector2 playSize, Vector3 playPos, float playSpeed, float radius = 50f)
    {
        type = playType;
        size = playSize;
        start_pos = playPos;
        speed = playSpeed;
        radious = radius;

        // Reparents for the new type. When leaving Circle, an existing rotateCenter stays under
        // this transform.
        Assemble();

        TweenKill();

        effectTrans.gameObject.SetActive(true);
        if (type == EffectType.Square)
        {
            Square();
        }
        if (type == EffectType.Circle)
        {
            Circle();
        }
        if (type == EffectType.Hexagon)
        {
            Hexagon();
        }
    }

    /// <summary>
    /// Returns the existing component if there is one, so repeated calls never stack components.
    /// </summary>
    public static ButtonEffect Add(GameObject obj)
    {
        if (obj.GetComponent<ButtonEffect>())
        {
            return obj.GetComponent<ButtonEffect>();
        }
        ButtonEffect effect = obj.AddComponent<ButtonEffect>();
        return effect;
    }

    public static void StopEffect(GameObject obj)
    {
        if (obj.GetComponent<ButtonEffect>())
        {
            ButtonEffect effect = obj.GetComponent<ButtonEffect>();
            effect.TweenKill();
        }
    }

    /// <summary>
    /// Kill(false) stops tweens without completing them, so the effect stays where it was and is
    /// then hidden. The Play methods reactivate it right after.
    /// </summary>
    private void TweenKill()
    {
        if (sequence != null)
        {
            sequence.Kill(false);
        }

        if (tweener != null)
        {
            tweener.Kill(false);
        }
        if (effectTrans != null)
        {
            effectTrans.DOKill(false);
            effectTrans.gameObject.SetActive(false);
        }
    }

    private void Square()
    {
        effectTrans.localPosition = start_pos;

        // These are leg durations, not speeds. With the defaults, 90/0.2 = 450 seconds per
        // horizontal leg and 100/0.2 = 500 seconds per vertical leg.
        Vector2 speed_v = size / speed;
        sequence = DOTween.Sequence();
        // This branch moves along X first. The other branch moves along Y first, tracing the same
        // rectangle in the reverse order.
        if (!isClockwize)
        {
            sequence.Append(
                effectTrans.DOLocalMoveX(start_pos.x + size.x, speed_v.x)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveY(start_pos.y + size.y, speed_v.y)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveX(start_pos.x, speed_v.x)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveY(start_pos.y, speed_v.y)
                           .SetEase(Ease.Linear));

            sequence.SetEase(Ease.Linear);
            // -1 loops forever. Each lap ends back at start_pos, so the loop restarts without a
            // jump.
            sequence.SetLoops(-1);
        }
        else
        {
            sequence.Append(
                effectTrans.DOLocalMoveY(start_pos.y + size.y, speed_v.y)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveX(start_pos.x + size.x, speed_v.x)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveY(start_pos.y, speed_v.y)
                           .SetEase(Ease.Linear));

            sequence.Append(
                effectTrans.DOLocalMoveX(start_pos.x, speed_v.x)
                           .SetEase(Ease.Linear));

            sequence.SetEase(Ease.Linear);
            sequence.SetLoops(-1);
        }
    }

    private void Circle()
    {
        effectTrans.localPosition = new Vector3(radious, 0f, 0f);
        // Reset so that each start begins the orbit at angle zero.
        rotateCenter.localRotation = Quaternion.Euler(Vector3.zero);

        if (isClockwize)
        {
            // FastBeyond360 makes the target a full 360-degree turn instead of no change. Each
            // turn takes speed seconds and loops forever.
            tweener = rotateCenter.DOLocalRotate(new Vector3(0f, 0f, 360f), speed, RotateMode.FastBeyond360)
                                  .SetEase(Ease.Linear)
                                  .SetLoops(-1);
        }
        else
        {
            tweener = rotateCenter.DOLocalRotate(new Vector3(0f, 0f, -360f), speed, RotateMode.FastBeyond360)
                                  .SetEase(Ease.Linear)
                                  .SetLoops(-1);
        }
    }

    private void Hexagon()
    {
        // Hexagon kills and reactivates by itself, so it also restarts cleanly when called from
        // OnEnable.
        TweenKill();
        effectTrans.gameObject.SetActive(true);
        // Vertices are centred on this transform, not on start_pos. With radious 50, pos2 is (-25,
        // 36.6).
        Vector3 pos1 = new Vector3(-radious, 0f, 0f);
        Vector3 pos2 = new Vector3(-radious / 2, radious * 0.732f, 0f);
        Vector3 pos3 = new Vector3(radious / 2, radious * 0.732f, 0f);
        Vector3 pos4 = new Vector3(radious, 0f, 0f);
        Vector3 pos5 = new Vector3(radious / 2, -radious * 0.732f, 0f);
        Vector3 pos6 = new Vector3(-radious / 2, -radious * 0.732f, 0f);

        effectTrans.localPosition = pos1;

        sequence = DOTween.Sequence();
        // Each leg takes speed seconds, so a full lap takes 6 × speed.
        if (!isClockwize)
        {
            sequence.Append(effectTrans.DOLocalMove(pos2, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos3, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos4, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos5, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos6, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos1, speed).SetEase(Ease.Linear));

            sequence.SetEase(Ease.Linear);
            sequence.SetLoops(-1);
        }
        else
        {
            sequence.Append(effectTrans.DOLocalMove(pos6, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos5, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos4, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos3, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos2, speed).SetEase(Ease.Linear));
            sequence.Append(effectTrans.DOLocalMove(pos1, speed).SetEase(Ease.Linear));

            sequence.SetEase(Ease.Linear);
            sequence.SetLoops(-1);
        }
    }
}
