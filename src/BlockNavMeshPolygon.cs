/*
 * Blocks the navigation mesh polygon under this object for chosen layers. Start records the
 * polygon's own block layers and replaces them with the bitwise OR of blockLayers, and Unblock
 * writes the recorded value back. After either change a coroutine waits one frame, then broadcasts
 * OnNavMeshUpdated with the polygon to the object of every navigator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockNavMeshPolygon : MonoBehaviour
{
    public int[] blockLayers = new int[2] { 1, 2 };

    private NavigationPolygon _poly;
	private int originalLayers;
    private NavigationPolygon poly
    {
        get
        {
            if (_poly == null)
            {
                // The polygon is looked up once from this object's position and cached.
                _poly = NavigationMesh.FindPolygonForPoint(transform.position);
            }
            return _poly;
        }
    }


    private bool blocked = true;
    private void Start()
    {
        originalLayers = poly.blockLayers;

        Block();
    }

    public void Unblock()
    {
        poly.blockLayers = originalLayers;

        // Notify navigators!
        NotifyNavigators();

        blocked = false;
    }

    public void Block()
    {
        if (blockLayers.Length <= 0)
            return;

        // Starting from the first entry and OR-ing every entry gives their union; the default {1,
        // 2} yields 3.
        int layerCombination = blockLayers[0];

        foreach (var blockLayer in blockLayers)
        {
            layerCombination = layerCombination | blockLayer;
        }

        poly.blockLayers = layerCombination;

        // Notify navigators!
        NotifyNavigators();

        blocked = true;
    }

    private void NotifyNavigators()
    {
        // Restarting the coroutine by name means several changes in one frame produce a single
        // broadcast.
        StopCoroutine("DoNotify");
        StartCoroutine("DoNotify");
    }

    private IEnumerator DoNotify()
    {
        yield return null;

        var navigators = NavigationMesh.GetAllNavigators();

        if (navigators.Count > 0)
        {
            foreach (var navi in navigators)
            {
                var go = navi.connectedGameObject;
                if (go != null)
                {
                    go.BroadcastMessage("OnNavMeshUpdated", _poly, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        // Edges are drawn only while blocked, and only those marked used.
        if (poly == null || !blocked)
            return;

        List<PolygonEdge> edgesToDraw = new List<PolygonEdge>();
        for (int i = 0; i < poly.privateEdges.Count; i++)
        {
            PolygonEdge edge = poly.GetEdge(i);
            edgesToDraw.Add(edge);
        }

        foreach (PolygonEdge edge in edgesToDraw)
        {
            if (edge.used == false)
                continue;

            Gizmos.DrawLine(edge.@from.position, edge.to.position);
        }
    }
}
