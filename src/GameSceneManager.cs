/*
 * Concrete scene manager that uses the base class's scene handling unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LorvaTor;

[ExecutionOrder(-1)]
public class GameSceneManager : GameSceneManagerBase
{
}
