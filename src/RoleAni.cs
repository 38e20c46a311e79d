/*
 * Animates a hero model by moving its parent, whose name holds the hero id from its sixth
 * character onward. Each entrance method places the parent and plays an id-prefixed entrance clip.
 * It then slides the parent in with tweens that ignore time scale and restarts PlayPos, which sets
 * the idle parameter and moves on to PalyLoop's repeating perform clips. StopAllCoroutines runs
 * before each new sequence, so only one timeline is active. Calling SetSkipFirst before Start
 * suppresses the automatic entrance once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RoleAni : MonoBehaviour {

	private Animator animator;
    private Transform self;

    private int id;
    private bool skipFirst = false;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        self = transform.parent;
    }

    public void SetSkipFirst()
    {
        skipFirst = true;
    }

	public void Start () {

        // Parses the parent's name from index 5 as the id, so a name like "abcde7" yields 7; any
        // other text there makes int.Parse throw.
        id = int.Parse(self.name.Substring(5));

        if(!skipFirst)
        {
            PlayRunToCenter();
        }
        else
        {
            skipFirst = false;
        }
	}

    public void PlayRunToCenter(bool isFromLeft = true)
    {
        self.rotation = Quaternion.Euler(0, -180, 0);
        self.localPosition = new Vector3(isFromLeft ? 3 : -3, -1.62f, 5);
        animator.Play(id +"_entrance_"+ (isFromLeft ? "L" : "R"));
        self.DOLocalMoveX(0.1f, 0.3f).SetUpdate(true);
        StopAllCoroutines();
        StartCoroutine(PlayPos());
    }

    public void PlayRunToClassicTop()
    {
        self.localScale *= 1.4f;
        self.rotation = Quaternion.Euler(0, -180, 0);
        self.localPosition = new Vector3(-1004.92f, 3.01f, 2f);
        animator.Play(id + "_idle");
        animator.Play(id + "_entrance_R");
        self.DOLocalMoveX(-1001.48f, 0.3f).SetUpdate(true);
        self.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(PlayPos());
    }

    public void PlayMain()
    {
        StopAllCoroutines();
        animator.Play(id + "_perform1");
    }

    /// <summary>
    /// For most ids the idle parameter is set at 1 second, perform1 plays at 6 and perform2 at 15;
    /// for Consts.HEROID_WANGPAILITTLESHEEP the two performs come at 11 and 25.
    /// </summary>
    private IEnumerator PlayPos(int delay = 1)
    {
        yield return new WaitForSeconds(delay);
        animator.SetInteger("idle", id);
        yield return new WaitForSeconds(5f);
        if (id == Consts.HEROID_WANGPAILITTLESHEEP)
        {
            yield return new WaitForSeconds(5f);
        }
        animator.Play(id + "_perform1");
        if (id == Consts.HEROID_WANGPAILITTLESHEEP)
        {
            yield return new WaitForSeconds(5f);
        }
        yield return new WaitForSeconds(9f);
        animator.Play(id + "_perform2");
        StartCoroutine(PalyLoop());
    }

    private IEnumerator PalyLoop()
    {
        yield return new WaitForSeconds(13f);
        // Random.Range's integer upper bound is exclusive, so every 13 seconds perform1 or
        // perform2 plays.
        animator.Play(id + "_perform" + Random.Range(1, 3));
        StartCoroutine(PalyLoop());
    }

    /// <summary>
    /// Slides out to the opposite side over 0.25 seconds, then deactivates the parent.
    /// </summary>
    public void Stop(bool isFromLeft = true)
    {
        StopAllCoroutines();
        self.DOLocalMoveX(isFromLeft ? -3 : 3, 0.25f).SetUpdate(true).OnComplete(Hide);
    }

    private void Hide()
    {
        self.gameObject.SetActive(false);
    }

    public void Clear()
    {
        StopAllCoroutines();
    }
}
