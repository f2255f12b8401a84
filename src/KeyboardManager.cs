/*
 * Turns Command-key shortcuts and the space bar into static events, so any code can subscribe
 * without a reference to this component. While Enabled is true, Update tests the shortcuts each
 * frame in a fixed order and raises the matching event. It returns after the first hit, so
 * normally one event fires per frame. Only the left Command key counts as the modifier. The letter
 * must go down on this frame while Command is held.
 */
using UnityEngine;

public class KeyboardManager : MonoBehaviour
{
    public delegate void KeyboardAction();
    /// <summary>
    /// These events are static, so a handler added here is called by whichever enabled instance
    /// detects the key.
    /// </summary>
    public static event KeyboardAction SettingsPressed;
    public static event KeyboardAction ZoomOutPressed;
    public static event KeyboardAction ZoomInPressed;
    public static event KeyboardAction PastePressed;
    public static event KeyboardAction OpenPressed;
    public static event KeyboardAction SavePressed;
    public static event KeyboardAction CopyPressed;
    public static event KeyboardAction CutPressed;
    public static event KeyboardAction SpacePressed;
    public static event KeyboardAction ExitPressed;

    public bool Enabled;

    private void Update()
    {
        if (Enabled)
        {
            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.Comma))
            {
                if (SettingsPressed != null)
                    SettingsPressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.O))
            {
                if (OpenPressed != null)
                    OpenPressed();
                return;
            }

            // This branch has no return, so the later checks still run in the same frame. For
            // example, Space can also fire if it went down together with Command+S.
            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.S))
            {
                if (SavePressed != null)
                    SavePressed();
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.C))
            {
                if (CopyPressed != null)
                    CopyPressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.V))
            {
                if (PastePressed != null)
                    PastePressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.X))
            {
                if (CutPressed != null)
                    CutPressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.Equals))
            {
                if (ZoomInPressed != null)
                    ZoomInPressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.Minus))
            {
                if (ZoomOutPressed != null)
                    ZoomOutPressed();
                return;
            }

            if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKeyDown(KeyCode.Q))
            {
                if (ExitPressed != null)
                    ExitPressed();
                return;
            }

            // Space needs no modifier. Because the Command checks come first, Command+O with Space
            // down in the same frame raises only OpenPressed.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (SpacePressed != null)
                    SpacePressed();
                return;
            }
        }
    }
}
