/*
 * Shows a lock or question-mark image on a character button and reacts to clicks. A lock opens the
 * buy popup the first time and the buy screen after that, while a question mark plays the
 * LockedChar animation. Clicks are ignored during the intro or while input is not allowed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays a question mark on the unlock characters
/// plays an animation when clicked
/// </summary>
public class LockOutlineController : MonoBehaviour
{

    public Sprite LockSprite;
    public Sprite QuestionmarkSprite;
    public bool IsGoat;
    public bool IsLamp;
    public BuyInfoPopup BuyPopup;
    private bool _isFreemium;
    private Image _lockImage;
    private Animator _animator;

    private float _randomShakeCountdown;
    private float _timeStamp;

    private InputController _inputController;

    void Awake()
    {
        // The image is taken from the first child, so the child order in the hierarchy matters.
        _lockImage = transform.GetChild(0).GetComponent<Image>();
        _animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        // With _isFreemium false, both lock branches below are skipped and the question mark
        // sprite is chosen.
        _isFreemium = false;

        bool reLearnKeyPurchased = GameManager.Instance.IsGamePurchased();

        if (_isFreemium && (!IsGoat && !IsLamp))
        {
            _lockImage.sprite = LockSprite;
        }
        else if (_isFreemium && IsLamp && !reLearnKeyPurchased)
        {
            _lockImage.sprite = LockSprite;
        }
        else
        {
            _lockImage.sprite = QuestionmarkSprite;
        }

        // SetNativeSize resizes the image to the sprite's pixel size; the scale is reset to one so
        // it shows at that size.
        _lockImage.SetNativeSize();
		_lockImage.GetComponent<RectTransform>().localScale = Vector3.one;

        _randomShakeCountdown = Random.Range(5f, 20f);

        _inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void RandomClickMeAnimation()
    {
        // Adds frame time and replays the shake once the random 5 to 20 second countdown is
        // reached, then draws a new countdown and restarts the count.
        _timeStamp += Time.deltaTime;

        if (_timeStamp >= _randomShakeCountdown)
        {
            _animator.Play("LockedChar");
            _randomShakeCountdown = Random.Range(5f, 20f);
            _timeStamp = 0f;
        }
    }

    public void LockedClicked()
    {
		if (GameManager.Instance.IntroPlaying || !_inputController.IsInputAllowed)
			return;
        if (_lockImage.sprite == LockSprite)
        {
            if (!BuyPopup.HasBeenShown)
                BuyPopup.Open();
            else
                BuyPopup.GoToBuyScreen();
        }
        else
            _animator.Play("LockedChar");
    }
}
