/*
 * Eases the object's height each frame toward a target altitude. A ray cast down from castOffset
 * above it against castLayers sets the target to the larger of desiredAltitude and ground plus
 * minGroundDistance; with no hit the target is desiredAltitude alone.
 */
using UnityEngine;

public class AltitudeControl : MonoBehaviour
{
    public LayerMask castLayers;

    public Vector3 castOffset = Vector3.up * 20;

    public float desiredAltitude = 7f;
    public float minGroundDistance = 3f;

    public float smoothing = 2f;

    private Transform _trans;
    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    private float currentAltitude = 0;
    // Update is called once per frame
    void Update()
    {
        Vector3 pos = trans.position;

        // Cast pegasus down
        RaycastHit hit;
        if (Physics.Raycast(trans.position + castOffset, Vector3.down, out hit, float.PositiveInfinity, castLayers))
        {
            // Example: desiredAltitude 7, ground at 5 and minGroundDistance 3 give a target of 8,
            // while ground at 1 gives 7. Surfaces above the cast origin are never hit.
            currentAltitude = Mathf.Max(desiredAltitude, hit.point.y + minGroundDistance);

            // At 60 frames per second with smoothing 2 the factor is about 0.033, closing roughly
            // a thirtieth of the remaining gap each frame.
            pos.y = Mathf.Lerp(pos.y, currentAltitude, Time.deltaTime * smoothing);

            pos.y = Mathf.Max(pos.y, hit.point.y);
        }
        else
        {
            currentAltitude = desiredAltitude;

            pos.y = Mathf.Lerp(pos.y, currentAltitude, Time.deltaTime * smoothing);
        }

        trans.position = pos;
    }

    void OnDrawGizmosSelected()
    {
        var p = trans.position;

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(p + castOffset, .4f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(new Vector3(p.x, currentAltitude, p.z), .4f);
    }
}
