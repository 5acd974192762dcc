/*
 * Wraps Unity input so that, while disabled, axes read zero and buttons and keys read false.
 * Button releases are the exception.
 */
using UnityEngine;

public class CharacterInput : MonoBehaviour
{
	private bool _inputEnabled = true;
	
	public bool inputEnabled
	{
		get
		{
			return _inputEnabled;
		}
		
		protected set
		{
			_inputEnabled = value;
		}
	}
	
	public float GetAxis(string axisName)
	{
		return inputEnabled ? Input.GetAxis(axisName) : 0;
	}
	
	public bool GetButtonDown(string buttonName)
	{
		return inputEnabled && Input.GetButtonDown(buttonName);
	}
	
	public bool GetButtonUp(string buttonName)
	{
		// Releases pass through even while input is disabled, so a button held when input was
		// turned off can still be let go.
		return Input.GetButtonUp(buttonName);
	}
	
	public bool GetButton(string buttonName)
	{
		return inputEnabled && Input.GetButton(buttonName);
	}
	
	public bool GetKey(KeyCode key)
	{
		return inputEnabled && Input.GetKey(key);
	}

	public bool GetKey(string name)
	{
		return inputEnabled && Input.GetKey(name);
	}

	public void EnableInput()
	{
		inputEnabled = true;
	}
	
	public void DisableInput()
	{
		inputEnabled = false;
	}
}
