/*
 * Tells iAPManager whether the purchase flow is a restore, based on this component's IsRestore
 * flag, each time the Button on the same GameObject is clicked. SetRefs finds the Button once and
 * is called both on Init and on editor Reset. The late enable and disable hooks add and remove the
 * listener in pairs, so it is registered once for each enable.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.Serialization;
using LorvaTor;

public class iAPHelper : LateBehaviour
{
    public bool IsRestore;
    
    #region Odin Serialized Fields

    [ReadOnly, ShowInInspector, OdinSerialize]
    private Button m_Button;

    #endregion Odin Serialized Fields

    #region Odin Buttons

    [Button]
    public void SetRefs()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
    }

    #endregion Odin Buttons

    #region MonoBehaviour Methods

    protected override void Init()
    {
        SetRefs();
    }

    protected override void Late_OnEnable()
    {
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(onPurchaseClicked);
        }
    }

    protected override void Late_OnDisable()
    {
        if (m_Button != null)
        {
            m_Button.onClick.RemoveListener(onPurchaseClicked);
        }
    }

    #endregion MonoBehaviour Methods

    private void onPurchaseClicked()
    {
        iAPManager.SetIsRestore(IsRestore );
    }
    
    private void Reset()
    {
        SetRefs();
    }
}
