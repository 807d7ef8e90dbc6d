// Stand-in for the PuppetMaster ragdoll asset (RootMotion.Dynamics): the pin weight and state the scripts set, no physics.
namespace RootMotion.Dynamics
{
    public class PuppetMaster : UnityEngine.MonoBehaviour
    {
        public enum State { Alive, Dead }

        public float pinWeight = 1f;
        public State state;
    }
}
