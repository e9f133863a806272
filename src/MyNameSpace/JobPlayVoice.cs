/*
 * Unity component with an empty Awake, so attaching it adds no behaviour.
 */
using UnityEngine;
using Prirerex;

namespace MyNameSpace{
	public class JobPlayVoice : MonoBehaviour {

		void Awake () {
		}
	}
}
