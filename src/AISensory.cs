using UnityEngine;

public class AISensory : MonoBehaviour
{
    public static GameObject target;  // The body that enemies sense
}
