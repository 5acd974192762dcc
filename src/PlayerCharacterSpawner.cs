/*
 * Has empty Start and Update methods, so attaching it has no effect.
 */
using UnityEngine;

public class PlayerCharacterSpawner : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update ()
	{
	}
}
