/*
 * Runs the ring of platforms laid out at fixed angles around this object, along with the middle
 * section, the balls and an optional back-and-forth swing of the whole assembly. Each RotateMiddle
 * call turns the middle section to the previous active platform in list order. Completing a level
 * starts a chain of tweens and delayed calls. The balls stop, a black hole grows, and the assembly
 * shrinks and drops. Everything is then reset and regrown, even-indexed platforms return, and
 * after a pause the next level starts. Tween ids let resets cancel running rotations before
 * positions are set directly.
 */
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class PlatformsManager : LifeCycleAttacher, ICoreLoopEvents, IGameLoopEvents
{
    public int FirstPlatform = 2;
    /// <summary>
    /// Ball i is given i times this value in SetInitPos, for example 0, 100 and 200 for three
    /// balls.
    /// </summary>
    public int BallsFrameDelay = 100;
    public float AngleBetweenPlatforms = 40;
    public List<PlatformBehaviour> Platforms = new List<PlatformBehaviour>();
    public float RotationDuration = 0.2f;
    /// <summary>
    /// Both Vector2 ranges are used as min (x) and max (y) for Random.Range.
    /// </summary>
    public Vector2 MainPlatformIdleTime = new Vector2(2, 5);
    public Vector2 MainPlatformRotationDuration = new Vector2(2, 4);
    public float MainPlatformRotationAngle = 40;

    private int m_currPlatform;
    /// <summary>
    /// Reads wrap with modulo. A write of -1 is mapped to the last index: with 9 platforms, 9 - 2 -
    /// (-1) = 8.
    /// </summary>
    private int m_CurrPlatform
    {
        get => m_currPlatform % Platforms.Count;
        set
        {
            if (value < 0)
            {
                m_currPlatform = Platforms.Count - 2 - value;
                return;
            }
            m_currPlatform = value;
        }
    }

    /// <summary>
    /// When false, StartMainPlatform leaves the assembly still and schedules no swing.
    /// </summary>
    public bool RotatePlatform;
    public BallBehaviour[] Balls;
    public Transform MiddleSection;
    [ReadOnly]
    public bool m_IsRotating;
    public Ease MainPlatformRotationEase;
    /// <summary>
    /// Direction of the next swing, flipped on every RotateMainPlatform call.
    /// </summary>
    private bool m_GoForward = true;
    [Header("Drop Anim")]
    public float DropAnimFinalYPos = -1.129f;
    public float DropAnimDuration = 0.5f;
    public float BlackHoleAnimDuration = 0.25f;
    public float BlackHoleScale = 0.25f;
    [Header("Black Hole")]
    public Transform BlackHole;
    /// <summary>
    /// Captured on awake as the size the black hole grows back to, since Init then collapses it to
    /// zero.
    /// </summary>
    private Vector3 m_BlackHoleOriginalScale;
    public Ease DropAnimEase;

    public virtual void OnCoreLoop_Awake()
    {
        // This has to happen before Init, which sets the black hole scale to zero.
        m_BlackHoleOriginalScale = BlackHole.localScale;
        Init();
    }

    public virtual void OnCoreLoop_Start() => SetBallsInitPos();

    public virtual void OnCoreLoop_End() { }

    public virtual void OnCoreLoop_Reset()
    {
        Init();
        SetBallsInitPos();
    }

    private void Init()
    {
        m_IsRotating = false;
        m_GoForward = true;
        BlackHole.localScale = Vector3.zero;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        for (int i = 0; i < Platforms.Count; i++)
        {
            // Platform i is placed at i times the spacing around Y: with 40 degrees, that is 0,
            // 40, 80 and so on.
            Platforms[i].transform.localRotation = Quaternion.Euler(0, i * AngleBetweenPlatforms, 0);
        }

        DeactivateAllPlatforms();
        ResetMainPlatform();
    }

    /// <summary>
    /// Disable every odd-indexed platform, optionally reactivating the even-indexed ones
    /// </summary>
    public void DeactivateAllPlatforms(bool i_ReactivateInitials = false)
    {
        for (int i = 0; i < Platforms.Count; i++)
        {
            // Odd indexes are always switched off. Even indexes are left as they are unless
            // reactivation is requested.
            if (i % 2 != 0)
            {
                Platforms[i].SetState(false);
                continue;
            }

            if (i_ReactivateInitials)
            {
                Platforms[i].SetState(true, true);
            }
        }
        if (i_ReactivateInitials)
        {
            SetBallsInitPos();
        }

        ResetMiddleSection();
    }

    private void ResetMiddleSection()
    {
        // The middle section restarts aligned with the FirstPlatform index.
        m_CurrPlatform = FirstPlatform;
        // The running turn is killed first so it cannot keep adding rotation after the snap below.
        DOTween.Kill(DOTweenIDs.MiddleSectionRotation); //Avoid doing a tween on a destroyed object - reset anim
        m_IsRotating = false;
        MiddleSection.transform.rotation = Platforms[m_CurrPlatform].transform.rotation;
    }

    public void StartBalls(bool i_InitPos = false)
    {
        if (i_InitPos)
            SetBallsInitPos();

        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].StartBall();
        }
    }

    private void SetBallsInitPos()
    {
        ResetBalls(true);
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].SetInitPos(i * BallsFrameDelay);
        }
    }

    public void StopBalls()
    {
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].StopBall();
        }
    }

    private void ResetBalls(bool i_Instantly = false)
    {
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].ResetBall(i_Instantly);
        }
    }

    public void StartMainPlatform()
    {
        if (RotatePlatform)
        {
            ResetMainPlatform();
            // The first swing waits a random idle time. Sharing the CameraRotation id lets
            // ResetMainPlatform cancel both this pending call and any swing tween.
            DOVirtual.DelayedCall(Random.Range(MainPlatformIdleTime.x, MainPlatformIdleTime.y), RotateMainPlatform).SetId(DOTweenIDs.CameraRotation);
        }
    }

    private void ResetMainPlatform()
    {
        DOTween.Kill(DOTweenIDs.CameraRotation); //Avoid doing a tween on a destroyed object - reset anim
        // Centres the swing range, e.g. with 40 and 40 the platform rests at -60 and swings
        // between -60 and -20, starting forward.
        m_GoForward = true;
        transform.rotation = Quaternion.Euler(0, -AngleBetweenPlatforms - MainPlatformRotationAngle * 0.5f, 0);
    }

    private void RotateMainPlatform()
    {
        if(m_GoForward)
        {
            // Rotation is relative, by +angle around Y. OnComplete schedules the next call after a
            // random idle, so swings repeat until the id is killed.
            transform.DORotate(Vector3.up * MainPlatformRotationAngle, Random.Range(MainPlatformRotationDuration.x, MainPlatformRotationDuration.y), RotateMode.FastBeyond360).SetRelative(true).SetEase(MainPlatformRotationEase).SetId(DOTweenIDs.CameraRotation).OnComplete(() =>
            {
                DOVirtual.DelayedCall(Random.Range(MainPlatformIdleTime.x, MainPlatformIdleTime.y), RotateMainPlatform).SetId(DOTweenIDs.CameraRotation);
            });
        }
        else
        {
            transform.DORotate(Vector3.up * -MainPlatformRotationAngle, Random.Range(MainPlatformRotationDuration.x, MainPlatformRotationDuration.y), RotateMode.FastBeyond360).SetRelative(true).SetEase(MainPlatformRotationEase).SetId(DOTweenIDs.CameraRotation).OnComplete(() =>
            {
                DOVirtual.DelayedCall(Random.Range(MainPlatformIdleTime.x, MainPlatformIdleTime.y), RotateMainPlatform).SetId(DOTweenIDs.CameraRotation);
            });
        }

        // The flip happens right after the tween is started, so the next call swings the opposite
        // way and returns the assembly to its rest angle.
        m_GoForward = !m_GoForward;
    }

    public void RotateMiddle()
    {
        // Taps during a turn are ignored, not queued.
        if (m_IsRotating)
            return;

        m_IsRotating = true;
        SetNextPlatform();

        float turnAngle = Vector3.Angle(Platforms[m_CurrPlatform].transform.forward, MiddleSection.forward);
        // Vector3.Angle is 0 to 180, so taking the smaller of the angles to the forward and
        // backward directions keeps the turn at most 90 degrees. A 130-degree gap becomes a
        // 50-degree turn.
        if (turnAngle > Vector3.Angle(Platforms[m_CurrPlatform].transform.forward, -MiddleSection.forward))
        {
            turnAngle = Vector3.Angle(Platforms[m_CurrPlatform].transform.forward, -MiddleSection.forward);
        }

        // LocalAxisAdd adds -turnAngle to the current local rotation, so the turn always goes the
        // same direction around Y.
        MiddleSection.DOLocalRotate(Vector3.up * -turnAngle, RotationDuration, RotateMode.LocalAxisAdd).SetId(DOTweenIDs.MiddleSectionRotation).OnComplete(() =>
        {
            m_IsRotating = false;
        });
    }

    private void SetNextPlatform()
    {
        // Steps back one index at a time, up to Count steps, until an active platform is found. If
        // none are active, it ends back at the starting index after a full loop.
        for (int i = 0; i < Platforms.Count; i++)
        {
            m_CurrPlatform--;
            if (Platforms[m_CurrPlatform].Active)
                break;
        }
    }

    public void ActivateNewPlatform()
    {
        // Turns on the first inactive platform in list order. Nothing changes if all are active.
        for (int i = 0; i < Platforms.Count; i++)
        {
            if (!Platforms[i].Active)
            {
                Platforms[i].SetState(true);
                return;
            }
        }
    }

    public void LevelComplete()
    {
        GameManager.IsPlaying = false;
        StopBalls();
        BlackHole.DOScale(m_BlackHoleOriginalScale, BlackHoleAnimDuration);
        // The drop starts at 75% of the black hole growth, for example 0.1875 s when that takes
        // 0.25 s.
        DOVirtual.DelayedCall((BlackHoleAnimDuration) * 0.75f, DropAnim);
    }

    private void DropAnim()
    {
        // Scaling lasts 0.2 s longer than the move, which starts 0.2 s late, so both finish
        // together.
        transform.DOScale(BlackHoleScale, DropAnimDuration + 0.2f).SetEase(DropAnimEase);
        transform.DOMoveY(DropAnimFinalYPos, DropAnimDuration).SetEase(DropAnimEase).SetDelay(0.2f).OnComplete(ResetAnim);
    }

    private void ResetAnim()
    {
        // The reset shrinks the hole, restores the swing rest pose, turns every platform off and
        // collapses the assembly to zero scale at the origin.
        BlackHole.DOScale(0, BlackHoleAnimDuration);
        ResetMainPlatform();
        for (int i = 0; i < Platforms.Count; i++)
        {
            Platforms[i].SetState(false);
        }
        transform.localScale = Vector3.zero;
        transform.position = Vector3.zero;
        GameManager.ResetDiamond();
        ResetMiddleSection();

        // Regrowth begins once the hole has shrunk, timed by the first platform's show settings,
        // so Platforms must not be empty.
        transform.DOScale(1, Platforms[0].ShowModelDuration).SetDelay(BlackHoleAnimDuration).SetEase(Platforms[0].ShowModelEase);
        // At 75% of the regrowth, even-indexed platforms return and the balls are reset and
        // repositioned. The level restarts 0.5 s later.
        DOVirtual.DelayedCall(BlackHoleAnimDuration + (Platforms[0].ShowModelDuration * 0.75f), () =>
        {
            DeactivateAllPlatforms(true);
            ResetBalls(true);
            SetBallsInitPos();
            DOVirtual.DelayedCall(0.5f, () => { GameManager.StartLevel(); });
        });
    }

    #region GameEventsStuff
    private PlatformBehaviour m_PlatformChosen;

    public void OnGame_ModeSelection(eGameMode i_GameMode) { }

    public void OnGame_Start() { }

    public void OnGame_Reset() { }

    public void OnGame_Pause() { }

    public void OnGame_UnPause() { }

    public void OnGame_Continue()
    {
        // Picks the platform whose ball is closest to the world origin. On ties the earlier
        // platform is kept.
        m_PlatformChosen = Platforms[0];
        for (int i = 1; i < Platforms.Count; i++)
        {
            if(Vector3.Distance(m_PlatformChosen.BallBehaviour.transform.position, Vector3.zero) > Vector3.Distance(Platforms[i].BallBehaviour.transform.position, Vector3.zero))
            {
                m_PlatformChosen = Platforms[i];
            }
        }

        StartBalls();
        
        // The middle section snaps to the chosen platform, repeating ResetMiddleSection's steps
        // with that index instead of FirstPlatform.
        m_CurrPlatform = Platforms.IndexOf(m_PlatformChosen);
        DOTween.Kill(DOTweenIDs.MiddleSectionRotation); //Avoid doing a tween on a destroyed object - reset anim
        m_IsRotating = false;
        MiddleSection.transform.rotation = Platforms[m_CurrPlatform].transform.rotation;
    }

    public void OnGame_OnGamePreOver() { }

    public void OnGame_OnGameOver() { }
    #endregion
}
