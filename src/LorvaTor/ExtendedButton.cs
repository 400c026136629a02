using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// A button that also reports the moment the pointer goes down on it, before the click.
    /// </summary>
    public class ExtendedButton : Button
    {
        public Action onDown;

        public override void OnPointerDown(PointerEventData i_EventData)
        {
            base.OnPointerDown(i_EventData);
            onDown.InvokeSafe();
        }
    }
}
