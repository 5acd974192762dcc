/*
 * Plays audioAsset once through audioPlayer on Start.
 */
using UnityEngine;

public class PlayAmbientSound : MonoBehaviour 
{
	public AudioAsset audioAsset;
	public AudioPlayer audioPlayer;
	
	void Start ()
	{
		audioPlayer.PlayAsset(audioAsset);
	}
}
