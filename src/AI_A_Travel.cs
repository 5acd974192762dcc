/*
 * Base for movement actions. MoveTo asks the pathing component for a polygon path and a straight
 * line toward the target, stores the line's direction and calls the subclass's DoMove to take one
 * step along it. A point target is wrapped in one reusable waypoint entity. GetPath reuses the
 * stored path until the target enters a different polygon, and GetSecondBest picks a fallback
 * point on the reachable polygon nearest a position. When the object is selected, the path and
 * line are drawn as gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AI_A_Travel : AI_Action
{
    public NavigationEntity navigationEntity;

    private Transform _trans;
    protected Transform trans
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

    public AI_I_Pathing pathing;
    protected NavigationMesh navigationMesh;

    protected INavigationEntity target { get; private set; }
    // Path
    protected List<IAStarNode> currentPath { get; private set; }
    // Line into direction by arrows
    protected Line currentLine { get; private set; }

    public Vector3 moveDirection { get; protected set; }

    private INavigationEntity _waypoint;
    public INavigationEntity waypoint
    {
        // Created on first use at the entity's position and then reused, so every MoveTo(Vector3)
        // call moves this same object.
        get { return _waypoint ?? (_waypoint = AI_Targeting.CreateTarget(navigationEntity.connectedTransform.position)); }
        private set { _waypoint = value; }
    }

    // Used IAStarNode as better target to prevent rebuilding iteration after navigation entity switches polygon
    private IAStarNode targetNode;

    public void MoveTo(Vector3 targetPosition)
    {
        waypoint.position = targetPosition;
        waypoint.currentPolygon = NavigationMesh.FindPolygonForPoint(targetPosition);
        MoveTo(waypoint);
    }

    public void MoveTo(INavigationEntity target)
    {
        this.target = target;

        // The target is stored even when pathing is skipped because either side has no current
        // polygon.
        if (target != null && navigationEntity.currentPolygon != null && target.currentPolygon != null)
        {
            currentPath = pathing.GetPath(navigationEntity, target);
            currentLine = pathing.GetLine(currentPath, navigationEntity, target);

            if (currentLine != null)
            {
                // Full 3D vector from the line's start to its end; subclasses may flatten it.
                moveDirection = currentLine.destination - currentLine.origin;

                DoMove();
            }
        }
    }

    protected abstract void DoMove();

    public Vector3 GetSecondBest(Vector3 target, out NavigationPolygon closestPoly)
    {
        List<NavigationPolygon> reachablePoly = pathing.reachablePolygons;

        if (reachablePoly == null)
        {
            Debug.Log("No reachables");
        }

        float dist = Mathf.Infinity;
        NavigationPolygon closestPolygon = null;
        foreach (NavigationPolygon poly in reachablePoly)
        {
            // Squared distances keep the ordering without a square root; because the comparison is
            // strict, the first of several equally near polygons wins.
            float distance = (poly.playerPosition - target).sqrMagnitude;

            if (distance < dist)
            {
                dist = distance;
                closestPolygon = poly;
            }
        }

        closestPoly = closestPolygon;

        return closestPolygon.GetClosestPointOnEdges(target);
    }

    protected List<IAStarNode> GetPath(INavigationEntity travelTarget)
    {
        IAStarNode previousTarget = this.targetNode;

        // The remembered node is updated before the comparison, so entering a new polygon re-paths
        // once and later calls within that polygon reuse the result.
        this.targetNode = travelTarget.currentPolygon;

        if (this.targetNode != previousTarget)
        {
            return currentPath = pathing.GetPath(navigationEntity, travelTarget);
        }

        return currentPath;
    }

    void OnDrawGizmosSelected()
    {
        if (currentPath != null)
        {
            Gizmos.color = Color.blue;

            for (int i = 0; i < currentPath.Count - 1; i++)
            {
                // Draws each consecutive pair of path nodes, so a path of n nodes shows n − 1 blue
                // segments.
                NavigationPolygon poly0 = (NavigationPolygon)currentPath[i];
                NavigationPolygon poly1 = (NavigationPolygon)currentPath[i + 1];

                Gizmos.DrawLine(poly0.playerPosition, poly1.playerPosition);
            }
        }

        if (currentLine != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(currentLine.origin, currentLine.destination);
        }

        Gizmos.color = Color.cyan;

        GizmosUtils.DrawArrowXZ(trans.position, trans.forward);
    }
}
