/*
 * Holds one static cursor flag. Setting MouseLocked to true hides and locks the cursor, false
 * shows and frees it, and reading it returns the last value set.
 */
using UnityEngine;

public static class MouseLock 
{
    private static bool mouseLocked;

    public static bool MouseLocked
    {
        get { return MouseLock.mouseLocked; }
        set
        {
            MouseLock.mouseLocked = value;
            Cursor.visible = !value;
            if (Cursor.visible)
                Cursor.lockState = CursorLockMode.None;
            else
                Cursor.lockState = CursorLockMode.Locked;
        }
    }
}
