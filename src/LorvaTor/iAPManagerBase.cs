namespace LorvaTor
{
    /// <summary>
    /// In-app purchases; iAPHelper buttons tell it whether the purchase is a restore.
    /// </summary>
    public class iAPManagerBase : LifeCycleAttacher, IIAPEvents
    {
        public bool IsRestore;

        public void SetIsRestore(bool i_IsRestore)
        {
            IsRestore = i_IsRestore;
        }
    }
}
