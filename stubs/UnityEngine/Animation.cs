// Stand-in for the Unity engine: Animator and RuntimeAnimatorController. Nothing is animated: the animator
// holds its controller, speed, the state last played and the triggers set and not yet reset.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        // Immutable, so an animator copied by Instantiate never shares changes with its original.
        ImmutableHashSet<string> triggers = ImmutableHashSet<string>.Empty;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string stateName { get; private set; }  // not Unity's: the state Play was last given

        public void SetTrigger(string name) => triggers = triggers.Add(name);
        public void ResetTrigger(string name) => triggers = triggers.Remove(name);

        // As in Unity, GetBool on a trigger tells whether it is set.
        public bool GetBool(string name) => triggers.Contains(name);

        public void Play(string stateName) => this.stateName = stateName;

        // Back to the controller's default state with no triggers set.
        public void Rebind()
        {
            triggers = ImmutableHashSet<string>.Empty;
            stateName = null;
        }
    }
}
