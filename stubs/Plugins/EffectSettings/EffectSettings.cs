// Stands in for EffectSettings of the effects asset: holds the effect's target object.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
}
