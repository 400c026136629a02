/*
 * Defines a component holding a table of entries, each with a name, sprite and separate Android
 * and iOS store ids, edited as a table in the Odin inspector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Sirenix.OdinInspector;
using Sirenix.Utilities;


namespace LorvaTor
{
    public class StoreData : SerializedMonoBehaviour
    {
        /// <summary>
        /// Entries read by AboutEditor.PelteNixList.
        /// </summary>
        [TableList]
        public List<PelteNixInfo> PelteNixList = new List<PelteNixInfo>();
    }

    [Serializable]
    public class PelteNixInfo
    {
        public string Name;
        public Sprite Sprite;
        public string AndroidStoreId;
        public string iOSStoreId;
    }

}
