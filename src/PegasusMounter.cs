/*
 * Makes this object ride the Pegasus. The saddle is found by limb name through the LimbLookup on
 * the Pegasus-tagged object, and a LateMultiFollower added on first use follows it. Mount runs on
 * Start when mountOnStart is set; Unmount stops following but keeps the component for a later
 * Mount.
 */
using UnityEngine;

public class PegasusMounter : MonoBehaviour
{
    public string saddleLimbName = "saddle";

    private Transform _saddle;
    public Transform saddle
    {
        get
        {
            if (_saddle == null)
            {
                LimbLookup limbLookup = Hierarchy.GetComponentWithTag<LimbLookup>("Pegasus");

                _saddle = limbLookup.GetLimb(saddleLimbName);
            }

            return _saddle;
        }
    }

    public bool mountOnStart = true;

    private Follower _follower;
    public Follower follower
    {
        get
        {
            if (_follower == null)
            {
                _follower = gameObject.AddComponent<LateMultiFollower>();
            }

            return _follower;
        }
    }

    void Start()
    {
        if (mountOnStart)
        {
            Mount();
        }
    }

    public void Mount()
    {
        follower.Follow(saddle);
    }

    public void Unmount()
    {
        follower.StopFollowing();
    }

}
