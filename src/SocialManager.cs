/*
 * Concrete social manager that keeps the base class's empty hooks unchanged.
 */
using UnityEngine;
using LorvaTor;

public class SocialManager : SocialManagerBase
{
}
