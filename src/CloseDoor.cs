using UnityEngine;

public class CloseDoor : MonoBehaviour
{
}
