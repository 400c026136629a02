/*
 * Moves a ball along its platform's waypoint path in fixed steps. A custom gravity changes the
 * ball's speed by slope, and the ball reverses when its speed falls below zero or it reaches an
 * end of the path. m_Exploded is the shared freeze flag: while it is set, neither update step
 * runs. A "Floor" surface below the ball ends the run through Explode, and trigger events report
 * restarts, pickups and passes to GameManager. SetState can defer activation by raising flags that
 * the fixed step later acts on.
 */
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class BallBehaviour : LifeCycleAttacher, ICoreLoopEvents, IGameLoopEvents, IUpdateEvents, IFixedUpdateEvents
{
	public float		ShowModelDuration = 0.5f;
	[ReadOnly]
	public bool			m_Active = true;
	public float		DelayToShowModel = 1f;
	/// <summary>
	/// m_GoingForward keeps the starting direction read in Awake so Init can restore GoingForward.
	/// The two waiting flags hold a deferred SetState until the fixed step acts on it.
	/// </summary>
	private bool		m_Exploded, m_ResetBall, m_WaitingForActivation, m_WaitingForPlatformActivation, m_GoingForward;
    public Ease ShowModelEase;

    [Header("Special Physics")]
    public bool GoingForward = true;
    public float Gravity = -0.1f;
    public float GravityGoingDownPercentage = 0.95f, m_BallMaxSpeed, RotationSpeed = 1f;
    private float m_ballSpeed;
    public int StartWayPoint;

	private int	m_CurrWayPoint, m_NextWayPoint;
    /// <summary>
    /// Clamped on both write and read, so the speed always stays within ±m_BallMaxSpeed; with max
    /// 0.5, adding 0.2 to 0.4 stores 0.5.
    /// </summary>
    private float m_BallSpeed
    {
        set { m_ballSpeed = Mathf.Clamp(value, -m_BallMaxSpeed, m_BallMaxSpeed); }
        get { return Mathf.Clamp(m_ballSpeed, -m_BallMaxSpeed, m_BallMaxSpeed); }
    }
	/// <summary>
	/// Only the x scale is kept; setState scales the model back to it uniformly.
	/// </summary>
	private float m_BallOriginalScale;

    [Header("References")]
	[SerializeField, NotNull] private MeshRenderer		m_BallModel			= null;
	[SerializeField, NotNull] private Rigidbody 	m_Rigidbody		;

    public GameObject Collider, Trigger;
    public ExplodingObjectBase ExplodingObject;
    public PlatformBehaviour PlatformBehaviour;

    private float m_DistanceToNextWayPoint;
    private RaycastHit m_HitBelow;

    #region Core Loop
    /// <summary>
    /// Captures the inspector direction and the model scale before Init or setState can change
    /// them.
    /// </summary>
    public virtual void OnCoreLoop_Awake ()
	{
        m_GoingForward = GoingForward;
		m_BallOriginalScale = m_BallModel.transform.localScale.x;
	}
	public virtual void OnCoreLoop_Start ()
	{
	}
	public virtual void OnCoreLoop_End ()
	{
	}
	public virtual void OnCoreLoop_Reset ()
	{
	}
	#endregion
	#region Ball
	/// <summary>
	/// With i_Instantly, or on a frozen ball that runs no fixed step, the ball is re-placed now;
	/// otherwise the reset is deferred to the end of the next fixed step.
	/// </summary>
	public void ResetBall(bool i_Instantly = false)
	{
        if(i_Instantly || m_Exploded)
        {
            Init();
            return;
        }


        // The flag is read after the movement at the end of the next fixed step, which calls Init;
        // Init clears the flag.
        m_ResetBall = true;
	}

	public void StopBall()
	{
		m_Exploded = true;
	}

    /// <summary>
    /// Puts the ball back on StartWayPoint with zero speed and the starting direction, restores the
    /// exploding model and colliders, and drops any pending activation. It leaves the ball frozen,
    /// so StartBall is needed before it moves again.
    /// </summary>
    private void Init()
    {
        m_Exploded = true;
        m_ResetBall = false;

        ExplodingObject.ResetObject();

        m_CurrWayPoint = StartWayPoint;
        transform.position = PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint);

        m_WaitingForActivation = m_WaitingForPlatformActivation = false;
        GoingForward = m_GoingForward;
        m_BallSpeed = 0;

        Trigger.SetActive(true);
        Collider.SetActive(true);
    }

	public void StartBall()
	{
		m_Exploded = false;
	}

    /// <summary>
    /// Runs i_FrameDelay fixed steps at once to pre-advance the ball, then freezes it whatever its
    /// earlier state; a delay of zero or less leaves it in place.
    /// </summary>
    public void SetInitPos(int i_FrameDelay)
    {
        m_Exploded = false;

        for (int i = 0; i < i_FrameDelay; i++)
            OnFixedUpdate_Update();

        m_Exploded = true;
    }
	#endregion
	#region Update
	public virtual void OnUpdate_Update ()
	{
        if (GameManager.GameState != eGameState.Playing && GameManager.GameState != eGameState.Finished)
            return;

        if (m_Exploded)
            return;

        // In god mode or while inactive, this check cannot explode the ball; otherwise a ray
        // straight down that hits a collider tagged "Floor" ends the run.
        if(!GameManager.IsGodMode && m_Active)
        {
            Physics.Raycast(transform.position, Vector3.down, out m_HitBelow);
                
            if(m_HitBelow.collider != null && m_HitBelow.collider.tag == "Floor")
            {
                Explode(transform.position);
            }
        }
	}
	#endregion
	#region Fixed Update
	public virtual void OnFixedUpdate_Update ()
	{
		if(m_Exploded)
			return;

        #region Going Right
        // Gravity has pushed the speed below zero, so the ball rolls back on the same segment, and
        // the index is re-anchored so the point behind becomes the target. Example: going forward
        // between points 3 and 4, the index becomes 4 and the ball heads back to 3 at the same
        // magnitude.
        if (m_BallSpeed < 0)
        {
            m_BallSpeed = Mathf.Abs(m_BallSpeed);

            if (GoingForward)
                m_CurrWayPoint++;
            else
                m_CurrWayPoint--;

            GoingForward = !GoingForward;

            if (m_WaitingForActivation)
                setState(true);
        }

        // At either end of the path the direction flips, which keeps the target index within 0 to
        // Count - 1.
        if (GoingForward)
        {
            if (m_CurrWayPoint + 1 > PlatformBehaviour.SplineWayPoints.Count - 1)
                GoingForward = false;
        }
        else if(m_CurrWayPoint - 1 < 0)
        {
            GoingForward = true;
        }

        if (GoingForward)
        {

            // A deferred platform activation fires the first time the ball heads towards a higher
            // waypoint.
            if(m_WaitingForPlatformActivation && PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1).y > PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint).y)
                    AnimatePlatformIn();

            AddGravity(m_CurrWayPoint + 1);


            // Carry the overshoot into the next segment. For example, speed 0.3 with 0.1 left to
            // the next point snaps onto it, then moves 0.2 towards the following one. On the last
            // segment there is no following one, so the ball stops on the last point and bounces.
            if (m_CurrWayPoint + 2 < PlatformBehaviour.SplineWayPoints.Count && Vector3.Distance(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1)) < m_BallSpeed)
            {
                m_DistanceToNextWayPoint = Vector3.Distance(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1));
                transform.position = PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1);
                m_CurrWayPoint++;
                transform.position = Vector3.MoveTowards(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1), m_BallSpeed - m_DistanceToNextWayPoint);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1), m_BallSpeed);
            }

            if (transform.position == PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint + 1))
                m_CurrWayPoint++;

            transform.Rotate(Vector3.forward * RotationSpeed * m_BallSpeed, Space.World);
        }
        else
        {
            if (m_WaitingForPlatformActivation && PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1).y > PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint).y)
                AnimatePlatformIn();

            AddGravity(m_CurrWayPoint - 1);

            // Mirrors the forward branch: the overshoot carries past point m_CurrWayPoint - 1 only
            // when a point before it exists.
            if (m_CurrWayPoint - 2 >= 0 && Vector3.Distance(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1)) < m_BallSpeed)
            {
                m_DistanceToNextWayPoint = Vector3.Distance(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1));
                transform.position = PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1);
                m_CurrWayPoint--;
                transform.position = Vector3.MoveTowards(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1), m_BallSpeed - m_DistanceToNextWayPoint);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1), m_BallSpeed);
            }

            if (transform.position == PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint - 1))
                m_CurrWayPoint--;

            transform.Rotate(Vector3.forward * -RotationSpeed * m_BallSpeed, Space.World);
        }

        // A deferred ResetBall lands here, after this step's movement, so the ball ends the step
        // on its start point.
        if(m_ResetBall)
        {
            Init();
        }
        #endregion
    }

    /// <summary>
    /// The dot with up is positive uphill and negative downhill, so a negative Gravity slows the
    /// ball uphill and speeds it up downhill.
    /// Example: Gravity -0.1 on a 45° descent gives -0.1 × 0.95 × -0.707 × 0.02 ≈ +0.0013 per step.
    /// </summary>
    private void AddGravity(int i_NextWayPoint)
    {
        // The segment from m_CurrWayPoint to i_NextWayPoint sets the slope, and only downhill is
        // the pull scaled by GravityGoingDownPercentage. On a flat segment the dot is zero and the
        // speed is unchanged. Uphill example: Gravity -0.1 on a 45° ascent gives -0.1 × 0.707 ×
        // 0.02 ≈ -0.0014 per step.
        if (PlatformBehaviour.GetTransformedSplinePoint(i_NextWayPoint).y < PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint).y)
        {
            m_BallSpeed += Gravity * GravityGoingDownPercentage * Vector3.Dot(Vector3.up, (PlatformBehaviour.GetTransformedSplinePoint(i_NextWayPoint) - PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint)).normalized) * Time.fixedDeltaTime;
        }
        else
        {
            m_BallSpeed += Gravity * Vector3.Dot(Vector3.up, (PlatformBehaviour.GetTransformedSplinePoint(i_NextWayPoint) - PlatformBehaviour.GetTransformedSplinePoint(m_CurrWayPoint)).normalized) * Time.fixedDeltaTime;
        }
    }

	private void ActivateGravity()
	{
		m_Rigidbody.useGravity = true;
	}
	#endregion
	#region Triggers
	private void OnCollisionEnter(Collision c)
    {
	}

	/// <summary>
	/// Reacts only while Playing and while the ball is active and not frozen.
	/// </summary>
	private void OnTriggerEnter(Collider i_Collider)
    {
        if (GameManager.GameState != eGameState.Playing)
            return;

        if (!m_Active || m_Exploded)
            return;

        switch (i_Collider.tag)
		{
            case "Floor":                

                        // Touching a "Floor" trigger restarts the game instead of going through
                        // Explode.
                        GameManager.RestartGame();
                break;

            case "Diamond":
                GameManager.DiamondPickup();
                break;
		}
	}

	/// <summary>
	/// Unlike entry, there is no game-state check; only the active and freeze flags gate
	/// BallPassed.
	/// </summary>
	private void OnTriggerExit(Collider i_Collider)
    {
        if (!m_Active || m_Exploded)
            return;

        switch (i_Collider.tag)
		{
			case "PassThrough":
				GameManager.BallPassed();
			break;
		}
	}
	#endregion

	#region GameLoop
	public void OnGame_ModeSelection(eGameMode i_GameMode)
	{
	}

	public void OnGame_Start()
	{
	}

	public void OnGame_Reset()
	{
	}

	/// <summary>
	/// Pausing only freezes the ball; its speed, direction and position remain for UnPause to
	/// resume from.
	/// </summary>
	public void OnGame_Pause ()
	{
        StopBall();
	}

	public void OnGame_UnPause ()
	{
        StartBall();
	}

	/// <summary>
	/// Undoes the visual and collider side of Explode, but the ball stays frozen where it exploded.
	/// </summary>
	public void OnGame_Continue ()
	{
        ExplodingObject.ResetObject();
        Trigger.SetActive(true);
        Collider.SetActive(true);
    }

    public void OnGame_OnGamePreOver ()
	{
	}

	public void OnGame_OnGameOver ()
	{
	}
	#endregion

	#region Bomb
	/// <summary>
	/// The trigger and collider go off first so no more trigger events arrive, and the freeze stops
	/// both updates before GameOver runs.
	/// </summary>
	public void Explode (Vector3 i_Center)
	{
        Trigger.SetActive(false);
        Collider.SetActive(false);

		ExplodingObject.Explode(i_Center);

        m_Exploded = true;

		GameManager.GameOver ();
	}
    #endregion

    #region External Public Functions

    /// <summary>
    /// Deactivation is immediate. Without i_Instantly, activation is deferred: the ball shows at
    /// its next turn-around, and the platform animates when the ball next heads uphill.
    /// </summary>
    public void SetState(bool i_Active, bool i_Instantly)
    {
        if (!i_Active)
        {
            setState(i_Active);
        }
        else
        {
            if (i_Instantly)
            {
                setState(i_Active);
                AnimatePlatformIn();
            }
            else
            {
                m_WaitingForActivation = true;
                m_WaitingForPlatformActivation = true;
            }
        }
    }

    /// <summary>
    /// Also cancels a pending ball activation. Activating pops the model from zero to its original
    /// scale over ShowModelDuration; deactivating just hides it.
    /// </summary>
    private void setState(bool i_Active)
    {
        m_Active = i_Active;

        Collider.SetActive(i_Active);
        Trigger.SetActive(i_Active);

        m_WaitingForActivation = false;
        if (i_Active)
        {
            m_BallModel.enabled = i_Active;
            m_BallModel.transform.localScale = Vector3.zero;
            m_BallModel.transform.DOScale(m_BallOriginalScale, ShowModelDuration).SetEase(ShowModelEase);
        }
        else
        {
            m_BallModel.enabled = i_Active;
        }
    }

    private void AnimatePlatformIn()
    {
        // Clearing the flag first makes a deferred platform activation fire only once.
        m_WaitingForPlatformActivation = false;
        PlatformBehaviour.AnimateIn();
    }
    #endregion
}
