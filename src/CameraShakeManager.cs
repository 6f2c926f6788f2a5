using Cinemachine;
using UnityEngine;

/// <summary>
/// Shakes the camera through the impulse source it is handed; the one in the game scene is reached
/// through instance.
/// </summary>
public class CameraShakeManager : MonoBehaviour
{
    public static CameraShakeManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void CameraShake(CinemachineImpulseSource impulseSource)
    {
        impulseSource.GenerateImpulse();
    }
}
