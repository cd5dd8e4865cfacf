// Stand-in for the Unity engine: Animator and RuntimeAnimatorController. Nothing is animated: the animator
// holds its controller, speed, the state last played and the triggers set and not yet reset. A controller loaded
// from its placeholder in Resources (a job needs its clip's end, like build_anim's) names the trigger that plays
// its clip and the local scale that the clip's last frame sets; setting that trigger applies that frame at once.
using System.Collections.Immutable;
using System.Text.Json;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal string trigger;
        internal Vector3 lastFrameScale;

        // The placeholder: {"trigger": "...", "localScale": [x, y, z]}.
        internal static RuntimeAnimatorController Read(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement scale = doc.RootElement.GetProperty("localScale");
                return new RuntimeAnimatorController
                {
                    trigger = doc.RootElement.GetProperty("trigger").GetString(),
                    lastFrameScale = new Vector3(scale[0].GetSingle(), scale[1].GetSingle(), scale[2].GetSingle())
                };
            }
        }
    }

    public class Animator : Behaviour
    {
        // Immutable, so an animator copied by Instantiate never shares changes with its original.
        ImmutableHashSet<string> triggers = ImmutableHashSet<string>.Empty;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public string stateName { get; private set; }  // not Unity's: the state Play was last given

        // The controller's own trigger is taken at once, its clip's last frame applied; any other stays set.
        public void SetTrigger(string name)
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.trigger == name)
                transform.localScale = runtimeAnimatorController.lastFrameScale;
            else
                triggers = triggers.Add(name);
        }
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
