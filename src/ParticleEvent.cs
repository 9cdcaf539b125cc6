/// <summary>
/// Three particle event kinds, with None as the default value zero.
/// </summary>
public enum ParticleEvent
{
	None,
	Attack,
	UI,
};
