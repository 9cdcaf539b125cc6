using UnityEngine;
using UnityEngine.UI;

public enum ListenIconType
{
    Heidi,
    Menu,
    Game,
    ActionIcon,
    DefaultIcon
}

/// <summary>
/// Manages the listen icon functions 
/// Switches the icon sprite according to the
/// listen icon type.
/// </summary>
public class ListenIcon : MonoBehaviour
{
    public Sprite ListenToHeidi;
    public Sprite ListenToGame;

    public ListenIconType IconType;
    [SerializeField]
    private Image _iconImage;

    void Awake()
    {
    }

    public void SetToAllowed()
    {

    }

    public void SetListenIconToType(ListenIconType iconType)
    {
        IconType = iconType;

        // Every type other than Heidi, Menu included, uses the game sprite.
        _iconImage.sprite = (iconType == ListenIconType.Heidi) ? ListenToHeidi : ListenToGame;
    }

    public void AnimationFinished()
    {
        // Runs when the animation finishes: it hides the icon and resets it to the Heidi sprite
        // for the next time it is shown.
        this.gameObject.SetActive(false);
        SetListenIconToType(ListenIconType.Heidi);
    }
}
