/*
 * Adds a restart key and a relay for input-down to the shared input handling.
 */
using UnityEngine;
using LorvaTor;

public class InputManager : InputManagerBase
{
    
    public override void OnUpdate_Update()
    {
        // Keeps the base behaviour: Escape handling and the mouse state machine.
        base.OnUpdate_Update();
        
        // R restarts only during play.
        if (Input.GetKeyDown(KeyCode.R) && GameManager.IsPlaying)
        {
            GameManager.RestartGame();
        }
    }

    public void InputDown()
    {
        GameManager.InputDown();
    }
}
