// Stand-in for Cinemachine's virtual camera: only the target it follows.
namespace Cinemachine;

public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform Follow;
}
