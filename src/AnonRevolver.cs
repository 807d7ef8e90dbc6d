/*
 * Empty state machine behaviour with no callbacks, so attaching it adds nothing.
 */
using UnityEngine;

public class AnonRevolver : StateMachineBehaviour
{
    
}
