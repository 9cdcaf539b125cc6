/// <summary>
/// Which icon a listening prompt shows.
/// </summary>
public enum ListenIconType
{
	Heidi,
	Game
}
