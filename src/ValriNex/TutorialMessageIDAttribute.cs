using UnityEngine;

namespace ValriNex{
    /// <summary>
    /// Marks a field for tutorial message id editing in the inspector.
    /// </summary>
    public class TutorialMessageIDAttribute : PropertyAttribute {}
}
