using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace LorvaTor
{
    public static class Utils
    {
        /// <summary>
        /// The Android manifest of the project; its attributes are single-quoted.
        /// </summary>
        private static string AndroidManifestPath => Path.Combine(Application.dataPath, "Plugins", "Android", "AndroidManifest.xml");

        /// <summary>
        /// The function name as logs show it: "Name()".
        /// </summary>
        public static string GetFuncName(string i_FuncName)
        {
            return i_FuncName + "()";
        }

        /// <summary>
        /// Opens the store page of the app on the running platform: Google Play on Android, the App
        /// Store on iPhone, the Google Play web page elsewhere.
        /// </summary>
        public static void OpenUrlStore(string i_AndroidId, string i_iOSId)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    Application.OpenURL("market://details?id=" + i_AndroidId);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    Application.OpenURL("itms-apps://itunes.apple.com/app/id" + i_iOSId);
                    break;
                default:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=" + i_AndroidId);
                    break;
            }
        }

        #region Android Manifest

        /// <summary>
        /// The value of i_Attribute in the manifest element whose text contains i_Match, e.g.
        /// android:value of the meta-data with android:name='applovin.sdk.key'; empty when missing.
        /// </summary>
        public static string FetchAndroidManifestData(string i_Match, string i_Attribute)
        {
            Group value = findAttributeValue(File.ReadAllText(AndroidManifestPath), i_Match, i_Attribute);
            return value == null ? string.Empty : value.Value;
        }

        /// <summary>
        /// Writes i_Value as the value of i_Attribute in the manifest element whose text contains
        /// i_Match.
        /// </summary>
        public static void SaveAndroidManifestData(string i_Value, string i_Match, string i_Attribute)
        {
            string manifest = File.ReadAllText(AndroidManifestPath);
            Group value = findAttributeValue(manifest, i_Match, i_Attribute);

            if (value != null)
            {
                File.WriteAllText(AndroidManifestPath, manifest.Remove(value.Index, value.Length).Insert(value.Index, i_Value));
            }
        }

        /// <summary>
        /// Sets the package attribute of the manifest element.
        /// </summary>
        public static void UpdateAndroidManifestPackageName(string i_Id)
        {
            SaveAndroidManifestData(i_Id, "package='", "package");
        }

        private static Group findAttributeValue(string i_Manifest, string i_Match, string i_Attribute)
        {
            Match element = Regex.Match(i_Manifest, "<[^<>]*" + Regex.Escape(i_Match) + "[^<>]*>");
            Match value = element.Success ? new Regex(Regex.Escape(i_Attribute) + "='([^']*)'").Match(i_Manifest, element.Index, element.Length) : Match.Empty;

            if (!value.Success)
            {
                Debug.LogErrorFormat("Utils: no {0} next to {1} in the Android manifest", i_Attribute, i_Match);
                return null;
            }

            return value.Groups[1];
        }

        #endregion
    }
}
