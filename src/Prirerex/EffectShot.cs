/*
 * Abstract MonoBehaviour base whose subclasses each supply a Shot method.
 */
using UnityEngine;

namespace Prirerex
{
  public abstract class EffectShot : MonoBehaviour
  {
    public abstract void Shot ();
  }
}
