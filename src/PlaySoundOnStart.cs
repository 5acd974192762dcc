/*
 * On Start, waits playAfterSeconds by polling a timer each frame, then plays one randomly chosen
 * entry of sounds.
 */
using UnityEngine;
using System.Collections;
 
public class PlaySoundOnStart : MonoBehaviour 
{
	public AudioPlayer audioPlayer;
	
	public AudioAsset[] sounds;
	
	public float playAfterSeconds;
	
	void Start ()
	{
		StartCoroutine("WaitAndPlay");
	}
	
	IEnumerator WaitAndPlay()
	{
		Timer t = new Timer(playAfterSeconds);
		while(t)
		{
			yield return null;	
		}
		
		AudioAsset ass = Arrays.PickRandom(sounds);
		audioPlayer.PlayAsset(ass);
	}
}
