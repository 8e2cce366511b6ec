/*
 * Shows one announcement entry as a clickable label. SetData stores the entry, decodes its HTML
 * title and sizes the collider to the label. A click opens the entry's url if there is one;
 * otherwise it sets the lobby's isMessNgang flag and requests the detail by id.
 */
using UnityEngine;

using com.ixtaro.sicbo.scripts;

public class MessageRunner : MonoBehaviour {
	public BoxCollider boxCollider;
	public UILabel lbMessage;
	private PackageSender.ANCData aNCData;

	public void LabelMessage_Click()
	{
		if(!string.IsNullOrEmpty(aNCData.url) && aNCData.url != string.Empty)
		{
			Application.OpenURL(aNCData.url);
		}
		else
		{
			LobbyViewModel.Instance.isMessNgang = true;
			PackageSender.ANCPackageData.SendPackage_DetailAnnounce(aNCData.id);
		}
	}

	public void SetData(PackageSender.ANCData ancData)
	{
		this.aNCData = ancData;
		lbMessage.text = StringClass.HtmlDecode(aNCData.title);
		// Resized after the text is set so the clickable area follows the new label size. The
		// two-argument Vector3 leaves depth at 0.
		boxCollider.size = new Vector3(lbMessage.width,lbMessage.height);
	}


}
