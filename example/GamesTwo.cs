/*
 * Builds four more game scenes on top of Game(), each handing its controller the shared parts and
 * filling it with positions, timings and sound indices. HiddenObjects makes an easy and a hard
 * sprite per object index, both reporting to one HO_Controller. Actions pairs each hidden sprite,
 * by index, with an Action_Controller and its HUD objects. Jigsaw builds five pictures, each with
 * eight draggable pieces, a DragDropController and a RandomMatch, and lists them in JigsawLevels.
 * Birds lays out three flight paths of Start, Target and Away points.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>Hidden objects, hidden objects in order, the jigsaw and the birds.</summary>
	public static partial class Scenes
	{
		/// <summary>Scene 6: five hidden objects, each with an easy and a hard version of the same Index.</summary>
		static void HiddenObjects()
		{
			GameParts parts = Game();
			GameObject gameObject = Make("HOGame", typeof(Animator));
			HO_Controller game = Add<HO_Controller>(gameObject, "HOObjects", "EasyObjects", "HardObjects", "tutorialGO", "FirstHighlightFX", "_puffParticle");
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			game.tutorialGO = parts.Hand;
			game._Animator = gameObject.GetComponent<Animator>();
			game.HOState = "State";
			game.Levels = new[] { new Vector2(2f, 3f), new Vector2(3f, 2f), new Vector2(4f, 1f) };
			game.WaitTimes = new float[11];
			for (int i = 0; i < 11; i++) game.WaitTimes[i] = 0.5f;
			// One effect index per hidden object: object 2 gets -1, and the others take sfx_13 to
			// sfx_16.
			game.actionsSFXIndex = new[] { 13, 14, -1, 15, 16 };
			game.HOObjects = Make("HOObjects").transform;
			game.EasyObjects = Make("EasyObjects").transform;
			game.HardObjects = Make("HardObjects").transform;
			game.HiddenObjects = new GameObject[5];
			game.PromptObjects = new GameObject[5];
			game.ThumbNailObjects = new GameObject[5];
			Transform thumbnails = Make("Thumbnails").transform;
			for (int i = 0; i < 5; i++)
			{
				foreach (string kind in new[] { "Easy", "Hard" })
				{
					// Easy versions form a row at y = -1 and hard ones a row above at y = 1.5,
					// both at x = -5 + 2.5i, under EasyObjects or HardObjects.
					GameObject hidden = Sprite(kind + i, kind == "Easy" ? game.EasyObjects : game.HardObjects, new Vector3(-5f + 2.5f * i, kind == "Easy" ? -1f : 1.5f, 0f));
					HO_Hit hit = Add<HO_Hit>(hidden, "ThisRenderer");
					// Both versions share Index i and the same controller, so either one stands
					// for hidden object i.
					hit.Index = i;
					hit._Controller = game;
				}
				game.PromptObjects[i] = Make("Prompt" + i);
				game.ThumbNailObjects[i] = Make("Thumbnail" + i, thumbnails);
			}
			game._puffParticle = Make("Puff");
			game.FirstHighlightFX = Make("HighlightFX");
			game.FirstHighlightFX.SetActive(false);
			Tutorial<HOTutorials>(gameObject, parts.Hand);
		}

		/// <summary>Scene 10: four hidden objects found in turn, each running its action.</summary>
		static void Actions()
		{
			GameParts parts = Game();
			HO_Action game = Add<HO_Action>(Make("ActionGame"), "HUDObject");
			game.HUDObject = Make("HUDObject", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			game.HiddenObjects = new GameObject[4];
			game.Actions = new GameObject[4];
			game.ActionTime = new[] { 1f, 1f, 1f, 1f };
			game.HUDPointers = new GameObject[4];
			game.HUDSprites = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				game.HiddenObjects[i] = Sprite("Hidden" + i, null, new Vector3(-4.5f + 3f * i, 0f, 0f));
				Action_Controller action = Make("Action" + i, typeof(Action_Controller)).GetComponent<Action_Controller>();
				action.PreHideObjects = new[] { Make("Before" + i, action.transform) };
				action.PostHideObjects = new[] { Make("During" + i, action.transform) };
				game.Actions[i] = action.gameObject;
				game.HUDPointers[i] = Make("Pointer" + i);
				game.HUDSprites[i] = Make("HUDSprite" + i);
			}
			// ParticleObj is not assigned in this method; it is read right after Add<HO_Action>.
			game.ParticleObj.SetActive(false);
		}

		/// <summary>
		/// Scenes 8 and 13: five pictures; JigsawLevels shows the one GameManager's index names. Each has
		/// eight pieces (a thumb to drag onto its target) and eight characters that RandomMatch shows.
		/// </summary>
		static void Jigsaw()
		{
			GameParts parts = Game();
			JigsawLevels levels = Make("Jigsaw", typeof(JigsawLevels)).GetComponent<JigsawLevels>();
			levels.Jigsaw_Levels = new GameObject[5];
			for (int p = 0; p < 5; p++)
			{
				GameObject picture = Make("Picture" + p, levels.transform);
				Transform characters = Make("Characters" + p, levels.transform).transform;
				for (int i = 0; i < 8; i++)
				{
					Make("Character" + i, characters);
					GameObject piece = Make("Piece" + i, picture.transform);
					DraggableController drag = piece.AddComponent<DraggableController>();
					// Thumbs line up along the bottom from x = -5.25 to 5.25; targets form a
					// 4-by-2 grid, e.g. piece 5 targets (-1, 0).
					drag.ThumbObject = Sprite("Thumb", piece.transform, new Vector3(-5.25f + 1.5f * i, -3.5f, 0f));
					drag.TargetObject = Sprite("Target", piece.transform, new Vector3(-3f + 2f * (i % 4), 2f - 2f * (i / 4), 0f));
					// These copy the positions just set, so they must come after the two Sprite
					// calls.
					drag.ThumbPoint = drag.ThumbObject.transform.position;
					drag.TargetPoint = drag.TargetObject.transform.position;
					drag.ErrorMargin = 0.5f;
					drag.TargetDeActiveAtStart = true;
					drag.RightScale = 1.5f;
				}
				DragDropController game = Add<DragDropController>(picture, "tutManager", "ThisAudio", "DragParticle", "ParticleObject", "FinishParticle", "TriggerObject");
				game.ProgressBarObject = parts.ProgressBar.gameObject;
				game.WinAnimationGameObject = parts.Win;
				game.SwitchBackgrounds = true;
				game.LevelOnComplete = 1;
				RandomMatch match = picture.AddComponent<RandomMatch>();
				match.RandomLevels = new[] { 4, 6, 8 };
				match.Characters = characters;
				// No hand goes into tutorialGO; this tutorial takes it through tutGO instead.
				Tutorial<MatchingGametutScript>(picture, null).tutGO = parts.Hand;
				// Jigsaw_Levels[p] holds picture p; each Characters object is a sibling of its
				// picture, not a child.
				levels.Jigsaw_Levels[p] = picture;
			}
		}

		/// <summary>Scene 9: a bird flies along one of three paths toward the chick; taps send it away.</summary>
		static void Birds()
		{
			GameParts parts = Game();
			GameObject gameObject = Make("BirdGame");
			BirdController game = Add<BirdController>(gameObject, "Bird", "_Chirpy", "tutorialGO");
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			game.tutorialGO = parts.Hand;
			game.Bird = Make("Bird", gameObject.transform, typeof(Animator)).transform;
			Make("BirdBody", game.Bird, typeof(SkinnedMeshRenderer));
			game._Chirpy = Make("Chirpy", typeof(Animator)).GetComponent<Animator>();
			game.Chirpy_Idle = "Idle";
			game.Chirpy_Scare = "Scare";
			game.LevelHits = new[] { 3, 5, 7 };
			game.LevelSpeeds = new[] { 2f, 3f, 4f };
			game.WaitInterval = 1f;
			game.Paths = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				Transform path = Make("Path" + i).transform;
				// Path i starts at x = -8 + 8i and leaves at the mirrored x = 8 - 8i, all sharing
				// the target (0, -2); e.g. path 0 runs from (-8, 6) and leaves to (8, 6), and path
				// 1 starts and leaves at x = 0.
				Make("Start", path).transform.position = new Vector3(-8f + 8f * i, 6f, 0f);
				Make("Target", path).transform.position = new Vector3(0f, -2f, 0f);
				Make("Away", path).transform.position = new Vector3(8f - 8f * i, 6f, 0f);
				game.Paths[i] = path;
			}
		}
	}
}
