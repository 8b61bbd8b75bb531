/*
 * Once this camera has no parent, it turns toward looktarget each frame and is scheduled for
 * destruction three seconds later.
 */
using UnityEngine;

public class actioncamera : MonoBehaviour 
{
	public GameObject looktarget;
	// Use this for initialization
	void Start () 
	{
	}
	
	void Update ()
	{
		if(transform.parent==null)
		{
			var target = Quaternion.LookRotation(looktarget.transform.position-transform.position);
			// With deltaTime as the factor, each frame covers only a small share of the remaining
			// angle, so the turn eases out.
			transform.rotation = Quaternion.Slerp(transform.rotation,target,Time.deltaTime * 1);
			Destroy(gameObject,3);
		}	
	}
}
