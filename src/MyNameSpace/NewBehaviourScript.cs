/*
 * Declares an empty MonoBehaviour whose Awake does nothing.
 */
using Prirerex;
using UnityEngine;

namespace MyNameSpace
{
    public class NewBehaviourScript : MonoBehaviour
    {
        private void Awake()
        {
        }
    }
}
