/*
 * One stage button on the level screen. It shows the stage number, stars and lock state, and it
 * plays the animations for a newly opened stage or newly earned stars. When deltaStar is positive,
 * SetData first draws the old star count and a coroutine raises it one star at a time, sending a
 * particle from each new star to the screen's star counter. Unlocking happens in two steps:
 * SetLockState can leave the lock showing, and PlayAnimOpen then fades the lock out and the open
 * sprite in. Each path clears a GameManager static field.
 */
using UnityEngine;
using System.Collections;

public class LevelItem : MonoBehaviour
{
    public ScreenLevel screenLevel;
    public UILabel levelNameText;
    public StarGroup starGroup;
    public UISprite lockSprite;
    public GameObject openSprite;
    public int stageId;

    public AudioClip    unlockLevelClip;
    public GameObject   particleOpenPref;
    public GameObject particleStarFlyPref;
    public GameObject particleStarImpartPref;

    public AudioClip    starClip;
    // Use this for initialization
    void Awake()
    {

    }

    /// <summary>
    /// stageId is zero-based and is shown plus one. With star 3 and deltaStar 2, the group first
    /// shows 1 and the coroutine then raises it to 2 and then 3.
    /// </summary>
    public void SetData(int stageId, int star,int deltaStar)
    {
		this.stageId = stageId;
        levelNameText.text = string.Empty + (stageId + 1);
        starGroup.star = star;

        if (deltaStar > 0)
        {
            starGroup.star = star-deltaStar;
            StartCoroutine(PlayAnimGetStar(starGroup.star,deltaStar));
            GameManager.newestStageAddStar = null;
        }
    }

    /// <summary>
    /// With newestUnlock the locked look is kept (lock visible, open sprite transparent, stars
    /// hidden) so that PlayAnimOpen can animate from it, while the button state still follows
    /// locked. Otherwise any tweens left from an earlier open animation are turned off or removed.
    /// </summary>
    public void SetLockState(bool locked, bool newestUnlock)
    {
        lockSprite.gameObject.SetActive(locked);
        GetComponent<UIButton>().isEnabled = !locked;
        levelNameText.gameObject.SetActive(!locked);
        openSprite.SetActive(!locked);
        starGroup.gameObject.SetActive(!locked);
        if (newestUnlock)
        {
            lockSprite.gameObject.SetActive(true);
            openSprite.GetComponent<UISprite>().alpha = 0;
            lockSprite.gameObject.SetActive(true);
            lockSprite.alpha = 1;
            starGroup.gameObject.SetActive(false);
        } else
        {
            lockSprite.alpha = 1;
            lockSprite.GetComponent<TweenRotation>().enabled = false;
            if (openSprite.GetComponent<TweenAlpha>() != null)
            {
                Destroy(openSprite.GetComponent<TweenAlpha>());
            }
            if (lockSprite.GetComponent<TweenAlpha>() != null)
            {
                Destroy(lockSprite.GetComponent<TweenAlpha>());
            }
        }
    }

    /// <summary>
    /// SetStarVisual is called first with -deltaStar and then, after each star lands, with delta
    /// minus index. For deltaStar 2 the calls are -2, then 1, then 0.
    /// </summary>
    IEnumerator PlayAnimGetStar(int crStar,int deltaStar)
    {
        screenLevel.SetStarVisual(-deltaStar,this);
        yield return new WaitForEndOfFrame();
        for (int i = 1; i <= deltaStar;i++ )
        {
            // The wait grows with i: 0.3 s before the first star, 0.5 s before the second and 0.7
            // s before the third.
            yield return new WaitForSeconds(0.2f * i + 0.1f);
            starGroup.star = crStar + i;
            // The star that has just lit is child crStar + i - 1 of starGroup. The target is child
            // 1 of the parent of the screen's star label.
            CreateStarFlyTo(starGroup.transform.GetChild(crStar + i - 1),screenLevel.starText.transform.parent.GetChild(1),i,deltaStar, OnTweenStar1Finish);
        }
    }
    void CreateStarFlyTo(Transform fromTransform,Transform toTransform,int index,int delta,System.Action<int,int> onFinish)
    {
        GameObject star = Instantiate(particleStarFlyPref);
        star.transform.parent = fromTransform;
        star.transform.localPosition = Vector3.zero;
        star.transform.localScale = Vector3.one;

        // The target's world position is converted into the space of the flying star's parent,
        // because TweenPosition moves in local coordinates.
        Vector3 worldPos = toTransform.TransformPoint(Vector3.zero);
        Vector3 localPos = star.transform.parent.InverseTransformPoint(worldPos);
        TweenPosition tw = TweenPosition.Begin(star, 0.3f, localPos);
        // When this callback runs, UITweener.current is the tween that has just finished. The
        // impact effect therefore spawns where the flying star stopped, and then the star is
        // destroyed. The impact object is destroyed 2 seconds later.
        tw.SetOnFinished(() =>
        {
            GameObject starImpart = Instantiate(particleStarImpartPref);
            starImpart.transform.parent = UITweener.current.transform.parent;
            starImpart.transform.localPosition = UITweener.current.transform.localPosition;
            starImpart.transform.localScale = Vector3.one;

            Destroy(UITweener.current.gameObject);
            Destroy(starImpart, 2);
            if (onFinish != null)
                onFinish(index,delta);
        });
    }

    void OnTweenStar1Finish(int index,int delta)
    {
        NGUITools.PlaySound(starClip);
        screenLevel.SetStarVisual(delta-index, this);
    }

    /// <summary>
    /// Performs the same impact-and-destroy step as the inline callback in CreateStarFlyTo, in the
    /// form of a parameterless handler.
    /// </summary>
    void OnTweenStar2Finish()
    {
        GameObject starImpart = Instantiate(particleStarImpartPref);
        starImpart.transform.parent = UITweener.current.transform.parent;
        starImpart.transform.localPosition = UITweener.current.transform.localPosition;
        starImpart.transform.localScale = Vector3.one;
        
        Destroy(UITweener.current.gameObject);
        Destroy(starImpart, 2);
    }

    /// <summary>
    /// Clears GameManager.newestStageUnlocked and plays the unlock sound. After the frame ends, the
    /// open sprite fades in and the lock fades out, each over 0.3 s after a 0.3 s delay, while the
    /// lock's rotation tween runs and an open particle plays for 2 seconds.
    /// </summary>
    public IEnumerator PlayAnimOpen()
    {
        GameManager.newestStageUnlocked = null;
        NGUITools.PlaySound(unlockLevelClip);
        yield return new WaitForEndOfFrame();
		TweenAlpha twA = TweenAlpha.Begin(openSprite, 0.3f, 1);
        // ignoreTimeScale is off, so these tweens follow Time.timeScale and stall while it is 0.
        twA.ignoreTimeScale = false;
        twA.delay = 0.3f;
        lockSprite.GetComponent<TweenRotation>().enabled = true;
        twA = TweenAlpha.Begin(lockSprite.gameObject, 0.3f, 0);
        twA.ignoreTimeScale = false;
        twA.delay = 0.3f;

        GameObject openParticle = Instantiate(particleOpenPref);
        openParticle.transform.parent = transform;
        openParticle.transform.localPosition = Vector3.zero;
        openParticle.GetComponent<ParticleSystem>().Play();
        Destroy(openParticle, 2);
        starGroup.gameObject.SetActive(true);
    }

	/// <summary>
	/// Reports the zero-based stageId to the level screen.
	/// </summary>
	public void OnItemClick()
	{
		screenLevel.OnLevelItemClick(stageId);
	}
}
