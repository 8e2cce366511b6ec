/*
 * Sets the object's local scale once at Start. The factor depends on the object's own scale, the
 * scale of a "Stretch" object and the scale of each listed parent, multiplied together per axis.
 * One axis is then multiplied by the ratio of the two products, and scaleMin selects which
 * comparison picks that axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class RescaleObject : MonoBehaviour {

	public List<GameObject> ListParentScale;
	public GameObject StretchView;
	public bool scaleMin = true;

	void Awake()
	{
		// Falls back to the first object tagged "Stretch" when none is assigned. If no such object
		// exists, Start leaves that factor out.
		if(StretchView==null)
		{
			StretchView = GameObject.FindGameObjectWithTag("Stretch");
		}
	}
	// Use this for initialization
	void Start () {
		float distX = transform.localScale.x;
		float distY = transform.localScale.y;

		if(StretchView!=null)
		{
			distX *= StretchView.transform.localScale.x;
			distY *= StretchView.transform.localScale.y;
		}

		if(ListParentScale!=null && ListParentScale.Count > 0)
		{
			for(int i=0; i < ListParentScale.Count;i++)
			{
				distX *= ListParentScale[i].transform.localScale.x;
				distY *= ListParentScale[i].transform.localScale.y;
			}
		}
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;

		// Example: with local scale (1,1), a Stretch object at (2,1) and no parents, distX=2 and
		// distY=1. That gives scaleY=1*1/2=0.5 while scaleX stays 1, and the assigned vector is
		// (0.5, 1, 1).
		if(scaleMin)
		{
			if (distX > distY) {
				scaleY = transform.localScale.y * distY / distX;
			} else {
				scaleX = transform.localScale.x * distX / distY;
			}

			transform.localScale = new Vector3(scaleY, scaleX, 1.0f);
		}else{
			if (distX < distY) {
				scaleY = transform.localScale.y * distY / distX;
			} else {
				scaleX = transform.localScale.x * distX / distY;
			}
			
			transform.localScale = new Vector3(scaleY, scaleX, 1.0f);
		}
	}
}
