/*
 * Builds a horizontal strip of announcement labels from an ANC object and slides it back and
 * forth. Update moves the container by speed times frame time and reverses direction when x rises
 * above 0 or falls below -width.
 */
using UnityEngine;

using com.ixtaro.sicbo.scripts;

using com.ixtaro.unity.utils;
public class MessageContainer : MonoBehaviour {
	public static MessageContainer Instance;
	public GameObject PrfMessThongBao;
	public float width;
	public float textOfset = 200;
	public float speed = 50;
	int director = 1; //Chạy theo hướng nào 
	void Awake()
	{
		Instance = this;

	}
		 

	void Update () 
	{
		this.transform.localPosition += new Vector3(director*speed*Time.deltaTime,0,0);
		if(this.transform.localPosition.x > 0)
			director = -1;
		if(this.transform.localPosition.x < -width)
			director = 1;
	}
	public void SetMessageData(PackageSender.ANCObject ancObject)
	{
		// Old labels are removed first, even when the new data is null or empty. In that case
		// width keeps its previous value.
		UnityUtils.DestroyAllChildren(this.gameObject);
		if(ancObject != null && ancObject.data != null && ancObject.data.Length > 0)
		{
			width = 0;
			for(int i=0;i<ancObject.data.Length;i++)
			{
				GameObject g = GameObject.Instantiate(PrfMessThongBao,Vector3.zero, Quaternion.identity) as GameObject;
				MessageRunner mr = g.GetComponent<MessageRunner>();
				mr.SetData(ancObject.data[i]);

				g.transform.parent = this.transform;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3(width,0,0);
				// Each label starts where the previous one ended plus textOfset, and the final gap
				// is then removed. For example, labels 300 and 400 wide with offset 200 give 500 +
				// 600 - 200 = 900.
				width+=g.GetComponent<UILabel>().width + textOfset;
			}
			width -= textOfset;
		}
		

	}
}
