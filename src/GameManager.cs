/*
 * Runs one level of an erase-to-clear game. Start reads the chapter and level from the scene name,
 * places the character and starts a countdown. Update then turns each finger's movement between
 * frames into a short circle cast that erases any enabled ErasableObject it crosses. Static fields
 * (instance, chapter, level, started, the unlock markers and the sprite cache) outlive the scene
 * and are read by other scripts, so they hold valid values only after Start has run.
 * ShowResultBoard acts once per level: it saves an improved star count, marks unlocks and shows a
 * result board half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System;

public class GameManager : MonoBehaviour
{
    public const string LEVEL = "LEVEL";
    public const int LEVEL_COUNT = 11;
    public const float BOTTOM_SIZE = 40f;

    public Sprite bottomSprite;

    /// <summary>
    /// Six-digit hex RGB strings without a leading '#'.
    /// </summary>
    public static string[] BG_COLORS = new string[]{
        "0095FF",
        "FFA449",
        "60AE44",
        "9963AD",
        "F6DB9B",
        "A91232",
    };

    public static GameManager instance;

    public GameObject starExplodePref;
    public GameObject eraserEffect;
    public Transform eraserEffectContainer;
    public Transform bgTilesContainer;

    /// <summary>
    /// Zero-based; Start sets it to the second number in the scene name minus one.
    /// </summary>
    public static int level; // tu 0
    /// <summary>
    /// Zero-based; Start sets it to the first number in the scene name minus one.
    /// </summary>
    public static int chapter; // tu 0

    public Transform finishPosition;
    public Transform startPosition;

    public Character character;

    public List<GameObject> levelObjects = new List<GameObject>();

    public GameObject[] bottomFlatforms;

    public UILabel eraseCountText;

    private float lastTimeErase;
    public int minEraserCount;

    /// <summary>
    /// Static, so only the first GameManager reads the alpha texture's pixels and later levels
    /// reuse the array.
    /// </summary>
    public static Color[] textureColors;
    public Material spriteModeMat;

    /// <summary>
    /// Erases by the same finger less than this many seconds after its previous erase are treated
    /// as one stroke and do not raise eraseCount.
    /// </summary>
    private float minDeltaTimeEraseCombo = 0.2f;

    private int _eraseCount;

    public int eraseCount
    {
        get
        {
            return _eraseCount;
        }

        set
        {
            _eraseCount = value;
        }
    }

    public AudioClip pickStar;

    public AudioClip bombExplosion;
    public AudioClip springAudio;
    public AudioClip jumpTriggerSound;

    /// <summary>
    /// Stars collected in this run; SetStar also writes the count into eraseCountText.
    /// </summary>
    public int star = 0;

    public GameObject eraserRendererPref;
    public GameObject eraserPlane;

    public static bool started = false;

    public Vector3 lastEraserPos;

    /// <summary>
    /// Start sets 10 only to keep it positive until StartCountDown replaces it with 3 at the end of
    /// the first frame; UpdateStartTime ignores it before then.
    /// </summary>
    private float startTime = 1f;
    public bool finished;

    public UILabel startTimeText;
    public UILabel levelText;

    public GameObject tutSprite;

    public ScreenResult resultLoseBoard;
    public ScreenResult resultWinBoard;
    public IngameMenu ingameMenu;

    public AudioClip[] earseClip;

    /// <summary>
    /// Map-screen markers in "chapter-level" form with zero-based numbers, set by ShowResultBoard
    /// and cleared in Start.
    /// </summary>
    public static string newestStageUnlocked = null;
    public static string newChapterUnlock = null;
    public static string newestStageAddStar = null;
    public static int deltaStarAdded = 0;

    public SpriteRenderer spriteRen;
    public Texture2D blockMaskAtlas;

    public Transform envVisualGroup;

    /// <summary>
    /// Screen position of each finger on the previous frame, so every stroke runs from there to the
    /// current position.
    /// </summary>
    private Dictionary<int, Vector3> lastTouchPositions = new Dictionary<int, Vector3>();


    /// <summary>
    /// Time of each finger's last erase, in realtimeSinceStartup seconds.
    /// </summary>
    private Dictionary<int, float> lastTimeErases = new Dictionary<int, float>();

    public static List<string> unlockedChapters = new List<string>();
    public static bool passLastLevel = false;
    /// <summary>
    /// Consecutive loads of the same level: loading 2-5 three times in a row gives 0, 1, 2.
    /// </summary>
    public static int replayTimes = 0;

    void Awake()
    {
        if (textureColors == null)
        {
            blockMaskAtlas = spriteRen.material.GetTexture("_AlphaTex") as Texture2D;
            textureColors = blockMaskAtlas.GetPixels();
        }
    }

    void Start()
    {
        // Used by GetNGUIPosFromWorldPos to map positions onto the UI.
        uiCamera = transform.FindChild("UI Root").GetComponentInChildren<Camera>();

        LoadBlockSprites();

        Time.timeScale = 1;
        started = false;
        instance = this;

        eraserPlane.SetActive(false);

        resultLoseBoard.gameObject.SetActive(false);
        resultWinBoard.gameObject.SetActive(false);

        // The scene must contain objects named StartPosition and FinishPosition, or reading
        // .transform throws.
        startPosition = GameObject.Find("StartPosition").transform;
        finishPosition = GameObject.Find("FinishPosition").transform;


        // Without a LevelStarConfig object, minEraserCount keeps the value set in the inspector.
        GameObject obj = GameObject.Find("LevelStarConfig");
        if (obj != null)
        {
            minEraserCount = obj.GetComponent<LevelStarConfig>().MinEraseCount;
        }

        startPosition.gameObject.SetActive(false);

        finishPosition.GetComponentInChildren<SpriteRenderer>().sprite = GameObjectBase.LoadSprite("co_vedich");
        finishPosition.transform.position += Vector3.up * 1f;

        BoxCollider2D collider = finishPosition.GetComponent<BoxCollider2D>();
        collider.size = new Vector2(1, 3);
        collider.offset = new Vector2(0.15f, 0);


        // Example: "Level_2-5" becomes "2-5", giving chapter 1 and level 4. A name without '-' or
        // with non-numeric parts makes the parse below throw.
        string name = SceneManager.GetActiveScene().name;
        name = name.ToLower().Replace("level_", string.Empty);

        string[] names = name.Split('-');

        int previousChapter = GameManager.chapter;
        int previousLevel = GameManager.level;

        GameManager.chapter = int.Parse(names[0]) - 1;
        GameManager.level = int.Parse(names[1]) - 1;

        // Compares with the statics left by the previous scene to detect a replay.
        if (GameManager.chapter == previousChapter && GameManager.level == previousLevel)
        {
            replayTimes += 1;
        }
        else
        {
            replayTimes = 0;
        }

        if (Social.localUser.authenticated)
        {
            // Progress is a percentage: with a replay target of 10, three replays report 30.
            Social.ReportProgress(GPGSIDs.achievement_never_give_up, replayTimes * 100f / GameDataConst.ACHIEVEMENT_NEVER_GIVE_UP_REPLAY_COUNT, success => { });
        }

        levelText.text = name;

        // Puts the character 0.3 units below the start marker.
        character.transform.position = startPosition.position + Vector3.up * -0.3f;


        eraseCount = 0;

        SetStar(0);

        startTime = 10f;

        newestStageUnlocked = null;
        newChapterUnlock = null;
        newestStageUnlocked = null;

        if (GameData.instance != null)
        {
            GameData.instance.playingChapter = chapter;
            GameData.Save();
        }

        if (BgMusicManager.instance != null)
        {
            BgMusicManager.instance.UpdateMusic();
        }

        CreateVisualBanhRang();

        UpdateParticle();
        StartCoroutine(StartCountDown());

        if (LoadingBoard.instance != null)
            LoadingBoard.instance.Hide();

		GoogleMobileAdsDemoScript.instance.HideBanner ();
	}

	/// <summary>
	/// Waits for the first frame to finish before the countdown may show, then restarts it at 3
	/// seconds.
	/// </summary>
	IEnumerator StartCountDown()
	{
		yield return new WaitForEndOfFrame ();
		inited = true;

		startTime = 3f;
		UpdateStartTime();
	}

	/// <summary>
	/// Moves particle systems whose names contain "Env" under envVisualGroup, so destroying that
	/// group when particles are disabled also removes them and the decorations made by
	/// CreateVisualBanhRang.
	/// </summary>
	public void UpdateParticle()
	{
		ParticleSystem[] particles = ParticleSystem.FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
		foreach (ParticleSystem p in particles)
		{
			if (p.name.Contains("Env"))
			{
                p.transform.parent = envVisualGroup;
            }
		}

        if (GameData.instance != null && GameData.instance.disabledParticles)
        {
            Destroy(envVisualGroup.gameObject);
        }
    }

	/// <summary>
	/// Creates an empty parent at the start marker's x and one empty child per world unit up to the
	/// finish; a span of 20.3 gives 21 children.
	/// </summary>
	private void GenerateBottom()
	{
		GameObject bottomParent = new GameObject();
		bottomParent.transform.parent = transform;

		bottomParent.transform.position = new Vector3(startPosition.position.x, 0, 0);

		int count = Mathf.CeilToInt(finishPosition.position.x - startPosition.position.x);

		for(int i = 0 ; i < count; i ++)
		{
			GameObject temp = new GameObject();
			temp.transform.parent = bottomParent.transform;
			temp.transform.localPosition = new Vector3(i, 0, 0);
        }
	}

	private void SetStar(int star)
	{
		this.star = star;
		eraseCountText.text = (string.Empty + star);
	}

	/// <summary>
	/// The collider is removed at once so the same star can't be counted again while it rises 2
	/// units over one second. Destroy is deferred until the end of the frame, so the star's
	/// position is still readable when the explosion is placed.
	/// </summary>
	public void OnCharacterPickStar(GameObject obj)
	{
		SetStar(star + 1);

		NGUITools.PlaySound(pickStar);
		Destroy(obj.GetComponent<Collider2D>());

		TweenPosition tween = TweenPosition.Begin(obj, 1, obj.transform.localPosition + Vector3.up * 2);
		tween.SetOnFinished(() =>
			{
				Destroy(obj);

				GameObject explode = Instantiate(starExplodePref);
				explode.transform.position = obj.transform.position;

				Destroy(explode, 2f);
			});

	}

	bool inited;

	/// <summary>
	/// Shows the countdown rounded up, so 2.4 seconds displays "3". At zero or below it shows the
	/// localized start text, fades the label after 0.2 s and sets started, which stops Update from
	/// calling this again.
	/// </summary>
	void UpdateStartTime()
	{
		if (!inited)
		{
			return;
		}

		if (startTime > 0)
		{
			startTimeText.text = (string.Empty + Mathf.CeilToInt(startTime));
		}
		else
		{
            startTimeText.text = Localization.Get("start");

			TweenAlpha tweenAlpha = startTimeText.gameObject.GetComponent<TweenAlpha>();
			tweenAlpha.enabled = true;
			tweenAlpha.delay = 0.2f;

			Time.timeScale = 1;

			started = true;
			character.GetComponentInChildren<Animator>().SetTrigger("start");
		}
	}

	/// <summary>
	/// Draws a short segment along the stroke that fades out over 0.1 s and is then destroyed.
	/// </summary>
	private void CreateEraserRenderer(Vector3 startPos, Vector3 endPos)
	{
		GameObject erRenderer = GameObject.Instantiate(eraserRendererPref);


		LineRenderer liner = erRenderer.GetComponent<LineRenderer>();
		liner.SetPosition(0, startPos);
		liner.SetPosition(1, endPos);
		liner.SetWidth(0.12f, 0.15f);

		TweenAlpha tweenAlpha  = TweenAlpha.Begin(erRenderer, 0.1f, 0);
		tweenAlpha.SetOnFinished( () => {
			Destroy(erRenderer);
		});
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so any index it returns is valid; the
	/// array needs at least one clip.
	/// </summary>
	public void PlayEraseSound()
	{
		eraseSoundTime = Time.time;

		NGUITools.PlaySound(earseClip[UnityEngine.Random.Range(0, earseClip.Length)]);
	}

	float eraseSoundTime = 0;

	/// <summary>
	/// Every erase raises the saved erase total and reports it. Visual effects are then skipped
	/// when particles are disabled or when six or more already exist. The cap is checked once
	/// before the loop, so one object with many sprites can take the count past six. Only active
	/// child sprite renderers that have a sprite get an effect.
	/// </summary>
	private void CreatEraserEffect(ErasableObject ers)
	{
        GameData.instance.eraseTimes ++;
        Debug.Log(GameData.instance.eraseTimes);
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_ERASE_OBJECT_ID", GameData.instance.eraseTimes * 100f / GameDataConst.ACHIEVEMENT_ERASE_TIMES_COUNT, success => { });
        }
            

        if (GameData.instance != null && GameData.instance.disabledParticles)
        {
            return;
        }

        if (eraserEffectContainer.childCount >= 6)
        {
            return;
        }
        SpriteRenderer[] sprs = ers.GetComponentsInChildren<SpriteRenderer>(false);

		foreach (SpriteRenderer spr in sprs)
		{
			if (spr.sprite == null)
			{
				continue;
			}

			GameObject effect = Instantiate(eraserEffect);
			effect.transform.parent = eraserEffectContainer;
			effect.transform.position = spr.transform.position;

			EraserEffect effectScript = effect.GetComponent<EraserEffect>();
			effectScript.spriteRen = spr;
			effectScript.InitParticles();
		}
	}

	void Update()
	{
        // Escape also covers the Android back button and toggles the in-game menu.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnMenuBtnClick();
        }

        // Pausing by timeScale 0 also freezes erasing, but for the tutorial hint's own pause: there
        // the first erase removes the hint and restores timeScale.
        if (Time.timeScale == 0 && (tutSprite == null || !tutSprite.activeSelf || ingameMenu.gameObject.activeSelf))
        {
            return;
        }

        if (finished)
            return;

		// The countdown uses NGUI's RealTime delta rather than Time.deltaTime, so it is not tied
		// to timeScale.
		if (!started)
		{
		    startTime -= RealTime.deltaTime;

		    UpdateStartTime();
			return;
		}

		if (Input.touchCount > 0)
		{
			for(int i = 0 ; i < Input.touchCount ; i++)
			{
				Touch singleTouch = Input.GetTouch(i);

				if (singleTouch.phase == TouchPhase.Began)
				{
				    // Records where the finger went down, so its first Moved frame draws from that
				    // point.
				    if (!lastTouchPositions.ContainsKey(singleTouch.fingerId))
				    {
				        lastTouchPositions.Add(singleTouch.fingerId, singleTouch.position);
				    }
				    else
				    {
				        lastTouchPositions[singleTouch.fingerId] = singleTouch.position;
				    }
				}

				if (singleTouch.phase == TouchPhase.Ended || singleTouch.phase == TouchPhase.Canceled)
				{
					lastTouchPositions.Remove(singleTouch.fingerId);
				}

                // begin erase objects that are intersect with raycast
				if (singleTouch.phase == TouchPhase.Moved || singleTouch.phase == TouchPhase.Stationary)
				{
					// A finger whose Began phase was not seen starts with a zero-length stroke at
					// its current position.
					if (!lastTouchPositions.ContainsKey(singleTouch.fingerId))
					{
						lastTouchPositions[singleTouch.fingerId] = singleTouch.position;
					}


					Vector3 currentPosition = singleTouch.position;
					// Setting z to the camera's distance puts the result on the z = 0 plane: a
					// camera at z = -10 gives z = 10.
					currentPosition.z = -Camera.main.transform.position.z;
					Vector3 currentTouchPositionInScreen = Camera.main.ScreenToWorldPoint(currentPosition);

					Vector3 lastPosition = lastTouchPositions[singleTouch.fingerId];
					lastPosition.z = -Camera.main.transform.position.z;
					Vector3 lastTouchPositionInScreen = Camera.main.ScreenToWorldPoint(lastPosition);


					Vector3 direction = currentTouchPositionInScreen - lastTouchPositionInScreen;

					CreateEraserRenderer(lastTouchPositionInScreen, currentTouchPositionInScreen);

					Vector2 touchDirection = new Vector2(direction.x, direction.y);
					float distance = Vector3.Distance(lastTouchPositionInScreen, currentTouchPositionInScreen);

					// Sweeps a circle of radius 0.05 from the previous point along the stroke; a
					// Stationary touch has zero distance and tests just that point.
					RaycastHit2D[] raycasts = Physics2D.CircleCastAll(lastTouchPositionInScreen, 0.05f, touchDirection, distance);

					foreach (RaycastHit2D raycast in raycasts)
					{
						if (raycast.collider == null)
						{
							continue;
						}

						// GetComponentInParent lets colliders on child objects erase their
						// ErasableObject parent.
						ErasableObject ers = raycast.collider.GetComponentInParent<ErasableObject>();

						if (ers != null && ers.enabled)
						{
							// TryGetValue leaves 0 when this finger has not erased yet, which always
							// counts as a new erase.
						    lastTimeErases.TryGetValue(singleTouch.fingerId, out lastTimeErase);

							CreatEraserEffect(ers);
							PlayEraseSound();
							ers.Erase();

						    // Example: an erase at 5.00 s and the next at 5.15 s give 0.15, which
						    // is not above 0.2, so no new count; a hit at 5.30 s would count. The
						    // timestamp is updated after each hit, so several objects hit in one
						    // cast add at most one.
						    if (Time.realtimeSinceStartup - lastTimeErase > minDeltaTimeEraseCombo)
						    {
						        eraseCount++;
						    }

						    lastTimeErases[singleTouch.fingerId] = Time.realtimeSinceStartup;

                            // The first erase during the tutorial hint removes the hint and
                            // resumes time.
                            if (tutSprite != null && tutSprite.activeSelf)
							{
								Destroy(tutSprite);
								Time.timeScale = 1;
							}
						}
					}

					// Saves the current position as the start of this finger's next stroke.
					lastTouchPositions[singleTouch.fingerId] = singleTouch.position;
				}
			}
		}

		if (character == null)
		{
			return;
		}

		// In the first level of any chapter, the game pauses once the character is between x = -15
		// and -14 and moving right at less than 1 unit per second. The hint shows only while it is
		// inactive, and after it is destroyed tutSprite compares equal to null, so it never shows
		// again.
		if (level == 0)
		{
			if (tutSprite != null)
			{
				if (!tutSprite.activeSelf)
				{
					if (character.transform.position.x >= -15f)
					{
						if (character.transform.position.x <= -14f)
						{
							if (character.rb.velocity.x < 1)
							{
								Time.timeScale = 0;
								ShowTut();
							}
						}
					}
				}
			}
		}
	}

	void ShowTut()
	{
		tutSprite.SetActive(true);
	}

	/// <summary>
	/// The finished flag makes only the first call count. A win with no stars counts as one star.
	/// Progress is saved only when the run beats the stored count: stored 1 and star 3 give
	/// deltaStarAdded 2 and no unlock. Only a level's first completion unlocks the next stage, or
	/// sets passLastLevel on a chapter's last stage. A loss records 0 stars.
	/// </summary>
	public void ShowResultBoard(bool win = false)
	{
		if (finished)
			return;
		finished = true;
		if (win)
		{
		    if (star == 0)
		    {
		        star = 1;
		    }

            if (GameData.instance != null)
			{
				MapData map = GameData.instance.maps[chapter];
				if (map.stars[level] < star)
				{
				    newestStageAddStar = chapter + "-" + level;
				    deltaStarAdded = star - map.stars[level];

					if (map.stars[level] == 0)
					{
                        if (level < GameDataConst.STAGES_COUNT[chapter] - 1)
						{
							newestStageUnlocked = chapter + "-" + (level + 1);
						}
						else
						{
							passLastLevel = true;
						}
					}

					map.stars[level] = star;

					// Starts at index 1, so chapter 0 is never passed to CheckUnlockChapter.
					for(int i = 1 ; i < GameDataConst.STAGES_COUNT.Length; i ++)
					{
						GameData.instance.CheckUnlockChapter(i);
					}

					GameData.Save();

				    int currentStar;
				    int maxStar;

					GameData.instance.GetStar(out currentStar, out maxStar);

                    if (Social.localUser.authenticated)
                    {
                        Social.ReportScore(currentStar, "LEADERBOARD_BEST_SCORE_ID", success => { });
                        Social.ReportProgress("ACHIEVEMENT_STAR_ID", currentStar * 100f / maxStar, success => { });
                    }
				}
			}
		}
		else
		{
			star = 0;
		}

        Analytics.CustomEvent("gameResult", new Dictionary<string, object>
        {
            { "star", star},
        });

		StartCoroutine(ShowResultBoardCorotine(win, star));
	}

    /// <summary>
    /// With minCount 4, 4 erases earn 3 stars, 6 earn 2 and 7 earn 1.
    /// </summary>
    private int GetStarByEraseCount(int minCount)
    {
        if (eraseCount <= minCount)
        {
            return 3;
        }

        if (eraseCount <= minCount + 2)
        {
            return 2;
        }

        return 1;
    }

	/// <summary>
	/// WaitForSeconds runs on scaled time, so if timeScale is 0 the board appears only after time
	/// resumes.
	/// </summary>
	IEnumerator ShowResultBoardCorotine(bool win, int star = 0)
	{
		yield return new WaitForSeconds(0.5f);
		if (win)
		{
			resultWinBoard.Show(level, win, star);
		}
		else
		{
			resultLoseBoard.Show(level, win, star);
		}
	}

	void OnMouseClick()
	{
	}

    /// <summary>
    /// Ignored once the level is finished. If the menu is already open, its own handler decides
    /// what to do; otherwise the menu opens.
    /// </summary>
    public void OnMenuBtnClick()
    {
        if (finished)
            return;
        if (ingameMenu.gameObject.activeSelf)
        {
            ingameMenu.OnMenuBtnClick();
        }
        else
        {
            ingameMenu.Show();
        }
	}


	#region check vailable level

	/// <summary>
	/// Points exactly on the viewport edge (0 or 1) count as on screen; needs a child named "Main
	/// Camera".
	/// </summary>
	public bool CheckInScreen(Vector3 targetPos)
	{
		Camera cam = transform.FindChild("Main Camera").GetComponent<Camera>();

		Vector3 viewPoint = cam.WorldToViewportPoint(targetPos);

		if (viewPoint.x < 0 || viewPoint.x > 1 || viewPoint.y < 0 || viewPoint.y > 1)
		{
			return false;
		}

		return true;
	}

	#endregion

	/// <summary>
	/// Draws prefab names without replacement. x starts at -18 and steps by 10, so at most four of
	/// the six are placed (-18, -8, 2, 12). The value named posY is a random x within 1.5 units of
	/// the step, and the height is random between 1 and 8.
	/// </summary>
	public void CreateVisualBanhRang()
	{
		List<string> banhrangPaths = new List<string>() {
				"BanhRang_1",
				"BanhRang_2",
				"BanhRang_3",
				"BanhRang_4",
				"BanhRang_6",
				"BanhRang_5"
			};

		int random = UnityEngine.Random.Range(0, banhrangPaths.Count);

		float randomDistant = UnityEngine.Random.Range(1f, 8f);
		float randomScale = UnityEngine.Random.Range(0.8f, 1.3f);

		float posX = -18;

		while (posX < 18)
		{
			float posY = UnityEngine.Random.Range(posX, posX + 1.5f);

			string path = banhrangPaths[random];

			GameObject particle = GameObject.Instantiate(Resources.Load(string.Format("{0}/{1}", "Particles_blueprints" , path)) as GameObject);

			particle.transform.position = new Vector3(posY, randomDistant, 0);

			particle.transform.parent = envVisualGroup;
			particle.transform.localScale = new Vector3(randomScale, randomScale, 1);

			posX += 10;
			randomDistant = UnityEngine.Random.Range(1f, 8f);
			randomScale = UnityEngine.Random.Range(0.8f, 1.3f);


			banhrangPaths.RemoveAt(random);

			if (banhrangPaths.Count <= 0)
			{
				break;
			}

			random = UnityEngine.Random.Range(0, banhrangPaths.Count);
		}
	}

	#region prefetch sprite

	public static bool preloadAsset = false;
	public static Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Loads the atlas once per app run; two sprites with the same name would make Add throw.
	/// </summary>
	public static void LoadBlockSprites()
	{
		if (preloadAsset)
		{
			return;
		}

		Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/BlockAtlas");

		foreach (Sprite spr in sprites)
		{
			loadedSprites.Add(spr.name, spr);
		}

		preloadAsset = true;
	}

	/// <summary>
	/// Names not found in the atlas are loaded from "Sprites/" and cached even when Resources.Load
	/// returns null, so a missing name keeps returning null without being loaded again.
	/// </summary>
	public static Sprite GetSprite(string spriteName)
	{
		if (loadedSprites.Count <= 0)
		{
			LoadBlockSprites();
		}


		if (loadedSprites.ContainsKey(spriteName))
		{
			return loadedSprites[spriteName];
		}
		else
		{
			Sprite spr = Resources.Load<Sprite>("Sprites/" + spriteName);

			loadedSprites.Add(spriteName, spr);

            return spr;
		}
	}

	#endregion

	/// <summary>
	/// The 0.5 arithmetic leaves the viewport point unchanged; the main camera's viewport point is
	/// mapped through the UI camera. Needs instance, so call it only after Start.
	/// </summary>
	public static Vector3 GetNGUIPosFromWorldPos(Vector3 worldPos)
	{
		Vector2 mainCamPos = Camera.main.WorldToViewportPoint(worldPos);

		mainCamPos.x = 0.5f + (mainCamPos.x - 0.5f);
		mainCamPos.y = 0.5f + (mainCamPos.y - 0.5f);

		Vector3 myNGUICoords = instance.uiCamera.ViewportToWorldPoint(mainCamPos);

		return myNGUICoords;
	}

	private Camera uiCamera;

    /// <summary>
    /// One-based, matching the scene name: chapter 1 and level 4 give "2-5".
    /// </summary>
    public static string GetCurrentLevel()
	{
		int chapter = GameManager.chapter + 1;
		int level = GameManager.level + 1;

		return chapter + "-" + level;
	}


    /// <summary>
    /// Pausing the app opens the in-game menu unless the level has finished; if the menu is already
    /// open, the call goes to the menu's own handler.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            OnMenuBtnClick();

        }
    }
}
