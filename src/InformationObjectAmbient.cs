/*
 * Fades an ambient text UI in or out over one second; the activated flag turns repeated Activate
 * or Deactivate calls into no-ops.
 */
using UnityEngine;

public sealed class InformationObjectAmbient : InformationObjectBase 
{
	[SerializeField] UIAmbientText ui;
	public string header;
	private bool activated;

	void Start()
	{	
		if(!ReticleAnchor)
			Debug.Log("ReticleAnchor==null: "+name);
	}

	public override void Activate()
	{
		if(activated)
			return;

		ui.FadeIn(1f);
		activated = true;
	}

	public override void Deactivate()
	{
		if(!activated)
			return;
		
		ui.FadeOut(1f, false);
		activated = false;
	}


}
