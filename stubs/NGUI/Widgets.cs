// Stand-in for NGUI widgets (the host's UI library, not rebuilt): plain components holding what the game
// sets and reads (label text, sprite name, texture, size, colour, panel alpha, input value).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
}

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// This is a plain field, so setting it calls no onChange listener, unlike NGUI's UIInput.
	/// </summary>
	public string value = "";
	public string defaultText = "";
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

// Lays the active children out in a row, cellWidth apart (NGUI's default horizontal arrangement).
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	// Nothing scrolls in the stand-in.
	public void ResetPosition()
	{
	}
}
