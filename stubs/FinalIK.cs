// Stand-in for Final IK's interaction system (RootMotion.FinalIK): StartInteraction records the
// interaction it is asked to start; no pose is solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector { LeftHand }

    public class InteractionObject : MonoBehaviour { }

    public class InteractionSystem : MonoBehaviour
    {
        public FullBodyBipedEffector effector;
        public InteractionObject interactionObject;

        public bool StartInteraction(FullBodyBipedEffector effector, InteractionObject interactionObject, bool interrupt)
        {
            this.effector = effector;
            this.interactionObject = interactionObject;
            return interactionObject != null;
        }
    }
}
