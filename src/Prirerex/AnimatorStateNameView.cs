/*
 * Looks up state names in a serialized list by regular expression, case-insensitively, by
 * lowercasing both the pattern and each name.
 */
using UnityEngine;

namespace Prirerex
{
  public class AnimatorStateNameView : MonoBehaviour
  {
    [SerializeField]
    string[] mAnimatorStates;
    public string GetStateNameFromPattern(string pattern)
    {
      var regex = new System.Text.RegularExpressions.Regex(pattern.ToLower());
      // Returns the first match in array order, or string.Empty when none matches.
      foreach(var state in mAnimatorStates)
      {
        if(regex.IsMatch(state.ToLower()))
        {
          return state;
        }
      }
      return string.Empty;
    }
    public bool ExistsStateNameFromPattern(string pattern)
    {
      string state = GetStateNameFromPattern(pattern);
      return (string.IsNullOrEmpty(state)==false);
    }
    public string[] animatorStates
    {
      get
      {
        return mAnimatorStates;
      }
    }
  }
}
