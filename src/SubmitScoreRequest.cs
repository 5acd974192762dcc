/*
 * Posts a score to the server's submit script and reads its reply. The form carries the user id,
 * score and character id, plus a signature hashed by Support.GetHash from those same values. The
 * reply counts as success when it is the word success or a JSON object with a game key.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;

// http://unity3d.com/learn/tutorials/modules/intermediate/networking/www
public class SubmitScoreRequest : WWWRequest<ServerResponse> 
{
    private string userId;
    private int score;
    private int character;

	// CONSTRUCTORS
    public SubmitScoreRequest(string userId, int score, int characterId)
    {
        this.userId = userId;
        this.score = score;
        this.character = characterId;
    }
	
	protected override WWW CreateRequest ()
	{
		string url = string.Format("{0}scripts/submit.php", Support.absoluteAddress);
		StringBuilder hashBase = new StringBuilder();		
		
		WWWForm form = new WWWForm();
        // Each value is appended to the hash input right after it is added, so the signed string
        // is their plain concatenation; e.g. user abc, score 120 and character 3 give abc1203.
        form.AddField("uid", userId); hashBase.Append(userId);
		form.AddField("score", score); hashBase.Append(score);
        form.AddField("character", character); hashBase.Append(character);
		
        form.AddField("signature", Support.GetHash(hashBase.ToString()));
		
		return new WWW(url, form);

	}
	
	protected override ServerResponse ParseResponse (string message)
	{
		bool hasParsedCorrectly = message.Trim().ToLower() == "success";
		
		// If no success, try to parse json errors
		if (!hasParsedCorrectly)
        {
			// A reply that doesn't decode to a Hashtable counts as an error.
			Hashtable json = JSON.JsonDecode(message) as Hashtable;			
			hasParsedCorrectly = json != null && json.ContainsKey("game");
		}
		
		if (!hasParsedCorrectly)
		{
			Debug.LogError( string.Format("[FB] - Submitting score failed: {0}", message) );
		}
		
		return hasParsedCorrectly ? ServerResponse.SUCCESS : ServerResponse.ERROR;

	}

}
