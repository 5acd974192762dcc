/// <summary>
/// PegasusInput establishes programatic input using the Unity standard input mapping.
/// </summary>
using UnityEngine;

public class PegasusInput : MonoBehaviour
{
    public string accelerationAxis = "Vertical";
    public string steeringAxis = "Horizontal";
    public string attackButton = "Fire1";

    private bool _inputEnabled = true;
    public bool inputEnabled
    {
        get { return _inputEnabled; }
        protected set { _inputEnabled = value; }
    }

    /// <summary>
    /// Raw axis value from Unity's input manager, or 0 while input is disabled; steering works the
    /// same way.
    /// </summary>
    public float throttle
    {
        get { return inputEnabled ? Input.GetAxis(accelerationAxis) : 0f; }
    }

    public float steering
    {
        get { return inputEnabled ? Input.GetAxis(steeringAxis) : 0f; }
    }

    /// <summary>
    /// One-way here: only a subclass can turn input back on through the protected setter.
    /// </summary>
    public void DisableInput()
    {
        inputEnabled = false;
    }
}
