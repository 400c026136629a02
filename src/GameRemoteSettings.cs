/*
 * Empty subclass of the shared remote-settings base, adding no members.
 */
using LorvaTor;

public class GameRemoteSettings : GameRemoteSettingsBase
{
}
