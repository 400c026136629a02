/*
 * Registers itself as GameManager.Refs on init, exposing the scene's background light, platform
 * manager and diamond objects.
 */
using LorvaTor;
using UnityEngine;

public class GameManagerRefs : LifeCycleAttacher, IInitializationEvents
{
	public Light BGLight;
    public PlatformsManager PlatformManager;
    public MeshRenderer Diamond;
    public ParticleSystem DiamondParticles;

	public virtual void OnInit_AppLaunch ()
	{
	}

	public virtual void OnInit_Init ()
	{
		GameManager.Refs = this;
	}
}
