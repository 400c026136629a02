/*
 * Binds a Button's onClick to one method, chosen by name from the EventMethods a subclass
 * supplies, and invokes it on this component by reflection. Awake and OnValidate cache the Button
 * and the child Text. OnEnable and inspector edits of FunctionName run the binding, which relabels
 * both the button and the GameObject with the method name. OnDisable removes the listener again,
 * and only the one listener added here is tracked.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;
using LorvaTor;

/// <summary>
/// This class is used to invoke the selected event method on UI clicks.
/// </summary>
public class ButtonBehaviour : SerializedMonoBehaviour
{
    #region Fields
    
    Button                      m_Button;
    Text                        m_Text;

    #endregion

    #region Class Properties

    /// <summary>
    /// Nothing here assigns it, so subclasses override it; both FunctionNames and the binding read
    /// it.
    /// </summary>
    protected virtual MethodInfo[]             EventMethods            { get; }

    [OnValueChanged             ("onButtonActionChanged", false)]
    [ValueDropdown              ("FunctionNames")]
    public string                       FunctionName;

    /// <summary>
    /// Gets the the UI tap actions functions.
    /// </summary>
    /// <value>The function names.</value>
    ValueDropdownList<string>   FunctionNames
    {
        get
        {
            ValueDropdownList<string> functions = new ValueDropdownList<string>();
            
            EventMethods.ForEach(method => functions.Add(method.Name));

            return functions;
        }
    }

    #endregion

    #region Life Cycle Events

    private void Awake()
    {
        OnValidate();
    }

    /// <summary>
    /// Simulate tap UI clicked.
    /// </summary>
    [Button("Simulate Click")]
    void Click()
    {
        m_Button.onClick.InvokeSafe();
    }

    private void OnValidate()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }

        if (m_Text == null)
        {
            m_Text = GetComponentInChildren<Text>();
        }
    }

    private void OnEnable()
    {
        onButtonActionChanged();
    }

    private void OnDisable()
    {
        removeClickListener();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Holds the delegate added last, so that RemoveListener can be given the same instance.
    /// </summary>
    UnityAction                 m_PrevButtonEvent;

    private void removeClickListener()
    {
        if (m_PrevButtonEvent != null)
        {
            m_Button.onClick.RemoveListener(m_PrevButtonEvent);
        }
    }

    private void onButtonActionChanged()
    {
        MethodInfo foundMethodInfo = EventMethods.FirstOrDefault(method => method.Name == this.FunctionName);

        if (foundMethodInfo != null)
        {
            string actionName = foundMethodInfo.Name;
            m_Text.text = actionName;
            
            name = actionName;

            // Removing first stops a second listener from stacking up when OnEnable or an
            // inspector edit binds again.
            removeClickListener();

            m_PrevButtonEvent = () =>
            {
                // Every argument is null, and reflection passes a zero value for value-type
                // parameters, so OnAds_BannerShown(string, bool) receives null and false.
                foundMethodInfo.Invoke(this, new object[foundMethodInfo.GetParameters().Length]);
            };

            m_Button.onClick.AddListener(m_PrevButtonEvent);
        }
        else
        {
            Debug.LogErrorFormat("ButtonBehaviour not set on GameObject: {0}", name);
        }
    }
    #endregion
}
