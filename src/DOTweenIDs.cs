/*
 * Shared integer IDs for tagging DOTween tweens, each a distinct multiple of ten.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenIDs
{
    public static readonly int RingShrink = 10, BackgroundLightAnimID = 20, RestartGameID = 30, MiddleSectionRotation = 40, DiamondSpawn = 50, PassthroughPulse = 60, CameraRotation = 70;
}
