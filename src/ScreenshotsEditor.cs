/*
 * Declares an empty serializable class with no fields or behaviour.
 */
using Sirenix.OdinInspector;
using FirebaseWrapper;
using LorvaTor;
using UnityEngine;

[System.Serializable]
public class ScreenshotsEditor
{
}
