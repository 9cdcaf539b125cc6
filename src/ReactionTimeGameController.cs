/*
 * Runs a tap-the-matching-icon reaction game in which a pool of 20 goat or Heidi icons scrolls
 * from beyond the right edge to beyond the left at random gaps. Taps reach this class through the
 * static flags objectTapped and wrongObjectTapped and the static circledIcon and
 * objectTappedIndex. Start builds the pool, sets gaps and the tap goal by level, and starts
 * PlayIntro, which enables play only after the intro and tutorial audio. Update then counts taps,
 * changes scroll speed, spawns icons by distance, and on reaching the goal hands the win to
 * GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ReactionTimeGameController : MonoBehaviour
{
    public Sprite[]         objectSprites;
    
    public int              maxTapsInSequence           = 10;
    public int              levelNumber                 = 1;
    public int              latestIconInCircle          = -1;
    
	public float            scrollY;
	public float            scrollSpeed;
	private float           _initScrollSpeed;

    /// <summary>
    /// -1 means no icon is in the circle; Update and the wrong-tap path both test for it.
    /// </summary>
    public static int       circledIcon                 = -1;
	public static int       objectTappedIndex           = -1;

    private int             nextIndex;
	private System.Random   randomObject;
    private InputController inputController;

    private List<GameObject>    objectsScrolling;
    private Vector3             startPosition;
	private Vector3             endPosition;

	public int                  correctTapCount;
    public static Action<int>   matchingObjectTapped;
    public MainCharacterManager[]   mainObjects;
    public int[]                    iconIndices;
    public bool                     isGoatsGame            = true;
	public int                      toatlNumberOfTaps      = 10;
    public float                    percentageSpeedIncr    = 3f;
    public GameObject               GoatPrefab;
	public GameObject               HeidiPrefab;

	public float                    slotLength;
	private float                   nextGapLength;
	private float                   gapMin;
	private float                   gapMax;
	private float                   distanceTravelled;
    private int                     tappedObjectIndex;
    public Image                    ProgressBar;    

    private AudioController         _AudioController;
    private AudioMixer              audioMixer;
    public int                      winGameMusicIndex      = 28;
    public static bool              Active;
	private int                     wrongTapCount;
	private GameManager             gameManager;

	private bool                    gameOver;
	private int                     countToPlayCongratsFollowup;
	private int                     countToPlayCongrats;
    
    public static bool              objectTapped;
    public static bool              wrongObjectTapped;
    
    private bool                    isWrong;
	private bool                    isCorrect;
    private bool                    isTutorialPlaying;
    public Animator                 circleAnimator;
    public GameObject               WinAnimationGameObject;
    private RTGameTutorial          rtTutScript;
    private bool                    isIconEntering;

	void Start()
	{
		Analytics.CustomEvent("Game started", new Dictionary<string, object> {
			{ "mini_game", Application.loadedLevelName }
		} );
        inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
        _AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
        // The Capacity of 20 sets the pool size: the loop below runs to Capacity, and AddASprite
        // wraps nextIndex at the same value.
        objectsScrolling = new List<GameObject>(20);
        objectsScrolling.Clear();
        _initScrollSpeed = scrollSpeed;
        for(int i = 0; i < objectsScrolling.Capacity; i++) {
            GameObject gObj;
			if(isGoatsGame) {
				gObj = Instantiate(GoatPrefab) as GameObject;
				gObj.name = "Goat_" + i.ToString();
			} else {
				gObj = Instantiate(HeidiPrefab) as GameObject;
				gObj.name = "Heidi_" + i.ToString();
			}
			// Parenting the icons to this object lets the BroadcastMessage calls in Update and
			// StopGame reach them.
			gObj.transform.parent = transform;
            gObj.SetActive(true);
            objectsScrolling.Add(gObj);
        }
        
        // Icons start 4 units right of the playable area and end 4 units left of it, with 2 in the
        // vector and 2 more from Vector3.right, all at z -2.
        startPosition   = new Vector3(inputController.GameRightExtent + 2, scrollY, -2) + Vector3.right * 2;
        endPosition     = new Vector3(inputController.GameLeftExtent - 2, scrollY, -2) + Vector3.right * -2;
		randomObject    = new System.Random((int)Time.time);
		correctTapCount = 0;
        nextIndex       = 0;

		// get level number
		if(GameManager.Instance) {
			levelNumber = GameManager.Instance.currentLevelNumber;
		}
		// Level 1 uses gaps of two to four slots and 16 taps, level 2 the same gaps with 24 taps,
		// and level 3 two to three slots with 36 taps; any other level keeps the inspector goal
		// and leaves both gaps at zero.
		if(levelNumber == 1) {
			gapMin 				= slotLength * 2;
			gapMax 				= slotLength * 4;
			toatlNumberOfTaps 	= 16;
		} else if (levelNumber == 2) {
			gapMin 				= slotLength * 2;
			gapMax 				= slotLength * 4;
			toatlNumberOfTaps 	= 24;
		} else if (levelNumber == 3) {
			gapMin 				= slotLength * 2;
			gapMax 				= slotLength * 3;
			toatlNumberOfTaps 	= 36;
		}

		gameOver = false;
		Active = false;
        isTutorialPlaying = false;
        rtTutScript = gameObject.GetComponent<RTGameTutorial>();

		StartCoroutine(PlayIntro());
		if (GameManager.Instance)
			GameManager.Instance.IsLevel3AlreadyCompleted();
    }

    /// <summary>
    /// Halves the music for the spoken parts and restores it at the end. The intro line and the
    /// tutorial flag apply only to level 1.
    /// </summary>
    IEnumerator PlayIntro() {
        DecreaseMusicVolume();
		
		if(levelNumber == 1) {
			yield return new WaitForSeconds(_AudioController.PlayIntro());
		}

        audioMixer.PlayMusic(0);
        yield return new WaitForSeconds(1f);
        
        if(GameManager.Instance) {
			// Re-checks every frame while GameManager reports a pause, so the tutorial audio and
			// Active both wait until the game is unpaused.
			while(GameManager.Instance.GameIsPaused) {
				yield return new WaitForSeconds(0f);
			}
		}
        
		if(levelNumber == 1) {
			isTutorialPlaying = true;
		}
		
		yield return new WaitForSeconds(_AudioController.PlayTutorial());
        // Update does nothing until Active is set here, and Init places the first icon at the same
        // moment.
        Active = true;
        Init();
        
        IncreaseMusicVolume();
    }

	void Init()
	{
		AddASprite();
	}

	void Update()
	{
		// Before PlayIntro finishes, or after the game ends, input is switched off and nothing
		// else runs; the check avoids writing IsInputAllowed every frame.
		if(!Active || gameOver) {
            if (inputController.IsInputAllowed){
                inputController.IsInputAllowed = false;
            }
			return;
        }

        if(!inputController.IsInputAllowed){
            inputController.IsInputAllowed = true;
        }

		// A pause stops taps, speed changes and spawning, but input stays allowed.
		if(GameManager.Instance && GameManager.Instance.GameIsPaused){
			return;
		}

        // During the tutorial the circled character glows with the pointer on it; once the circle
        // empties, the pointer hides and the last circled character's glow is turned off.
        if(isTutorialPlaying) {
            if(circledIcon != -1) {
                // circledIcon holds the circled icon's character number, which is 1-based.
                MainCharacterManager circledCharacter = mainObjects[circledIcon - 1];
                latestIconInCircle = circledIcon;
                circledCharacter.SetGlow(true);
                rtTutScript.ShowTutorialAt(circledCharacter.objectWithRenderer.transform.position);
            } else {
                rtTutScript.HideTutorial();
                
                if(latestIconInCircle != -1) {
                    MainCharacterManager lastCircledCharacter = mainObjects[latestIconInCircle - 1];
                    lastCircledCharacter.SetGlow(false);
                }                
            }
        }

        if(objectTapped) {
            objectTapped = false;
            // Progress uses the count before this tap is added, and values up to 0.1 are shown as
            // 0.12: with a goal of 16, the first tap is 0/16 and shows 0.12, the fourth is 3/16
            // and shows 0.1875.
            float progress = correctTapCount * 1.0f/ toatlNumberOfTaps;
            if(progress <= 0.1f)
                progress = 0.12f;
            ProgressBar.fillAmount = progress;

			// The end check runs before the increment, so with a goal of 16, tap 16 raises the
			// count to 16 and tap 17 ends the game.
			if(correctTapCount == toatlNumberOfTaps) {
				gameOver = true;
				StopGame();
			}
			if(!gameOver)	{
				correctTapCount ++;
				// Every fourth counted tap raises scroll speed by percentageSpeedIncr percent and
				// music pitch by a fifth of that: with 3, speed 2 becomes 2.06 and pitch 1 becomes
				// 1.006. The new speed is sent to every pooled icon.
				if(correctTapCount % 4 == 0) {
					audioMixer.SetMusicPitch(audioMixer.GetMusicPitch() * (1f + percentageSpeedIncr/500f));
					scrollSpeed *= (1f + percentageSpeedIncr/100f);
					for(int i = 0; i < objectsScrolling.Count; i++) {
						objectsScrolling[i].SendMessage("SetSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			// The tapped icon pops, so it cannot be counted twice.
			gameObject.BroadcastMessage("PopGoatIcon", objectTappedIndex, SendMessageOptions.DontRequireReceiver);
            StartCoroutine(Congratulate(gameOver));
		}

		if(wrongObjectTapped) {
            wrongObjectTapped = false;
            wrongTapCount ++;
			// A wrong tap slows the scroll by the same percentage but never below the speed at
			// Start: from 2.06, 3% less is 1.9982, which is clamped back to 2.
			float newSpeed = scrollSpeed * (1 - percentageSpeedIncr/100f);
            scrollSpeed = newSpeed < _initScrollSpeed? _initScrollSpeed : newSpeed;
			foreach(GameObject gObj in objectsScrolling){
				gObj.SendMessage("SetSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
			}

			// Wrong-tap feedback plays only while an icon is in the circle.
			if(circledIcon != -1) {
                StartCoroutine(Encourage(false));
            }
		}

		// Spawning is driven by distance, not time, so spacing stays in slot units at any speed;
		// each spawn resets distanceTravelled and picks a new gap.
		distanceTravelled += scrollSpeed * Time.deltaTime;
		if(distanceTravelled >= nextGapLength) {
			AddASprite();
		}
	}

	void StopGame()
    {
        gameObject.BroadcastMessage("PopIcon", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Halves the music and doubles it back at the end, so overlapping runs stack and then unwind.
    /// The circle glows green if an icon was entering at the tap and yellow otherwise. The first
    /// tap during the tutorial ends it and plays the correct or late-tap line. A winning tap logs
    /// the win, fades the circle, passes the win animation to GameManager, waits for the win audio
    /// and loads HUB_Main. Other taps play congrats on every third tap.
    /// </summary>
    IEnumerator Congratulate(bool gameEnds)
    {
		DecreaseMusicVolume();
        if(isIconEntering) {
            circleAnimator.SetTrigger("GreenGlow");
        } else { 
            circleAnimator.SetTrigger("YellowGlow");
        }
        
        if(isTutorialPlaying) {
            isTutorialPlaying = false;
            rtTutScript.HideTutorial();
            if(latestIconInCircle != -1) {
                MainCharacterManager mainCharManager = mainObjects[latestIconInCircle - 1];
                mainCharManager.SetGlow(false);
            }
            if(!isIconEntering) {
                yield return new WaitForSeconds(rtTutScript.PlayLateTap());
            } else {
                yield return new WaitForSeconds(rtTutScript.PlayTutorialCorrectSfx());
            }            
        } else if(gameEnds) {
			Analytics.CustomEvent("Game Won", new Dictionary<string, object> {
				{ "mini_game", Application.loadedLevelName }
			} );
            if (circleAnimator) {
                circleAnimator.SetTrigger("FadeCircle");
            }

            if(GameManager.Instance) {
                GameManager.Instance.GamePlayOver(WinAnimationGameObject);
            }

            yield return new WaitForSeconds(_AudioController.PlayWin(levelNumber));
            Application.LoadLevel("HUB_Main");
        } else {
			// Taps 3, 6, 9 and 12 play congrats, and tap 12, the fourth congrats, also plays the
			// try line.
			countToPlayCongrats ++;
			if(countToPlayCongrats == 3) {
				countToPlayCongrats = 0;			
				yield return new WaitForSeconds(_AudioController.PlayCongrats());
				
				countToPlayCongratsFollowup ++;
				if(countToPlayCongratsFollowup == 4) {
					countToPlayCongratsFollowup = 0;
					yield return new WaitForSeconds(_AudioController.PlayTry());
				}
			}
        }
        IncreaseMusicVolume();
    }

    /// <summary>
    /// The red glow shows on every wrong tap, but isWrong lets only one wrong clip play at a time;
    /// later calls stop after the glow until the flag clears.
    /// </summary>
    IEnumerator Encourage(bool encourcage)
    {
        circleAnimator.SetTrigger("RedGlow");
        if (isWrong) {
            yield break;
        }
        isWrong = true;
        if(isTutorialPlaying) {
            yield return new WaitForSeconds(rtTutScript.PlayTutorialWrongSfx());
        } else {
            yield return new WaitForSeconds(_AudioController.PlayWrong());
        }
        isWrong = false;        
    }

    /// <summary>
    /// Takes the next pooled icon in round-robin order, so after 20 spawns the oldest is reused.
    /// iconIndices must line up with objectSprites, because one random index picks both the sprite
    /// and the icon number.
    /// </summary>
    void AddASprite() {
		int randomSpriteIndex 			= randomObject.Next(0, objectSprites.Length);

        GameObject gObj 				= objectsScrolling[nextIndex];
        gObj.SetActive(true);
		IconManager gObjManager 		= gObj.GetComponent<IconManager>();
		gObjManager.spriteRenderer.sprite 	= objectSprites[randomSpriteIndex];
		gObjManager.iconIndex 			= iconIndices[randomSpriteIndex];
		gObjManager.dissappear.SetTrigger("Default");
		gObjManager.StartMovingIcon(startPosition, endPosition, scrollSpeed);

		nextIndex++;
		if(nextIndex == objectsScrolling.Capacity) {
			nextIndex = 0;
		}
		// Range with float arguments can return any value from gapMin to gapMax inclusive.
		nextGapLength = UnityEngine.Random.Range(gapMin, gapMax);
		distanceTravelled = 0f;
    }

    /// <summary>
    /// Congratulate reads isIconEntering to choose the glow colour.
    /// </summary>
    void IconMovingOutOfCircle() {
        isIconEntering = false;
    }

    void IconEnteringCircle() {
        isIconEntering = true;
    }

    /// <summary>
    /// Doubling undoes one earlier halving, so calls must pair with DecreaseMusicVolume or the
    /// volume drifts.
    /// </summary>
    void IncreaseMusicVolume() {
        audioMixer.MusicVolume *= 2;
    }

    void DecreaseMusicVolume() {
        audioMixer.MusicVolume /= 2;
    }
}
