/*
 * Registers each enabled information object in a shared static list and removes it when disabled.
 * OnEnable also builds numberID from the object's name, one digit per character.
 */
using System.Collections.Generic;
using UnityEngine;



public abstract class InformationObjectBase : MonoBehaviour
{
	public static List<InformationObjectBase> InformationObjects = new List<InformationObjectBase>();

	[SerializeField][Tooltip("The string that will be displayed with the reticle")]
	private string information;
	public string Information
	{  get { return information; }}

	[SerializeField][Tooltip("The transform the reticle track")]
	private Transform reticleAnchor;
	public Transform ReticleAnchor
	{  	get { return reticleAnchor; }
		set { reticleAnchor = value; }
	}


	private string numberID;
	public string NumberID {get{return numberID;}}
	public float overrideDistance = -1f;


	void OnEnable () 
	{
		InformationObjects.Add(this);
		
		// Each character becomes its code modulo 10 as a digit: for the name "Ab", 65 gives 5 and
		// 98 gives 8, so numberID is "58".
		numberID = "";
		for (int i = 0; i < name.Length; i++)
		{
			int ascii = name[i];
			ascii = (ascii % 10) + '0';
			numberID += (char)ascii;
		}
	}

	void OnDisable () 
	{
		InformationObjects.Remove(this);
	}

	
	
	public abstract void Activate	();
	public abstract void Deactivate	();

}
