/*
 * Runs a maze turn by turn: the player drags one finger across the nav-mesh floor to lay
 * footprints from this object's position toward a bush of one randomly chosen element group. If
 * the last footprint lies close enough to the bush, the character walks the footprints; on arrival
 * the bush is destroyed, a checkpoint marker is left and the next path starts from there. PathRoot
 * holds one footprint container per bush plus one for the gate, indexed by ConnectedPath. After
 * every bush is connected the gate opens, and a path reaching the gate wins and loads the hub
 * scene. The flags Active, Moving, PathStarted, MoveToGate, isAtCheckpoint and donotTakeInput
 * decide which branch Update takes each frame.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MazePath : MonoBehaviour
{

    public GameObject SceneNavMesh;
    public GameObject Character;
    public GameObject chippy;

    public GameObject ChippyRevealFx;

    public GameObject FootPrint;
    public GameObject ResetPathFx;
    public GameObject ValidPathFx;
    public GameObject CheckPointMarker;
    public GameObject StartPointMarker;

    public Animator GateAnimator;

    public Material _LRMaterial;
    public Material _LPCMaterial;
    public Material _LCMaterial;

    /// <summary>
    /// Replaced in Start by freshly created empty containers, so inspector values are not kept.
    /// </summary>
    public Transform[] PathRoot;
    public GameObject[] Elements;


    public float CharacterOffset = 10F;
    public Color DrawColor;
    public Color AtCheckPointColor;
    public Color CharacterTraceColor;
    public string IdleTrigger = "StandIdle";
    public string MoveTrigger = "Walk";
    public string SniffTrigger = string.Empty;

    /// <summary>
    /// Origin of the path being drawn; this object is moved onto it and used as the touch-start
    /// reference.
    /// </summary>
    private Vector3 StartPoint;
    private Vector3 HitPoint;
    private bool PathStarted;
    private float TouchTolerance = 300F;
    /// <summary>
    /// Count of bushes reached so far, and the index of the PathRoot container currently being
    /// drawn or walked.
    /// </summary>
    private int ConnectedPath;
    private bool Moving;
    public string ElementName = "Bush";
    public int ElementCount = 3;
    private int levelNumber = 1;

    public Image ProgressBar;
    private NavMeshAgent _Agent;
    private NavMeshPath CurrentPath;
    private GameObject _InputControlObject;
    private InputController _InputController;
    private Animator _Animator;

    public AudioController _AudioController;
    public AudioMixer audioMixer;

    private float MinDistance = 1F;

    private GameObject HitObject;

    private Vector3 LastPosition = Vector3.zero;
    private bool Active;
    /// <summary>
    /// Path points of the current attempt, always seeded with StartPoint, so CheckPositions and
    /// CheckHitWithObject can read the last entry.
    /// </summary>
    private List<Vector3> Points;
    /// <summary>
    /// Index of the footprint the character is walking toward within the current container.
    /// </summary>
    private int CurrentPoint;

    private AudioSource CharacterAudio;

    private GameManager gameManager;
    private bool gameOver;
    private bool MoveToGate;
    /// <summary>
    /// Alternates on each footprint so every second one is flipped, giving left and right prints.
    /// </summary>
    private bool Mirror;

    private float counterToEncouragementVO;
    private bool startEncouragementCounter;
    public float maxLengthOfCollisionToBush;

    private int congratsFollowupCounter;
    public List<GameObject> BushGroups;

    private void Start()
    {
        Dictionary<string, object> eventParam = new Dictionary<string, object>();
        eventParam.Add("mini_game", Application.loadedLevelName);
        Analytics.CustomEvent("Game started", eventParam);

        PathStarted = false;
        Moving = false;
        // Order matters: PathRoot must exist before ResetPath runs, and ResetPath seeds Points
        // before any drawing in Update.
        _Agent = GetComponent<NavMeshAgent>();
        _InputControlObject = GameObject.FindGameObjectWithTag("InputController");
        _InputController = _InputControlObject.GetComponent<InputController>();

        _Animator = Character.GetComponent<Animator>();

        // Recoloring the shared material changes every renderer that uses it; the next two
        // materials are copies so their colors stay separate.
        _LRMaterial = FootPrint.GetComponent<Renderer>().sharedMaterial;
        _LRMaterial.SetColor("_Color", DrawColor);

        _LPCMaterial = Instantiate(FootPrint.GetComponent<Renderer>().sharedMaterial) as Material;
        _LPCMaterial.SetColor("_Color", AtCheckPointColor);

        _LCMaterial = Instantiate(FootPrint.GetComponent<Renderer>().sharedMaterial) as Material;
        _LCMaterial.SetColor("_Color", CharacterTraceColor);


        StartPoint = transform.position;
        HitPoint = transform.position;
        StartPoint.y = 0F;
        // Puts the character one unit behind this object at its own height, facing the path start.
        Vector3 mv = StartPoint - transform.forward;
        mv.y = Character.transform.position.y;
        Character.transform.position = mv;
        Character.transform.LookAt(transform);

        if(GameManager.Instance) levelNumber = GameManager.Instance.currentLevelNumber;

        System.Random rand = new System.Random();
        int index = rand.Next(0, Elements.Length);
        // Level 1 always uses the first element group; other levels pick one at random.
        if (levelNumber == 1) index = 0;

        for (int i = 0; i < Elements.Length; i++)
        {
            if (i == index)
            {
                Elements[i].SetActive(true);
            }
            else Elements[i].SetActive(false);
        }
        
        ElementCount = Elements[index].transform.childCount;
        // One container per bush plus one more for the final leg to the gate: three bushes give
        // Path_0 to Path_3.
        PathRoot = new Transform[ElementCount+1];
        for (int i = 0; i < PathRoot.Length; i++)
        {
            PathRoot[i] = new GameObject().transform;
            PathRoot[i].name = "Path_" + i.ToString();
        }

        // On the empty first container this only seeds Points with StartPoint and moves this
        // object there.
        ResetPath();
        _Animator.SetTrigger(IdleTrigger);

        _AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();

        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

        Active = false;
        gameOver = false;
        startEncouragementCounter = true;

        Character.transform.eulerAngles = new Vector3(0, Character.transform.eulerAngles.y, 0);

        StartCoroutine(PlayIntro());
        isAtCheckpoint = false;

        if (GameManager.Instance)
        {
            GameManager.Instance.IsLevel3AlreadyCompleted();
        }

        if (isMorningMaze)
        {
            bushDiappearEffect.SetActive(false);
        }
    }

    void SetTouchTolerance()
    {
        // Screen width over ten, rounded up to a whole hundred: 1920 gives 192, then 1.92, ceiling
        // 2, so 200.
        float GWidth = Screen.width;

        float Result = (GWidth / 10);
        Result /= 100;
        Result = Mathf.CeilToInt(Result);
        Result *= 100;

        TouchTolerance = Result;
    }

    void UpdateProgress()
    {
        // Fraction of bushes reached: two of three fills 0.667 of the bar.
        float value = (ConnectedPath * 1.0F) / ElementCount;
        ProgressBar.fillAmount = value;
    }

    IEnumerator PlayIntro()
    {
        // Halved here and doubled at the end, so the pair must stay matched or the music level
        // drifts.
        DecreaseMusicVolume();

        if (levelNumber == 1)
        {
            yield return new WaitForSeconds(_AudioController.PlayIntro());
        }

        audioMixer.PlayMusic(0);
        yield return new WaitForSeconds(1.0f);

        if (GameManager.Instance)
        {
            while (GameManager.Instance.GameIsPaused)
            {
                // A zero wait resumes next frame, so this polls the pause flag once per frame.
                yield return new WaitForSeconds(0f);
            }
        }

        yield return new WaitForSeconds(_AudioController.PlayTutorial());

        if(levelNumber == 1 )
        {
            if( tutManager != null )
            {
                tutManager.ShowTutorial();
            }
        }

        // Update ignores input and blocks the InputController until this is set.
        Active = true;
        IncreaseMusicVolume();
    }

    void ShowChippy()
    {
        chippy.SetActive(true);

        Vector3 cp = HitPoint;
        // Appears at the last touch point at its own height; Update then keeps it 10 units behind
        // the character.
        cp.y = chippy.transform.position.y;
        chippy.transform.position = cp;

        chippy.GetComponent<Animator>().SetTrigger("HoverChirp");

        if (ChippyRevealFx)
        {
            ChippyRevealFx.transform.parent = chippy.transform.parent;
            ChippyRevealFx.transform.localPosition = new Vector3(chippy.transform.localPosition.x, 15, chippy.transform.localPosition.z);
            ChippyRevealFx.SetActive(true);
        }
    }

    void Update()
    {
        if (!Active || donotTakeInput)
        {
            // Only writes the input flag when it differs from the wanted state.
            if (_InputController.IsInputAllowed) _InputController.IsInputAllowed = false;
            return;
        }
        else
        {
            if (!_InputController.IsInputAllowed) _InputController.IsInputAllowed = true;
        }

        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
        {
            return;
        } 
        if (gameOver)
        {
            return;
        }

        if (startEncouragementCounter)
        {
            // Counts idle time while no path is being walked; every 20 seconds it restarts, and
            // plays a prompt only once the tutorial has been cleared.
            counterToEncouragementVO += Time.deltaTime;

            if (counterToEncouragementVO >= 20)
            {
                counterToEncouragementVO = 0;
                if (tutManager == null)
                {
                    _AudioController.PlayWrong();
                }
            }
        }

        if (ConnectedPath >= ElementCount && !Moving && !MoveToGate)
        {
            // All bushes are connected and the character is standing, so from now on only the gate
            // can end a path.
            MoveToGate = true;
        }

        if (chippy != null && chippy.activeSelf)
        {
            Vector3 chippyPos = Character.transform.position - Character.transform.forward * 10F;
            chippyPos.y = chippy.transform.position.y;
            chippy.transform.position = chippyPos;
            chippy.transform.rotation = Character.transform.rotation;
        }

        if (Moving)
        {
            //GoingTowardCheckPointPoint
            if (CurrentPoint < PathRoot[ConnectedPath].childCount - 1)
            {
                Vector3 pos = PathRoot[ConnectedPath].GetChild(CurrentPoint).position;
                LastPosition = pos;
                pos.y = Character.transform.position.y;

                float distance = Vector3.Distance(Character.transform.position, pos);
                float speed = 30;

                Character.transform.position = Vector3.MoveTowards(Character.transform.position, pos, speed * Time.deltaTime);
                Quaternion toRotation = Quaternion.LookRotation(pos - Character.transform.position);
                // Turns smoothly toward the next print, then zeroes pitch and roll so the
                // character stays upright.
                Character.transform.rotation = Quaternion.Slerp(Character.transform.rotation, toRotation, Time.deltaTime * 10.0f);
                Character.transform.eulerAngles = new Vector3(0, Character.transform.eulerAngles.y, 0);

                PathRoot[ConnectedPath].GetChild(CurrentPoint).GetComponent<Renderer>().material = _LCMaterial;
                // Within 2 units counts as reaching a print, as the 30 units per second step may
                // not land exactly on it.
                if (distance <= 2)
                {
                    CurrentPoint++;
                }
            } //Going Toward CheckPoint

            //Reach At Check Point
            if (CurrentPoint >= PathRoot[ConnectedPath].childCount - 1 && PathStarted)
            {
                PathStarted = false;
                Moving = false;
                if (tutManager)
                {
                    tutManager.PlayNowLetsStart();
                    // Clearing the tutorial here switches later turns to normal congratulations
                    // and enables idle prompts.
                    tutManager = null;
                }
                if (!MoveToGate)
                {
                    //only if checkpoint is hit
                    StartCoroutine(FinishPath());
                }
                else
                {
                    //Move To Gate
                    _Animator.SetTrigger(IdleTrigger);

                    gameOver = true;

                    if (GameManager.Instance)
                    {
                        GameManager.Instance.GamePlayOver(WinAnimationGameObject);
                    }
                    StartCoroutine(PlayWin());
                    Moving = false;
                }
            }
        }
        else
        {
            bool HasInput = false;

            // Drawing only happens while exactly one touch is down.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began ||
                        Input.GetTouch(0).phase == TouchPhase.Moved ||
                        Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                    HasInput = true;
                }
            }

            //Drawing Path
            if (HasInput && !Moving && !isAtCheckpoint)
            {
                Vector3 v = Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    v = Camera.main.ScreenToWorldPoint(v);

                    if (hit.collider.gameObject == SceneNavMesh && !Moving)
                    {
                        Vector2 SP = new Vector2(StartPoint.x, StartPoint.z);
                        Vector2 HP = new Vector2(hit.point.x, hit.point.z);
                        // Distance in the XZ plane to the previous start, measured before
                        // StartPoint is reset to this object's position.
                        float Distance = Vector2.Distance(SP, HP);

                        StartPoint = transform.position;
                        HitPoint = hit.point;
                        // A path begins when the touch lands within TouchTolerance of the start,
                        // or when the hit object carries the Players tag.
                        if (Distance <= TouchTolerance && !PathStarted || hit.collider.gameObject.tag == "Players" && !PathStarted)
                        {
                            PathStarted = true;
                        }

                        if (PathStarted)
                        {
                            if (hit.collider.gameObject.tag == "Players")
                            {
                                HitPoint.y = 0;
                            }

                            // Rejected points are dropped silently; the path continues from the
                            // last accepted footprint.
                            if (CheckPositions(HitPoint))
                            {
                                DrawLinePath(HitPoint);
                            }
                        }
                    }

                    // Once every bush is connected, only the gate ends a path. A bush or the gate
                    // ends one only while a path is started.
                    if ((hit.collider.gameObject.name.Contains(ElementName) && PathStarted) ||
                        (MoveToGate && hit.collider.gameObject == GateAnimator.gameObject && PathStarted))
                    {
                        startEncouragementCounter = false;
                        // Snaps the end point to the centre of the bush or gate rather than the
                        // touch position.
                        HitPoint = hit.collider.transform.position;
                        HitObject = hit.collider.gameObject;

                        if (CheckHitWithObject(HitPoint))
                        {
                            Moving = true;

                            if (tutManager)
                            {
                                tutManager.StopTutorial();
                                StartCoroutine(PlayTutorialCongrats());
                            }
                            else
                            {
                                StartCoroutine(PlayCongrats());
                            }

                            _Animator.SetTrigger(MoveTrigger);
                            // Adds the final print at the bush centre, which ProcessPath then
                            // hides.
                            DrawLinePath(HitPoint);
                            CurrentPoint = 0;

                            // Marks the finished path; each print is recolored again with the
                            // trace material as the character walks over it.
                            ChangePathColor(_LPCMaterial);
                            if (ValidPathFx)
                            {
                                GameObject fr = Instantiate(ValidPathFx, new Vector3(HitPoint.x, 10, HitPoint.z), Quaternion.identity) as GameObject;
                                fr.transform.localScale *= 20;
                                fr.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
                                fr.SetActive(true);
                            }
                        }
                    } //If Hit Object Is Element
                }
                else
                {
                    // A touch that hits no collider discards the path being drawn.
                    ResetPath();
                    PathStarted = false;
                    Moving = false;
                }
            } //Draw
            else
            {
                Character.transform.eulerAngles = new Vector3(0, Character.transform.eulerAngles.y, 0);
                // Lifting the finger before reaching a bush throws the unfinished path away, so
                // each path must be drawn in one stroke.
                if (PathStarted)
                {
                    ResetPath();
                    PathStarted = false;
                }
            }
        }

    } //Update

    void ChangePathColor(Material CP)
    {
        // Assigning material gives each renderer its own instance; every print in the current
        // container is recolored.
        for (int i = 0; i < PathRoot[ConnectedPath].childCount; i++)
        {
            PathRoot[ConnectedPath].GetChild(i).GetComponent<Renderer>().material = CP;
        }
    }

    IEnumerator FinishPath()
    {
        if (SniffTrigger != string.Empty)
        {
            // Blocks drawing for the two-second pause below.
            isAtCheckpoint = true;
            _Animator.SetTrigger(SniffTrigger);
        }
        else
        {
            isAtCheckpoint = true;
            _Animator.SetTrigger(IdleTrigger);
        }

        if (audioMixer)
            audioMixer.PlaySfx(22);

        yield return new WaitForSeconds(2.0f);
        isAtCheckpoint = false;

        if (isMorningMaze)
        {
            // Effect is placed where the bush stood and uses the mixer's sfx level as its volume.
            Vector3 hitPosition = HitObject.transform.position;
            bushDiappearEffect.transform.position = hitPosition;
            bushDiappearEffect.SetActive(true);
            bushDiappearEffect.GetComponentInChildren<AudioSource>().volume = audioMixer.SfxLevel;
        }

        Destroy(HitObject);

        // Checkpoint marker goes on the last print walked to, at the marker's own height.
        StartPoint = new Vector3(LastPosition.x, CheckPointMarker.transform.position.y, LastPosition.z);
        Instantiate(CheckPointMarker, StartPoint, CheckPointMarker.transform.rotation);

        StartPoint = Character.transform.position;
        StartPoint.y = CheckPointMarker.transform.position.y;
        // Reseed before advancing: the next path starts where the character stands, while the
        // walked container keeps its prints as a trail.
        NewPath();
        ConnectedPath++;
        UpdateProgress();


        // True only once, right after the last bush; input stays blocked while the reveal clips
        // play and the gate opens.
        if (ConnectedPath == ElementCount)
        {
            donotTakeInput = true;

            if (chippy != null)
            {
                yield return new WaitForSeconds(audioMixer.PlaySfx2(23));
                yield return new WaitForSeconds(audioMixer.PlaySfx2(23));

                ShowChippy();
                yield return new WaitForSeconds(audioMixer.PlaySfx2(24));
            }

            GateAnimator.SetTrigger("OpenDoor");

            if(GateOpeningEffect)
            {
                GateOpeningEffect.SetActive(true);
            }

            donotTakeInput = false;
        }

        // Restarts idle prompts and frees Update to accept a new path.
        startEncouragementCounter = true;
        counterToEncouragementVO = 0;
        Moving = false;
        PathStarted = false;
    }

    void NewPath()
    {
        Points = new List<Vector3>();
        Points.Add(StartPoint);
        transform.position = StartPoint;
    }

    void ResetPath()
    {
        if (audioMixer)
            audioMixer.PlaySfx2(21);

        // Destroy is deferred until after the current frame, so childCount and GetChild stay valid
        // throughout the loop.
        int l = PathRoot[ConnectedPath].childCount;
        for (int i = 0; i < l; i++)
        {
            if (ResetPathFx)
            {
                Vector3 pos = PathRoot[ConnectedPath].GetChild(i).position;
                GameObject fr = Instantiate(ResetPathFx, new Vector3(pos.x, 10, pos.z), Quaternion.identity) as GameObject;
                fr.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
                fr.SetActive(true);
            }
            Destroy(PathRoot[ConnectedPath].GetChild(i).gameObject);
        }
        Points = new List<Vector3>();
        Points.Add(StartPoint);
        transform.position = StartPoint;
    }

    /// <summary>
    /// Fais apparaitre les empreintes et définie l'inscline de s'orienter l'une sur l'autre
    /// L'angle du contenu correspond à l'angle du parent
    /// </summary>
    /// <param name="ThisPoint">This point.</param>
    void DrawLinePath(Vector3 ThisPoint)
    {
        // Stores the raw point but spawns the print at the prefab's height.
        Points.Add(ThisPoint);
        ThisPoint.y = FootPrint.transform.position.y;
        GameObject L = Instantiate(FootPrint, ThisPoint, Quaternion.identity) as GameObject;

        if (audioMixer)
        audioMixer.PlaySfx2(35);

        if (Mirror)
        {
            Mirror = false;
            L.transform.localScale = new Vector3(-L.transform.localScale.x, L.transform.localScale.y, L.transform.localScale.z);
        }
        else
        {
            Mirror = true;
        }

        // Parenting to the current container lets ResetPath, ChangePathColor and the walk find
        // prints by child index.
        L.transform.parent = PathRoot[ConnectedPath];

        ProcessPath();
    }

    void ProcessPath()
    {
        // Each print is aimed at the next and then laid flat with X at 90 degrees; with three
        // prints, 0 faces 1, 1 faces 2, and 2 is hidden until another print follows.
        int l = PathRoot[ConnectedPath].childCount;
        for (int i = 0; i < l; i++)
        {
            if (i > 0)
            {
                Transform A = PathRoot[ConnectedPath].GetChild(i - 1);
                Transform B = PathRoot[ConnectedPath].GetChild(i);

                A.GetComponent<Renderer>().enabled = true;

                A.LookAt(B);
                A.eulerAngles = new Vector3(90, A.eulerAngles.y, A.eulerAngles.z);
            }
            else
            {
                Transform A = PathRoot[ConnectedPath].GetChild(i);
                A.eulerAngles = new Vector3(90, A.eulerAngles.y, A.eulerAngles.z);
            }
        }

        if (l > 0)
        {
            PathRoot[ConnectedPath].GetChild(l - 1).GetComponent<Renderer>().enabled = false;
        }
    }

    IEnumerator PlayCongrats()
    {
        yield return new WaitForSeconds(audioMixer.PlaySfx2(20));
        
        UpdateProgress();

        yield return new WaitForSeconds(_AudioController.PlayCongrats());

        // Every third congratulation is followed by the try clip, and the count restarts.
        congratsFollowupCounter++;
        if(congratsFollowupCounter == 3)
        {
            congratsFollowupCounter = 0;
            _AudioController.PlayTry();
        }
    }

    IEnumerator PlayTutorialCongrats()
    {
        // Arrival can clear tutManager while the first clip plays, so the tutorial is kept here.
        TutorialManager tutorial = tutManager;
        yield return new WaitForSeconds(audioMixer.PlaySfx2(20));
        
        UpdateProgress();

        yield return new WaitForSeconds(tutorial.PlayTutorialCorrectSfx(false));
    }

    IEnumerator PlayWin()
    {
        Dictionary<string, object> eventParam = new Dictionary<string, object>();
        eventParam.Add("mini_game", Application.loadedLevelName);
        Analytics.CustomEvent("Game Won", eventParam);

        DecreaseMusicVolume();

        // Application.LoadLevel replaces the scene; the doubling after it restores the volume
        // halved above.
        yield return new WaitForSeconds(0.25F);
        yield return new WaitForSeconds(_AudioController.PlayWin(levelNumber));
        Application.LoadLevel("HUB_Main");
        IncreaseMusicVolume();
    }

    bool CheckPositions(Vector3 TP)
    {
        Vector2 MP = new Vector2(TP.x, TP.z);
        Vector2 LP = new Vector2(Points[Points.Count - 1].x, Points[Points.Count - 1].z);
        float Distance = Vector2.Distance(LP, MP);
        Vector3 newPos = Vector3.zero;
        // A new print must be more than 6 and less than 15 units in XZ from the last one: from
        // (0,0), a touch at (10,0) passes, (4,0) or (20,0) fail.
        if (Distance <= 6 || Distance >= 15)
        {
            if (Time.time - LastInformTime > 2f)
            {
                LastInformTime = Time.time;
            }
            return false;
        }

        // Rejects points within 6 units of any earlier print, so the path cannot loop back over
        // itself.
        for (int i = 0; i < Points.Count; i++)
        {
            Vector2 OP = new Vector2(Points[i].x, Points[i].z);
            Distance = Vector2.Distance(OP, MP);
            if (Distance <= 6)
            {
                return false;
            }
        }

        LastInformTime = Time.time;
        return true;
    }

    float LastInformTime;

    bool CheckHitWithObject(Vector3 TP)
    {
        Vector2 MP = new Vector2(TP.x, TP.z);
        Vector2 LP = new Vector2(Points[Points.Count - 1].x, Points[Points.Count - 1].z);
        float Distance = Vector2.Distance(MP, LP);
        Vector3 newPos = Vector3.zero;

        // The bush counts as reached when its centre lies within maxLengthOfCollisionToBush of the
        // last print.
        if (Distance <= maxLengthOfCollisionToBush)
        {
            return true;
        }

        return false;
    }

    float MaterialLength()
    {
        int l = CurrentPath.corners.Length;
        float result = 0;
        Vector3 CP = StartPoint;
        Vector2 TC = new Vector2(CP.x, CP.z);
        int r = 0;
        // Sums distances from the fixed start to each corner, not corner to corner: corners (3,4)
        // and (6,8) from (0,0) give 5 + 10 = 15.
        for (int i = 0; i < l; i++)
        {
            Vector2 CA = new Vector2(CurrentPath.corners[i].x, CurrentPath.corners[i].z);
            float dist = Vector2.Distance(TC, CA);
            result += dist;
        }
        return result;
    }

    public bool isMorningMaze = false;
    /// <summary>
    /// Non-null means tutorial mode; cleared on the first arrival at a checkpoint.
    /// </summary>
    public TutorialManager tutManager;
    bool isAtCheckpoint;

    public GameObject bushDiappearEffect;
    public GameObject GateOpeningEffect;
    public GameObject WinAnimationGameObject;
    /// <summary>
    /// Set by FinishPath during the final reveal so Update ignores input and blocks the
    /// InputController.
    /// </summary>
    bool donotTakeInput;

    private void DecreaseMusicVolume()
    {
        // 0.8 becomes 0.4 and IncreaseMusicVolume brings it back to 0.8.
        audioMixer.MusicVolume /= 2;
    }

    private void IncreaseMusicVolume()
    {
        audioMixer.MusicVolume *= 2;
    }
}
