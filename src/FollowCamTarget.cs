using UnityEngine;
using Cinemachine;

public class FollowCamTarget : MonoBehaviour
{
    // Point the virtual camera at whatever is tagged Player now
    public void UpdateFollowTarget()
    {
        GetComponent<CinemachineVirtualCamera>().Follow = GameObject.FindWithTag("Player").transform;
    }
}
