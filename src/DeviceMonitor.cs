using UnityEngine;

public static class DeviceMonitor
{
    /// <summary>
    /// Raises the frame rate while an effect plays, so that it animates smoothly.
    /// </summary>
    public static void highFPS()
    {
        Application.targetFrameRate = 60;
    }
}
