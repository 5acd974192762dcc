/*
 * Plays playSound at this object's position each time the inherited trigger fires.
 */
using UnityEngine;

[RequireComponent (typeof (AudioPlayer))]
public class TriggerSound : TriggerAction {
	
	public AudioAsset playSound;
	
	private AudioPlayer _audioPlayer;
	
	protected AudioPlayer audioPlayer {
		get {
			if (_audioPlayer == null) _audioPlayer = GetComponent<AudioPlayer>();
			return _audioPlayer;
		}
	}
	
	protected override void OnTrigger (Collider c) {
		// Uses the static Blast call at the trigger's position.
		AudioPlayer.Blast(playSound, trans.position);
	}
}
