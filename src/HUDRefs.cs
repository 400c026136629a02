/*
 * Holds the HUD's button, text and image references and registers itself with HUDManager during
 * initialization. SetRefs fills the fields by searching the object's descendants for fixed child
 * names, so the hierarchy names must match those strings. OnInit_Init stores this instance in the
 * static HUDManager.HUDRefs, so other code reading that field sees whichever HUDRefs ran it last.
 */
using UnityEngine;
using UnityEngine.UI;
using LorvaTor;
using Sirenix.OdinInspector;

public class HUDRefs : LifeCycleAttacher, IInitializationEvents
{
    [NotNull][ReadOnly] public ExtendedButton Input;
    [NotNull][ReadOnly] public ExtendedButton Pause;
    [NotNull][ReadOnly] public Text PreviousLevel;
    [NotNull][ReadOnly] public Text NextLevel;
    [NotNull][ReadOnly] public Text Passthroughs;
    [NotNull][ReadOnly] public Image ProgressImage;
    [NotNull][ReadOnly] public Text DiamondText;
    public Transform HUDParent;

    protected override int GetExecutionOrder()
    {
        return -400;
    }
    
    
    public virtual void OnInit_AppLaunch()
    {
    }

    public virtual void OnInit_Init()
    {
        // Publishes this instance through HUDManager's static field; nothing here clears it again.
        HUDManager.HUDRefs = this;
    }
    
    
    /// <summary>
    /// Odin inspector button for filling the references in the editor; renaming any searched child
    /// leaves its field unassigned.
    /// </summary>
    [Button]
    public void SetRefs()
    {
        Input = transform.FindDeepChild<ExtendedButton>("Input Button");
        Pause = transform.FindDeepChild<ExtendedButton>("Pause Button");
        PreviousLevel = transform.FindDeepChild<Text>("Previous Level");
        NextLevel = transform.FindDeepChild<Text>("Next Level");
        Passthroughs = transform.FindDeepChild<Text>("Passthroughs");
        ProgressImage = transform.FindDeepChild<Image>("Progress Image");
        DiamondText = transform.FindDeepChild<Text>("Diamond Text");
    }
}
