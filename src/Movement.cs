/*
 * Holds public move and turn speeds and a transform, with no behaviour.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float moveSpeed;
    public float turnSpeed;
    public Transform tf;
}
