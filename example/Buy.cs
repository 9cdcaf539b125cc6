/*
 * Builds the purchase scene. It runs the shared scene setup, then creates a billing controller, a
 * failure popup and a parental quiz with a ten-key keypad. The popup and the quiz start hidden and
 * are handed to the billing controller as FailurePopup and ParentalGate, and the buy, restore and
 * back buttons call into that controller.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Scene 22: the buy screen, its parental quiz with a keypad, and the failure popup.</summary>
		static void Buy()
		{
			Common(Clips("music_title"), Clips("voc_title"));
			GameObject billingObject = Make("Billing");
			BillingController billing = Add<BillingController>(billingObject, "FailurePopup", "ParentalGate");
			// ProcessingView is not assigned in this method; it is read right after
			// Add<BillingController>.
			billing.ProcessingView.SetActive(false);

			BuyFailurePopup popup = Add<BuyFailurePopup>(Make("FailurePopup"));
			popup.WindowParent.SetActive(false);
			popup.PreloaderFx.SetActive(false);
			UIButton("CloseFailure", popup.WindowParent.transform, popup.Close);
			billing.FailurePopup = popup;

			GameObject quizObject = Make("ParentalGateQuiz");
			ParentalGateQuiz quiz = Add<ParentalGateQuiz>(quizObject, "BillingControllerGO");
			quiz.BillingControllerGO = billing;
			quiz.AnswerText.gameObject.name = "QuizAnswer";
			KeyPad keypad = Add<KeyPad>(Make("KeyPad", quizObject.transform), "_ParentalGameObject");
			keypad._ParentalGameObject = quizObject;
			keypad.QuestionText.name = "TypedAnswer";
			for (int i = 0; i < 10; i++)
			{
				// The digit is copied into a local made fresh on each pass, so each key's lambda
				// sends its own digit; a lambda capturing i would share the one loop variable and
				// see 10 after the loop.
				string digit = i.ToString();
				UIButton("Key" + i, keypad.transform, () => keypad.UpdateText(digit));
			}
			UIButton("KeyOK", keypad.transform, keypad.CheckAnswer);
			UIButton("KeyClear", keypad.transform, keypad.ClearText);
			UIButton("CloseQuiz", quizObject.transform, quiz.CloseQuiz);
			quizObject.SetActive(false);
			billing.ParentalGate = quizObject;

			UIButton("BuyButton", null, () => billing.BuyProduct("upgrade_heidi_full"));
			UIButton("RestoreButton", null, billing.RestorePurchase);
			UIButton("BackButton", null, billing.Back);
		}
	}
}
