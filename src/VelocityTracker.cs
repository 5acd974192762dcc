using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VelocityTracker
{
    public readonly Transform target;
    
    private Vector3 _prevPos = Vector3.zero;
    private Vector3 _velo = Vector3.zero;
    private int _prevFrame;
    private Timer _time;

    public VelocityTracker(Transform tgt)
        : this(tgt, true)
    { }
    
    public VelocityTracker(Transform tgt, bool autoUpdate)
    {
        // init variables
        _velo = Vector3.zero;
        // Starting one frame behind keeps the same-frame check in Calculate from skipping a call
        // made on the creation frame.
        _prevFrame = Time.frameCount - 1; // make sure first velocity is > 0
        _prevPos = tgt.position;
        _time = new Timer(0f); // create a new timer: this counts how much time has elapsed since _prevPos was set
        
        // store transform
        target = tgt;
        
        if (autoUpdate)
        {
            // create an enumerator to run this continuously (this will happen every frame)
            Coroutines.Run(DoUpdate());
        }
    }
    
    public Vector3 velocity { get { Calculate(); return _velo; } }
    
    void Calculate()
    {
        // if the target transform has been destroyed, return 0
        if (!target) { _velo = Vector3.zero; return; }
        
        // cant get velocity by checking more than once on the same frame, because the target won't have moved
        // eg when getting velocity ad-hoc in an OnGUI
        if (Time.frameCount == _prevFrame) { return; }
        
        // cant have infinite velocity...
        var time = _time.time;
        // Returning here keeps the previous velocity rather than dividing by zero.
        if (time <= 0f) { return; } // can also happen on the first frame

        var pos = target.position;

        // update velocity
        _velo = ((pos - _prevPos) / time);
        
        // reset velocity counter
        _prevPos = pos;
        // Position, frame and timer are reset together so the next sample measures only the
        // movement since this one.
        _prevFrame = Time.frameCount;
        _time = new Timer(0f);
        return;
    }
    
    System.Collections.IEnumerator DoUpdate()
    {
        // The loop has no exit, so Calculate keeps running once per frame.
        while (true)
        {
            Calculate();
            yield return null;
        }
    }
}
