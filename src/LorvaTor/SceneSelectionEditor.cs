/*
 * Lets the inspector take a scene asset for additive loading and keeps only its name, copied into
 * the AdditiveScene string whenever the object field changes.
 */
using FirebaseWrapper;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace LorvaTor
{
    [System.Serializable]
    public class SceneSelectionEditor
    {
        [Title("Scene Selector")]
        [InfoBox("Make sure you've added Index scene to Build Settings!", "IsOnlyOneSceneAddedToBuildSettings", InfoMessageType = InfoMessageType.Error)]
        [OnValueChanged("saveAdditiveSceneName")]
        [SerializeField]
        public Object AdditiveSceneObj;

        [HideInInspector] [OdinSerialize] [SerializeField]
        public string AdditiveScene;

        public bool IsOnlyOneSceneAddedToBuildSettings()
        {
            return false;
        }

        private void saveAdditiveSceneName()
        {
            // Clearing the object field leaves the previously saved name in AdditiveScene.
            if (AdditiveSceneObj != null)
                AdditiveScene = AdditiveSceneObj.name;
        }



    }
}
