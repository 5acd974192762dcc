using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The level's results screen, shown after the final cutscene: score, XP, the level's bonus and a newly unlocked
	/// power, faded in one after another; Post (to Facebook, with busy, success and fail notices) and a button back to
	/// the menu; and the Facebook login panel that holding Y for 3 s toggles.
	/// </summary>
	public static class Results
	{
		public const string Layer = "resultScreen";

		public static void Build(Master2D master, HUDLayers layers)
		{
			HiddenLayer(layers, Layer);
			Element(master, "RS_SCORE", 330, 170, 300, 40);
			Element(master, "RS_XP", 330, 220, 300, 40);
			Element(master, "RS_BONUS", 330, 270, 300, 40);
			Element(master, "RS_UNLOCKED", 330, 320, 300, 40);
			Element(master, "POST_BUTTON", 380, 390, 200, 48);
			Element(master, "POST_TEXT", 400, 398, 160, 32);
			Element(master, "RS_MENU_BUTTON", 380, 460, 200, 48);
			Element(master, "RS_MENU_TEXT", 400, 468, 160, 32);

			GameObject hud = layers.gameObject;
			var font = new Font("Arial");
			ResultScreen results = Hud<ResultScreen>("Result Screen", hud);
			results.hudLayer = Layer;
			results.scoreField = Field("Score Result", results, "RS_SCORE", "", font);
			results.totalXPField = Field("XP Result", results, "RS_XP", "", font);
			results.bonusXPField = Field("Bonus Result", results, "RS_BONUS", "", font);
			HUDText unlocked = Field("Power Unlocked", results, "RS_UNLOCKED", "_rs_unlocked", font);
			results.powerUnlockedOverlay = Field("Power Unlocked Glow", results, "RS_UNLOCKED", "_rs_unlocked", font);
			TriggerGameEventButton post = Tiling<TriggerGameEventButton>("Post Button", results.gameObject, Layer, "POST", "_post", font);
			LoadSceneButton menu = Tiling<LoadSceneButton>("Results Menu Button", results.gameObject, Layer, "RS_MENU", "_menu", font);
			menu.sceneOffset = -1;
			results.facebookButton = post;
			results.fadeSequence = new List<FadeSequenceElement>();
			// The texts fade in one after another; the buttons show with the layer (Post stays hidden in standalone builds).
			foreach (HUDElement e in new HUDElement[] { results.scoreField, results.totalXPField, results.bonusXPField, unlocked })
			{
				FadeSequenceElement step = e.gameObject.AddComponent<FadeSequenceElement>();
				step.hudElements = new[] { e };
				results.fadeSequence.Add(step);
			}
			results.powerUnlockedElement = unlocked.GetComponent<FadeSequenceElement>();

			GameObject facebook = new GameObject("Facebook Post");
			facebook.AddComponent<FacebookScorePoster>();
			FacebookFeedback feedback = facebook.AddComponent<FacebookFeedback>();
			feedback.postButton = post;
			feedback.skipButton = menu;
			feedback.busyNotification = Notice(facebook, "_fb_busy", 0);
			feedback.successNotification = Notice(facebook, "_fb_success", 1);
			feedback.failNotification = Notice(facebook, "_fb_fail", 1);
			Add<FacebookLoginTest>("Facebook Login Panel");
		}

		static HUDText Field(string name, ResultScreen results, string element, string text, Font font)
		{
			HUDText field = Text<HUDText>(name, results.gameObject, Layer, element, text, font, 24);
			field.startAlpha = 0;
			return field;
		}

		/// <summary>A notice on the level's notifications, timed on real time (time stands still on the results); the outcome replaces the busy notice.</summary>
		static TriggeredEventNotification Notice(GameObject on, string text, int priority)
		{
			TriggeredEventNotification notice = on.AddComponent<TriggeredEventNotification>();
			notice.priority = priority;
			notice.screens = new[] { new NotificiationInfo(text, 2f) { useRealTime = true } };
			notice.killLowerPrio = true;
			return notice;
		}
	}
}
