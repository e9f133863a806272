/*
 * Empty PropertyAttribute; GroundPropertyParent marks its groundEffectCategory field with it.
 */
using UnityEngine;

namespace ValriNex
{
    public class GroundEffectCategoryAttribute : PropertyAttribute
    {
    }
}
