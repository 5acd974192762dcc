/*
 * Draws a ribbon between pointA and pointB during attacks. The trail is a list of TrailMesh
 * segments, one per StartAttack. While on, LateUpdate extends the newest segment with curved
 * vertex pairs between frame positions, using velocity directions as tangents. StopAttack fades
 * the newest segment out over fadeTime and then drops the oldest one. OnRenderObject draws every
 * segment as GL quads, only for the camera tagged cameraTag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponTrailRenderer : MonoBehaviour {

    VelocityTracker velocityA;
    VelocityTracker velocityB;
    public Transform pointA;
    public Transform pointB;

    public Transform reference;


    public bool on = true;
    public Material material;
    public int length = 20;
    public int quadsPerFrame = 10;

    public float fadeTime = 1f;

    /// <summary>
    /// The last segment is the one being extended; finished fades remove from the front.
    /// </summary>
    LinkedList<TrailMesh> trail = new LinkedList<TrailMesh>();

    /// <summary>
    /// TrailRemover waits on this flag.
    /// </summary>
    public bool empty { get { return trail.Count == 0; } }

    void Start() {
        if (on) {
            StartAttack();
        }

        // The trackers are created after StartAttack but before the first LateUpdate, which reads
        // them.
        velocityA = new VelocityTracker(pointA);
        velocityB = new VelocityTracker(pointB);
    }

    public void StartAttack() {
        trail.AddLast(new TrailMesh(length, quadsPerFrame));
        on = true;
    }
	
	public string cameraTag = "MainCamera";

    public void StopAttack() {
        if (trail.Count > 0) {
            // Started by name, with the newest segment as its one argument.
            StartCoroutine("Fade", trail.Last.Value);
        }
        on = false;
    }

    IEnumerator Fade(TrailMesh t) {
        var timer = new Timer(fadeTime);
        while (timer) {
            t.fadeColor.a = 1 - timer.progress;
            yield return null;
        }

        // Removes the oldest segment, not t itself; with one fadeTime for all, fades end in the
        // order they began.
        trail.RemoveFirst();
    }

    void OnRenderObject() {
        if (Camera.current.tag != cameraTag) return;
        GL.PushMatrix();
        // Vertices are stored relative to reference's position, so this adds that offset back
        // without rotation.
        if (reference) GL.MultMatrix(Matrix4x4.TRS(reference.position, Quaternion.identity, Vector3.one));
        for (int i = 0; i < material.passCount; i++) {
            material.SetPass(i);


            foreach (var t in trail) {
                // Fewer than four vertices is less than one quad.
                if (t.vertices.Count < 4) continue;
                // V runs from 0 along the segment in steps of 1/pairs; with 10 pairs there are 9
                // quads and V ends at 0.9.
                var max = t.vertices.Count / 2f;
                GL.Begin(GL.QUADS);
                float k = 0;
                float u = 1f / max;

                GL.Color(t.fadeColor);

                // Steps one vertex pair at a time and stops when no pair follows; each quad goes
                // a0, b0, b1, a1.
                for (var b = t.vertices.First; b.Next.Next != null; b = b.Next.Next) {
                    GL.TexCoord(new Vector2(0, k));
                    GL.Vertex(b.Value);
                    GL.TexCoord(new Vector2(1, k));
                    GL.Vertex(b.Next.Value);

                    k += u;
                    GL.TexCoord(new Vector2(1, k));
                    GL.Vertex(b.Next.Next.Next.Value);
                    GL.TexCoord(new Vector2(0, k));
                    GL.Vertex(b.Next.Next.Value);
                }
                GL.End();
            }
        }
        GL.PopMatrix();
    }

    void LateUpdate() {
        if (on && trail.Count > 0) {
            var r = Vector3.zero;

            // Points are stored relative to reference, matching the offset applied when drawing.
            if (reference) r = reference.position;

            if (pointB != null) {
                // Only pointB is null-checked; pointA must be set.
                trail.Last.Value.AddPoint(
                    pointA.position - r,
                    velocityA.velocity.normalized,
                    pointB.position - r,
                    velocityB.velocity.normalized,
                    Color.white
                    );
            }
        }
    }

    internal class TrailMesh {
        public LinkedList<Vector3> vertices;
        public Point last;
        public float lastTime = -100;
        public Color fadeColor = Color.white;

        int max;
        int quadsPerFrame;

        /// <summary>
        /// One extra pair is allowed, so length quads need length + 1 pairs; for example, 20 gives
        /// 42 vertices.
        /// </summary>
        public TrailMesh(int maxTrailQuads, int quads) {
            maxTrailQuads++;
            vertices = new LinkedList<Vector3>();
            max = maxTrailQuads;
            quadsPerFrame = quads;
        }

        public void Clear() {
            vertices.Clear();
        }

        void AddVertex(Vector3 a, Vector3 b) {
            // At the cap, the oldest pair is dropped before the new pair is added, so the segment
            // slides along.
            if (vertices.Count >= max * 2) {
                vertices.RemoveFirst();
                vertices.RemoveFirst();
            }

            vertices.AddLast(a);
            vertices.AddLast(b);
        }



        public void AddPoint(Vector3 a, Vector3 ta, Vector3 b, Vector3 tb, Color c) {
            if (last != null) {
                // Control handles are 0.3 of the distance each end moved, along its normalized
                // velocity, giving a cubic curve between the two frames.
                var r = (last.a - a).magnitude * 0.3f;
                var s = (last.b - b).magnitude * 0.3f;

                var oldB = Bezier.bezierLengthPrecision;
                // Lowered only while the two curves are built, then put back so other Bezier users
                // keep their setting.
                Bezier.bezierLengthPrecision = 0;

                var bzA = new Bezier(last.a, last.a + r * last.ta, a - r * ta, a);

                var bzB = new Bezier(last.b, last.b + s * last.tb, b - s * tb, b);
                Bezier.bezierLengthPrecision = oldB;

                float max = quadsPerFrame;
                for (float i = 0; i < max; i++) {
                    // Samples at i/(max-1), from 0 to 1 inclusive, so each call's first pair lands
                    // on the previous call's last one; for example, 10 gives 0, 1/9, ..., 1.
                    AddVertex(bzA.Evaluate(i / (max - 1)), bzB.Evaluate(i / (max - 1)));
                }
            }

            // The first call only records the point and adds no vertices.
            last = new Point(a, ta, b, tb);
        }

        /// <summary>
        /// Both blade ends and their tangent directions at one frame, used as the start of the next
        /// curve.
        /// </summary>
        internal class Point {
            public Vector3 a;
            public Vector3 b;
            public Vector3 ta;
            public Vector3 tb;

            public Point(Vector3 av, Vector3 tav, Vector3 bv, Vector3 tbv) {
                a = av;
                b = bv;
                ta = tav;
                tb = tbv;
            }
        }
    }
}
