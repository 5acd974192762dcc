using System.Collections;
using UnityEngine;

/// <summary>
/// The feed story about a finished level, as Graph API parameters: title, caption and description
/// with the score and hero name, in the player's language, and the game's website as its link.
/// </summary>
public class FacebookPost : Hashtable
{
	public FacebookPost(Translator translator, int score, string characterName)
	{
		// The hero's name is a translation key ("_Perseus"); an unknown one passes through as it is.
		string[] values = new string[] { score.ToString(), translator.Translate(characterName) };
		this["name"] = translator.TranslateReplace("_fb_post_name", values);
		this["caption"] = translator.TranslateReplace("_fb_post_caption", values);
		this["description"] = translator.TranslateReplace("_fb_post_description", values);
		this["link"] = translator.Translate("_website_url");
	}
}
