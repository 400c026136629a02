/*
 * Menu manager that adds nothing of its own and inherits all behaviour from MenuManagerBase.
 */
using LorvaTor;

public class MenuManager : MenuManagerBase
{
}
