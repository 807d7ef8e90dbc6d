/*
 * Information object that adds only a reticle size setting to the base registration.
 */
using UnityEngine;

public sealed class InformationObjectReticle : InformationObjectBase 
{
	public float reticleSize = 0.5f;


	public override void Activate()
	{
		
	}

	public override void Deactivate()
	{

	}
}
