using UnityEngine;

// Holds the screen set-up of the running scene. The UI is laid out at SoftGlobal.SoftWidth x
// SoftHeight (920 x 1566) and the NGUI root scales that layout to the device.
public class ScreenAdapter : MonoBehaviour
{
    // Each scene has its own adapter, so the latest InitScreen wins: the Login one is destroyed
    // when Main loads.
    private static ScreenAdapter m_instance;

    public static ScreenAdapter Singleton()
    {
        return m_instance;
    }

    public void InitScreen()
    {
        m_instance = this;
    }
}
