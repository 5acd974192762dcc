using UnityEngine;

/// <summary>
/// Common base for info components (shared state and queries of a brain) so they can be looked up as one type.
/// </summary>
public class AI_Info : MonoBehaviour
{

}
