/*
 * An empty subclass that takes all purchase behavior from iAPManagerBase.
 */
using LorvaTor;

public class iAPManager : iAPManagerBase
{
}
