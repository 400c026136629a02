/*
 * Provides Instance for SerializedMonoBehaviour singletons by finding an existing object of T
 * rather than creating one, then caching it under a lock. The static fields exist separately for
 * each T. Once OnApplicationQuit has set the quit flag, Instance returns null during play, and
 * Awake clears that flag again.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace LorvaTor
{
	public class Singleton<T> : 
	SerializedMonoBehaviour where T : SerializedMonoBehaviour
	{
		private static object _lock = new object();
		protected static bool applicationIsQuitting = false;
		private static T _instance;
		public static T Instance
		{
			get
			{
				if (applicationIsQuitting && Application.isPlaying)
				{
					Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
						"' already destroyed on application quit." +
						" Won't create again - returning null.");
					return null;
				}

				lock (_lock)
				{
					if (_instance == null)
					{
						// FindObjectsOfTypeAll also returns assets and inactive objects; with
						// several matches, the last one whose GameObject has a scene name wins, so
						// prefab assets are skipped.
						var objects = Resources.FindObjectsOfTypeAll(typeof(T));
						if (objects.Length >= 0)
						{
							if (objects.Length == 1)
							{
								// A single match is taken without the scene-name check.
								_instance = (T) objects[0];
							}
							else
							{
								foreach (var o in objects)
								{
									var instance = (T)o;
									if (!string.IsNullOrEmpty(instance.gameObject.scene.name))
									{
										_instance = instance;
									}
								}
							}
						}
					}

					// If no match qualifies, _instance stays null and the search repeats on the
					// next access.
					return _instance;
				}
			}
		}

		public void OnApplicationQuit()
		{
			applicationIsQuitting = true;
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void Awake()
		{
			applicationIsQuitting = false;
		}
	}
}
