/*
 * Global access point to the CharacterViewer, set by it once its loading has finished.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test.CV
{
    public static class CVUtil
    {
        public static CharacterViewer cv { get; set; }

        public static void Initialize(CharacterViewer v)
        {
            cv = v;
        }
    }
}
