/*
 * Holds two table objects and exposes the last instance that ran Awake statically.
 */
using UnityEngine;
public class LsDoiquaScripts : MonoBehaviour
{
	public GameObject tblVatpham;
	public GameObject tblThecao;
	
	public static LsDoiquaScripts Instance;
	
	void Awake()
	{
		Instance = this;
	}
}
