// Stand-in for Odin Inspector (Sirenix.OdinInspector): inspector attributes (no behaviour) and its base classes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Only Info and Error exist here, so Info is 0; Odin's enum also has None and Warning, with
    /// Info at 1.
    /// </summary>
    public enum InfoMessageType { Info, Error }

    /// <summary>
    /// Only GUIOnly exists here; Odin's enum has further modes such as FullEditor.
    /// </summary>
    public enum InlineEditorModes { GUIOnly }

    public enum InlineEditorObjectFieldModes { CompletelyHidden }

    /// <summary>
    /// Odin also offers Centered, Right and Split alignments; only Left exists here.
    /// </summary>
    public enum TitleAlignments { Left }

    /// <summary>A MonoBehaviour whose fields Odin serialises; here a plain MonoBehaviour.</summary>
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    /// <summary>The choices of a [ValueDropdown]: each value with its shown text.</summary>
    public class ValueDropdownList<T> : List<(string Text, T Value)>
    {
        /// <summary>
        /// Entries are (Text, Value) tuples here, unlike Odin, whose list holds
        /// ValueDropdownItem&lt;T&gt; values.
        /// </summary>
        public void Add(T value)
        {
            Add(value?.ToString(), value);
        }

        public void Add(string text, T value)
        {
            Add((text, value));
        }
    }

    public class ShowInInspectorAttribute : Attribute { }

    public class ReadOnlyAttribute : Attribute { }

    public class HideLabelAttribute : Attribute { }

    public class HideMonoScriptAttribute : Attribute { }

    public class HideReferenceObjectPickerAttribute : Attribute { }

    public class TableListAttribute : Attribute { }

    public class BoxGroupAttribute : Attribute
    {
        public string GroupID;
        public BoxGroupAttribute(string group) { GroupID = group; }
    }

    public class TabGroupAttribute : Attribute
    {
        public string TabName;
        public TabGroupAttribute(string tab) { TabName = tab; }
    }

    public class HorizontalGroupAttribute : Attribute
    {
        public string GroupID;
        public float Width;
        public string Title;
        public HorizontalGroupAttribute(string group, float width = 0) { GroupID = group; Width = width; }
    }

    public class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class InlineButtonAttribute : Attribute
    {
        public string MemberMethod;
        public string Label;
        public InlineButtonAttribute(string action, string label = null) { MemberMethod = action; Label = label; }
    }

    public class LabelTextAttribute : Attribute
    {
        public string Text;
        public LabelTextAttribute(string text) { Text = text; }
    }

    public class OnValueChangedAttribute : Attribute
    {
        public string MethodName;
        public bool IncludeChildren;
        public OnValueChangedAttribute(string methodName, bool includeChildren = false) { MethodName = methodName; IncludeChildren = includeChildren; }
    }

    public class ValueDropdownAttribute : Attribute
    {
        public string MemberName;
        public bool DoubleClickToConfirm;
        public ValueDropdownAttribute(string memberName) { MemberName = memberName; }
    }

    public class PropertyOrderAttribute : Attribute
    {
        public float Order;
        public PropertyOrderAttribute() { }
        public PropertyOrderAttribute(float order) { Order = order; }
    }

    public class TitleAttribute : Attribute
    {
        public string Title;
        public string Subtitle;
        public TitleAlignments TitleAlignment;
        public bool HorizontalLine;
        public bool Bold;
        public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left,
            bool horizontalLine = true, bool bold = true)
        {
            Title = title;
            Subtitle = subtitle;
            TitleAlignment = titleAlignment;
            HorizontalLine = horizontalLine;
            Bold = bold;
        }
    }

    public class InfoBoxAttribute : Attribute
    {
        public string Message;
        public InfoMessageType InfoMessageType;
        public string VisibleIf;
        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info) { Message = message; InfoMessageType = infoMessageType; }
        public InfoBoxAttribute(string message, string visibleIfMemberName) { Message = message; VisibleIf = visibleIfMemberName; }
    }

    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes DrawGUI;
        public InlineEditorObjectFieldModes ObjectFieldMode;
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIOnly) { DrawGUI = inlineEditorMode; }
    }
}
