/// <summary>
/// Two voice clip identifiers; Play_CorrectSFX is the default value zero.
/// </summary>
public enum VoiceClips { Play_CorrectSFX, Play_BleatSFX}
