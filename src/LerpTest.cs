/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing yet.
 */
using UnityEngine;


/// <summary>
/// Lerp、Distance、MoveTowards、速度の関係の検証
/// </summary>
public class LerpTest : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
