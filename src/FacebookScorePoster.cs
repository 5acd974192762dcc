/*
 * On the PostToFacebook event, posts the total score, one request at a time. In the editor it
 * waits a second and reports a random success or failure; elsewhere it logs in, submits the score
 * to the game server and then writes a feed post, reporting FacebookCancel, FacebookFail or
 * FacebookSuccess through GameEvents.
 */
using UnityEngine;
using System.Collections;

public class FacebookScorePoster : MonoBehaviour
{
	Scoring _scoring;
	public Scoring scoring
	{
		get 
		{
			if( _scoring == null )
			{
				_scoring = Hierarchy.GetComponentWithTag<Scoring>();
			}
			
			return _scoring;
		}
	}
	
	void Start()
	{
		GameEvents.gameStateEvent.Subscribe(OnStateChanged);
	}
	
	void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnStateChanged);
	}
	
	void OnStateChanged(GameEventType eventType)
	{
		if( eventType == GameEventType.PostToFacebook )
		{
			StartCoroutine(DoPost());
		}
	}
	
	bool busy;
	
	IEnumerator DoPost()
	{
		// A second request while one is running is dropped.
		if( busy )
		{
			yield break;
		}
		
		busy = true;
		
		if( Application.isEditor )
		{
			yield return new WaitForSeconds(1);
			var sucess = Random.value > 0.5f;
			GameEvents.OnGameStateEvent( sucess ? GameEventType.FacebookSuccess : GameEventType.FacebookFail );
		}
		else
		{
			translator = translator ?? Localization.GetTranslator();
			
			yield return Facebook.Login(new string[] { "publish_stream" });
			// Login finished without a session, so it is reported as a cancel; busy is cleared
			// before leaving.
			if( !Facebook.IsLoggedIn() )
			{
				GameEvents.OnGameStateEvent(GameEventType.FacebookCancel);
				busy = false;
				yield break;
			}
			
			var submit = new SubmitScoreRequest(Facebook.user.id, (int)scoring.totalScore, (int)CharacterSelection.selectedCharacter.id);
			yield return submit.Start();
			// The feed post is tried only after the score reached the server.
			if( submit.result == ServerResponse.SUCCESS )
			{
				yield return Localization.WaitForTranslator();
				
				var postData = new FacebookPost(translator,
					(int)scoring.totalScore, CharacterSelection.selectedCharacter.name);
				
				var post = new FB_GraphRequest("/me/feed", "POST", postData);
				
				yield return post.Start();
				
				// Success only when the feed answered with the new post's id.
				GameEvents.OnGameStateEvent(IsSuccessfulPost(post.result) ? GameEventType.FacebookSuccess : GameEventType.FacebookFail);
			}
			else
			{
				GameEvents.OnGameStateEvent(GameEventType.FacebookFail);
			}
		}
		
		busy = false;
	}
	
	Translator translator;
	
	bool IsSuccessfulPost(object result)
	{
		// Anything that is not a Hashtable counts as a failed post.
		var hash = result as Hashtable;
		if( hash == null ) return false;
		
		return hash.ContainsKey("id");
	}
	
}
