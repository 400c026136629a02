using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorvaTor
{
    public static class ExtensionMethods
    {
        #region Delegates

        /// <summary>
        /// Invokes the action, if there is one.
        /// </summary>
        public static void InvokeSafe(this Action i_Action)
        {
            i_Action?.Invoke();
        }

        public static void InvokeSafe<T>(this Action<T> i_Action, T i_Value)
        {
            i_Action?.Invoke(i_Value);
        }

        public static void InvokeSafe(this UnityEvent i_Event)
        {
            i_Event?.Invoke();
        }

        /// <summary>
        /// Adds the listener to the button's click, unless it is null.
        /// </summary>
        public static void AddListener(this Button i_Button, UnityAction i_Action)
        {
            if (i_Action != null)
            {
                i_Button.onClick.AddListener(i_Action);
            }
        }

        #endregion

        #region Transform

        /// <summary>
        /// The descendant with that name at any depth, nearest levels first (inactive ones too), or
        /// null.
        /// </summary>
        public static Transform FindDeepChild(this Transform i_Parent, string i_Name)
        {
            Queue<Transform> transforms = new Queue<Transform>();
            transforms.Enqueue(i_Parent);

            while (transforms.Count > 0)
            {
                Transform current = transforms.Dequeue();

                for (int i = 0; i < current.childCount; i++)
                {
                    Transform child = current.GetChild(i);

                    if (child.name == i_Name)
                    {
                        return child;
                    }

                    transforms.Enqueue(child);
                }
            }

            return null;
        }

        /// <summary>
        /// The component of the descendant with that name, or null.
        /// </summary>
        public static T FindDeepChild<T>(this Transform i_Parent, string i_Name) where T : Component
        {
            Transform child = i_Parent.FindDeepChild(i_Name);
            return child == null ? null : child.GetComponent<T>();
        }

        #endregion

        #region Collections

        public static void ForEachIfNotNull<T>(this IEnumerable<T> i_Items, Action<T> i_Action)
        {
            foreach (T item in i_Items)
            {
                if (item != null)
                {
                    i_Action(item);
                }
            }
        }

        /// <summary>
        /// A new list with the same items.
        /// </summary>
        public static List<T> Clone<T>(this List<T> i_List)
        {
            return new List<T>(i_List);
        }

        #endregion

        #region Debug

        public static void ShowDebugErrorIfNull<T>(T i_Object, string i_ObjectName, string i_FuncName, string i_VarName)
        {
            if (i_Object == null)
            {
                Debug.LogErrorFormat("{0}-{1}(): {2} is null", i_ObjectName, i_FuncName, i_VarName);
            }
        }

        #endregion
    }
}
