/// <summary>
/// Internal enum naming three sound clip kinds: animal sound, correct and wrong.
/// </summary>
enum SoundClips
{
	animalSound,
	correctSFX,
	wrongSFX
}
