/*
 * Holds only an empty Init method and no state.
 */
using UnityEngine;
using Prirerex;

using WebAPIResponse;

namespace Game
{
public class WCollectionSacrificeList{
		
	public void Init()
	{
	}
}
}
