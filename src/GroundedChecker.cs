using UnityEngine;

/// <summary>
/// Grounded checker user to determine if a combatant is grounded or not.
/// </summary>
public abstract class GroundedChecker : MonoBehaviour
{
    public abstract bool isGrounded { get; protected set; }
	
    /// <summary>
    /// Must be set back to empty whenever not grounded, to keep the contract of currentSurfaceTag.
    /// </summary>
    protected string _currentSurfaceTag = string.Empty;
    /// <summary>
    /// Returns the tag of the surface that we are currently standing on
    /// 
    /// If not grounded, returns string.Empty
    /// </summary>
    /// <value>The current surface tag.</value>
    public string currentSurfaceTag { get { return _currentSurfaceTag; } }
}
