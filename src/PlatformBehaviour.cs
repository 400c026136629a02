/*
 * Holds a platform's path as mesh-vertex waypoints in local space and converts them to world
 * positions for the ball. It also shows or hides the platform mesh. Two editor buttons build the
 * path: SetSpline copies the vertices, and SetWayPointOrder chains them from the vertex nearest
 * FirstPointLocation. Activation goes through the ball, which calls AnimateIn either at once or
 * later, and Active becomes true only when that scale animation finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class PlatformBehaviour : LifeCycleAttacher, ICoreLoopEvents
{
    [ReadOnly]
    public bool Active = true;

    public float DelayToShowModel = 0.5f;
    public float ShowModelDuration = 0.5f;

    public Ease ShowModelEase;

    public MeshFilter Spline;
    public BallBehaviour BallBehaviour;
    public MeshRenderer m_MeshRenderer;

        public List<Vector3> SplineWayPoints = new List<Vector3>();
    private List<Vector3> m_OrderedWayPoints = new List<Vector3>();

    [Header("Debug")]
    public float SphereSize = 0.01f;
    #region Core Loop
    public virtual void OnCoreLoop_Awake()
    {
        
    }
    public virtual void OnCoreLoop_Start()
    {
    }
    public virtual void OnCoreLoop_End()
    {
    }
    public virtual void OnCoreLoop_Reset()
    {
    }
    #endregion

    #region Logic

    /// <summary>
    /// Copies vertices in mesh order; SetWayPointOrder takes its pass count from the result, so
    /// this runs first.
    /// </summary>
    [Button]
    public void SetSpline()
    {
        SplineWayPoints.Clear();

        for(int i = 0; i < Spline.sharedMesh.vertices.Length; i ++)
        {
            SplineWayPoints.Add(Spline.sharedMesh.vertices[i]);
        }
    }
    /// <summary>
    /// Greedy nearest-neighbour chain: each pass appends the closest vertex not yet listed,
    /// measured from the last one added. The far-off sentinel makes any real vertex nearer, and
    /// m_IsNextFound keeps the sentinel out when none is left. Vertices sharing a position
    /// therefore appear once, and the list can come out shorter.
    /// </summary>
    [Button]
    private void SetWayPointOrder()
    {
        m_OrderedWayPoints.Clear();
        m_NearestVertex = Vector3.one * 10000000000f;

        for (int i = 0; i < Spline.sharedMesh.vertices.Length; i ++)
        {
            if (Vector3.Distance(FirstPointLocation, Spline.sharedMesh.vertices[i]) < Vector3.Distance(FirstPointLocation, m_NearestVertex))
            {
                m_NearestVertex = Spline.sharedMesh.vertices[i];
            }
        }

        m_OrderedWayPoints.Add(m_NearestVertex);

        // With an empty SplineWayPoints this loop does not run, and the result holds only the
        // first point.
        for (int i = 0; i < SplineWayPoints.Count - 1; i++)
        {
            m_NearestVertex = Vector3.one * 10000000000f;

            m_IsNextFound = false;

            for (int j = 0; j < Spline.sharedMesh.vertices.Length; j ++)
            {
                if (!m_OrderedWayPoints.Contains(Spline.sharedMesh.vertices[j]) && Vector3.Distance(m_OrderedWayPoints[m_OrderedWayPoints.Count - 1], Spline.sharedMesh.vertices[j]) < Vector3.Distance(m_OrderedWayPoints[m_OrderedWayPoints.Count - 1], m_NearestVertex)) 
                {
                    m_IsNextFound = true;
                    m_NearestVertex = Spline.sharedMesh.vertices[j];
                }
            }

            if(m_IsNextFound)
                m_OrderedWayPoints.Add(m_NearestVertex);
        }

        SplineWayPoints = m_OrderedWayPoints.Clone();


    }

    /// <summary>
    /// The transform is applied on every call, so moving or rotating the platform moves the path;
    /// an index outside the list throws.
    /// </summary>
    public Vector3 GetTransformedSplinePoint(int i_ID)
    {
        return transform.TransformPoint(SplineWayPoints[i_ID]);
    }

    private Vector3 m_NearestVertex;
    private bool m_IsNextFound;
    public Vector3 FirstPointLocation;

    public void OnDrawGizmos()
    {
        for (int i = 0; i < SplineWayPoints.Count; i++)
        {
            // Colours run from green at the first waypoint to red at the last.
            Gizmos.color = Color.Lerp(Color.green, Color.red, (1f / (SplineWayPoints.Count - 1)) * i);
            Gizmos.DrawSphere(GetTransformedSplinePoint(i),SphereSize);
        }
    }

        /// <summary>
        /// The ball decides when an activation shows the platform; only deactivation hides the mesh
        /// here at once.
        /// </summary>
        public void SetState(bool i_Active, bool i_Instantly = false)
        {
            BallBehaviour.SetState(i_Active, i_Instantly);

            if (!i_Active)
            {
                setState(i_Active);
            }
        }

        public void AnimateIn()
        {
            m_MeshRenderer.transform.localScale = Vector3.zero;
            m_MeshRenderer.enabled = true;
            // The renderer is enabled from the start, but Active turns true only when the tween
            // completes.
            m_MeshRenderer.transform.DOScale(Vector3.one, ShowModelDuration).SetEase(ShowModelEase).OnComplete(() => { setState(true); });
        }

        private void setState(bool i_Active)
        {
            Active = i_Active;
            m_MeshRenderer.enabled = i_Active;
        }
        #endregion
    }
