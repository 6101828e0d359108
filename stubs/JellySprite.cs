// Stand-in for the JellySprite soft-body plug-in. There is no physics and no soft-body drawing:
// it only makes the reference points, each a child object with a Rigidbody2D. Nothing moves them.
using System.Collections.Generic;
using UnityEngine;

public class JellySprite : MonoBehaviour
{
    public enum PhysicsStyle { Circle, Triangle, Rectangle, Free, Grid }

    public PhysicsStyle m_Style = PhysicsStyle.Circle;
    public int m_GridRows = 4;
    public int m_GridColumns = 4;

    /// <summary>Made at Start: rows × columns of them, row by row, for Grid, else one at the centre.</summary>
    public List<ReferencePoint> ReferencePoints { get; private set; }

    void Start()
    {
        ReferencePoints = new List<ReferencePoint>();
        bool grid = m_Style == PhysicsStyle.Grid;
        for (int row = 0; row < (grid ? m_GridRows : 1); row++)
            for (int column = 0; column < (grid ? m_GridColumns : 1); column++)
            {
                var point = new GameObject("ReferencePoint " + ReferencePoints.Count);
                point.transform.SetParent(transform, false);
                if (grid)
                    point.transform.localPosition = new Vector3(column - (m_GridColumns - 1) / 2f, row - (m_GridRows - 1) / 2f, 0);
                point.AddComponent<Rigidbody2D>();
                ReferencePoints.Add(new ReferencePoint(point));
            }
    }

    /// <summary>No physics: the force is not applied.</summary>
    public void AddForce(Vector3 force) { }
}

public class ReferencePoint
{
    public ReferencePoint(GameObject gameObject) { GameObject = gameObject; }

    public GameObject GameObject { get; private set; }
}

public class UnityJellySprite : JellySprite
{
    /// <summary>No physics: there is no body to make dynamic.</summary>
    public void AddRigid() { }
}
