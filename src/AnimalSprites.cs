/*
 * Serializable name with three step sprites; CurrentPosition is static, shared by all instances.
 */
using UnityEngine;

[System.Serializable]
public struct AnimalSprites
{
	public string Name;
	public static int CurrentPosition;
	public Sprite SpriteStep_1;
	public Sprite SpriteStep_2;
	public Sprite SpriteStep_3;
}
