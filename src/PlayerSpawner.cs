/*
 * Makes sure one player exists. On Awake it adopts an object already tagged PlayerCharacter, or
 * spawns the selected prefab at spawnPoint, and then subscribes to game state events. On
 * CleanupPlayer it destroys the current player, spawns a new one with a fade-in and raises
 * RespawnPlayer. Each spawn can join a flock and hard-cuts the camera to its main script.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawner : MonoBehaviour
{
	public List<CharacterPrefabLink> prefabs;

	private GameObject _playerPrefab;
	public GameObject playerPrefab
	{
		get
		{
			if (_playerPrefab == null)
			{
				// Cached after the first lookup, so the prefab chosen by
				// CharacterSelection.PrefabFinder at that moment is reused for every later
				// respawn.
				_playerPrefab = prefabs.Find(CharacterSelection.PrefabFinder).prefab;
			}
			return _playerPrefab;
		}
	}

	public Transform spawnPoint;
	public FlockCreator addToFlock;

	private Transform _activePlayer;
	public Transform activePlayer
	{
		private set
		{
			_activePlayer = value;
		}
		get
		{
			return _activePlayer;
		}
	}

	private CameraControl _cameraControl;
	private CameraControl cameraControl
	{
		get
		{
			if(_cameraControl == null)
			{
				_cameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
			}

			return _cameraControl;
		}
	}

	void Awake()
	{
		var player = GameObject.FindWithTag("PlayerCharacter");
		if (player == null)
		{
			SpawnPlayer(false);
		}
		else
		{
			activePlayer = player.transform;
			Debug.LogWarning("ACHTUNG: A version of the Player is already present in the scene!!!");
		}

		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}

	public void OnStateChange(GameEventType eventType)
	{
		if (eventType == GameEventType.CleanupPlayer)
		{
			SpawnPlayer(true);
			// RespawnPlayer is raised only after SpawnPlayer has created the new player.
			GameEvents.OnGameStateEvent(GameEventType.RespawnPlayer);
		}
	}

	public void SpawnPlayer(bool fadeIn)
	{
		if (activePlayer != null)
		{
			// The old player is destroyed before the replacement is created, so only one tracked
			// player remains.
			Hierarchy.SafeDestroy(activePlayer.gameObject);
		}

		var go = (GameObject)Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation);
		activePlayer = go.transform;

		if (addToFlock != null)
		{
			addToFlock.AddToFlock(go);
		}

		if (cameraControl != null)
		{
			cameraControl.HardCut(cameraControl.mainScript);
			cameraControl.mainScript.OnStartMoving();
		}

		if (fadeIn)
		{
			Fader.Maxxed();
			Fader.FadeIn(1f);
		}
	}
}
