/*
 * Switches play between the ground character and a rider on a pegasus. Start spawns the selected
 * rider prefab hidden, and in the editor the toggle key flips the mode. Going to pega mode entombs
 * the player, cuts to pegaCam, shows the rider with the player's health and can start a level
 * phase. Going to ground fades out, releases the player at postPegaPosition and cuts to gameCam.
 * Rider wraps the spawned object so its cloth, status and input are switched together.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class TogglePegasusMode : MonoBehaviour
{
	public enum GamePlayMode
	{
		groundMode,
		pegaMode
	}
	private GameObject player;
	private Transform plTrans;

	public Transform postPegaPosition;
	public KeyCode toggleButton;
	
	public CameraScript pegaCam;
	public CameraScript gameCam;

	public CharacterCrypt crypt;

	[HideInInspector]
	private Rider rider;
	private GamePlayMode gamePlayMode = GamePlayMode.groundMode;

	public GameObject chimera;
	public Transform[] chimeraSpawnpoints = new Transform[]{};
	private List<GameObject> activeChimera = new List<GameObject>();

	public LevelPhase levelPhaseToStart;

	private CameraControl _camControl;
	private CameraControl camControl
	{
		get
		{
			if (_camControl == null)
			{
				_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
			}

			return _camControl;
		}
	}

	private GameObject _playerPrefab;
	public GameObject riderPrefab
	{
		get
		{
			if (_playerPrefab == null)
			{
				_playerPrefab = prefabs.Find(CharacterSelection.PrefabFinder).prefab;
			}
			return _playerPrefab;
		}
	}

	public List<CharacterPrefabLink> prefabs = new List<CharacterPrefabLink>();

	public GamePlayMode GetMode()
	{
		return gamePlayMode;
	}

	private IEnumerator Start()
	{
		// The rider is spawned with no position and hidden at once. Only Activate shows it.
		var go = (GameObject)Instantiate(riderPrefab);
		rider = new Rider(go);
		rider.Deactivate();

		// Key toggling runs only in the editor. In builds this coroutine ends here, and modes
		// change only through DoSwithToGround and DoSwithToPega.
		if (Application.isEditor)
		{
			while (true)
			{
				if (Input.GetKeyDown(toggleButton))
				{
					TogglePegaMode();
				}
				yield return null;
			}
		}
	}

	private void TogglePegaMode()
	{
		switch (gamePlayMode)
		{
			case (GamePlayMode.groundMode): SwitchToPegaMode(); break;
			case (GamePlayMode.pegaMode): SwitchToGroundMode(); break;
		}
	}

	public void DoSwithToGround()
	{
		SwitchToGroundMode();
	}

	private void SwitchToGroundMode()
	{
		StartCoroutine(SwitchToGroundSequence());
	}

	private IEnumerator SwitchToGroundSequence()
	{
		
		var pega = GameObject.FindGameObjectWithTag("Pegasus");
		var input = pega.GetComponent<PegasusInput>();
		input.DisableInput();
		
		Fader.Clear();
		// Waits for the fade out and then half a second more. The fade in is started but not
		// awaited, so the swap below runs while it plays.
		yield return Fader.FadeOut(.5f);

		yield return new WaitForSeconds(.5f);

		Fader.FadeIn(.5f);
		crypt.ReleasePlayer();

		camControl.HardCut(gameCam);

		gamePlayMode = GamePlayMode.groundMode;

		rider.Deactivate();

		RemoveChimera();

		player = GameObject.FindGameObjectWithTag("PlayerCharacter");

		plTrans = player.transform;

		// Cloth is disabled while position and rotation are set and re-enabled afterwards, as
		// Rider.SetPosition does, so the jump is not simulated as cloth motion.
		var cloth = player.GetComponentsInChildren<Cloth>();
		foreach (var cl in cloth) {
			cl.enabled = false;
		}

		plTrans.position = postPegaPosition.position;
		plTrans.rotation = postPegaPosition.rotation;

		foreach (var cl in cloth) {
			cl.enabled = true;
		}


		yield return null;
	}

	public void DoSwithToPega()
	{
		SwitchToPegaMode();
	}

	private void SwitchToPegaMode()
	{
		// The rider's cloth is off while the cameras and objects switch and is turned back on once
		// the rider is active.
		rider.SetClothState(false);
		crypt.EntombPlayer();

		camControl.HardCut(pegaCam);

		gamePlayMode = GamePlayMode.pegaMode;

		rider.Activate();

		var plTrans = GameObject.FindGameObjectWithTag("PlayerCharacter").transform;
		var pl = plTrans.GetComponentInChildren<CharacterStatus>();

		// The rider starts with the ground player's current health.
		rider.SetHealth(pl.health);

		rider.SetClothState(true);
		
		// The phase is started only if it is neither running nor completed, so toggling again does
		// not restart it.
		if (!levelPhaseToStart.running && !levelPhaseToStart.completed)
		{
			levelPhaseToStart.ActivatePhase(this);
		}
	}

	private void SpawnChimera()
	{
		foreach (var sp in chimeraSpawnpoints)
		{
			// Each chimera gets a random rotation about the y axis.
			activeChimera.Add((GameObject)Instantiate(chimera, sp.position, Quaternion.Euler(Vector3.up * Random.value * 360f)));
		}
	}

	private void RemoveChimera()
	{
		for (int i = 0; i < activeChimera.Count; i++)
		{
			Destroy(activeChimera[i]);
		}
		activeChimera.Clear();
	}
}

/// <summary>
/// Holds the spawned rider's root, cloths, status and input. active records the current state, so
/// Activate and Deactivate do nothing when the rider is already in that state.
/// </summary>
class Rider
{
	Cloth[] cloths;
	CharacterStatus status;
	Follower follower;
	CharacterInput input;

	public Rider(GameObject rider)
	{
		root = rider.transform;
		cloths = rider.GetComponentsInChildren<Cloth>();
		status = rider.GetComponentInChildren<CharacterStatus>();
		input = rider.GetComponentInChildren<CharacterInput>();
		// The starting state is read from the spawned object itself.
		active = rider.active;
	}

	public Transform root {get; private set;}
	public bool active {get; private set;}

	public void Activate() {if (!active) { SetState(true); } }
	public void Deactivate() { if (active) { SetState(false); } }

	private void SetState(bool state)
	{
		// The rider is shown only in pega mode.
		root.gameObject.active = state;
		if (state)
		{
			input.EnableInput();
		}
		else
		{
			input.DisableInput();
		}

		active = state;
	}

	public void SetHealth(float health)
	{
		status.health = health;
	}
	
	public void SetPosition(Vector3 pos)
	{
		// Cloth is switched off around the move so the jump is not simulated as cloth motion.
		SetClothState(false);
		root.position = pos;
		SetClothState(true);
	}
	
	public void SetClothState(bool state)
	{
		foreach (var cloth in cloths)
		{
			cloth.enabled = state;
		}
	}
}
