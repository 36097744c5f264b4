/*
 * Shows one chapter entry in the chapter list, with its localized name, star tally and locked or
 * playable state, and on click opens the chapter or an unlock popup. SetData fills everything from
 * a MapData, where a null value means the chapter is still locked, and returns the number of stars
 * earned. If GameManager lists this chapter's index as newly unlocked, SetData removes that entry
 * and plays the unlock animation.
 */
using UnityEngine;
using System.Collections;

public class ChapterItem : MonoBehaviour 
{
	public ScreenLevel  screenLevel;
	public MapData 		data;
	public UILabel 		nameText;
    public UILabel starText;
	public GameObject 	lockIcon;

    public UISprite tabSpite;
    public UISprite lockSprite;
    public UISprite playSprite;
    public int index;
    public AudioClip    unlockChapterAudio;
    public ParticleSystem   unlockParticle;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    
    }

	/// <summary>
	/// Earned stars are summed from data.stars, with three possible per entry, so stars 3, 2 and 0
	/// show as 5/9. A locked chapter shows 0 out of three times its stage count, and then that
	/// label is replaced by the stars needed to unlock it.
	/// </summary>
	public int SetData (int index, MapData data)
    {
		this.data = data;
        this.index = index;
		nameText.text = string.Format(Localization.Get("chapter_index"), index + 1);

        lockSprite.alpha = data == null ? 1 : 0;
        playSprite.alpha = data == null ? 0 : 1;

        int star = 0;
        int totalStar = 0;
        if (data != null)
        {
            for (int i = 0; i < data.stars.Count; i++)
            {
                star += data.stars[i];
                totalStar += 3;
            }
		}
		else
		{
            totalStar = GameDataConst.STAGES_COUNT[index] * 3;
		}
		starText.text = star + "/" + totalStar;

        // unlockedChapters holds indexes as strings, so the int is turned into a string before the
        // lookup. Removing the entry keeps the animation from playing again on a later SetData.
        if (GameManager.unlockedChapters.Contains(this.index + string.Empty))
        {
            lockSprite.alpha = 1;
            GameManager.unlockedChapters.Remove(this.index + string.Empty);
            StartCoroutine(PlayAnimUnlock());
        }
        if (data == null)
        {
            starText.text = string.Format(Localization.Get("require_star_unlock"), GameDataConst.STAR_UNLOCK_CHAPTER[index]);
        }
        return star;
    }

    /// <summary>
    /// Waits until the end of the frame before starting the effects. Only the ParticleSystem
    /// component is destroyed after 2 seconds, and the lock fades to 0 over 0.3 s after a 0.3 s
    /// delay.
    /// </summary>
    public IEnumerator PlayAnimUnlock()
    {
        yield return new WaitForEndOfFrame();
        unlockParticle.gameObject.SetActive(true);
        unlockParticle.Play();
        Destroy(unlockParticle, 2);
        NGUITools.PlaySound(unlockChapterAudio);
        lockSprite.transform.GetChild(0).GetComponent<TweenRotation>().enabled = true;
        TweenAlpha tw = TweenAlpha.Begin(lockSprite.gameObject, 0.3f, 0);
        tw.ignoreTimeScale = false;
        tw.delay = 0.3f;
    }

    /// <summary>
    /// A null data marks a locked chapter, so the click opens the unlock popup for this index
    /// instead of selecting the chapter.
    /// </summary>
    public void OnChapterClick()
    {
        if (data != null)
        {
            screenLevel.OnChapterSelect(index);
        } else
        {
            UnlockChapterPopup.Create(index);
        }
    }
}
