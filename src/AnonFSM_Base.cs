using UnityEngine;

public class AnonFSM_Base : StateMachineBehaviour
{
}
