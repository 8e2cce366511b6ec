// Stand-in for the Unity editor's scene and prefab files: small helpers the scene table (Scenes.cs)
// builds its objects with. Part of the Player, the host's part that Unity plays.
using UnityEngine;

namespace Player
{
	static class Make
	{
		// A new object under parent (a root when parent is null); inactive when active is false.
		public static GameObject Obj(string name, GameObject parent, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent.transform);
			if (!active)
				go.SetActive(false);
			return go;
		}

		// A new child object holding a T.
		public static T Comp<T>(string name, GameObject parent, bool active = true) where T : Component
		{
			GameObject go = Obj(name, parent);
			T c = go.AddComponent<T>();
			if (!active)
				go.SetActive(false);
			return c;
		}

		public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
		{
			UILabel label = Comp<UILabel>(name, parent, active);
			label.text = text;
			return label;
		}

		// A dialog (hidden until ShowDialog): its text, two button labels, tagged "PopUp" for HideDialog_Click.
		public static GameDialog Dialog(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.tag = "PopUp";
			GameDialog dialog = go.AddComponent<GameDialog>();
			dialog.lbInfo = Label("lbInfo", go);
			dialog.lbButtons = new System.Collections.Generic.List<UILabel> { Label("Button1", go), Label("Button2", go) };
			dialog.cbxBox = Comp<CheckBox>("cbxBox", go);
			go.SetActive(false);
			return dialog;
		}

		// A panel that slides in and out (NGUI TweenPosition) and calls target.method when it gets there.
		public static GameObject Mover(string name, GameObject parent, MonoBehaviour target, string method)
		{
			GameObject go = Obj(name, parent);
			TweenPosition tween = go.AddComponent<TweenPosition>();
			tween.from = Vector3.zero;
			tween.to = new Vector3(-1280f, 0f, 0f);
			tween.onFinished.Add(new EventDelegate(target, method));
			return go;
		}

		// A popup that grows from nothing (NGUI TweenScale).
		public static GameObject Popup(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			TweenScale tween = go.AddComponent<TweenScale>();
			tween.from = Vector3.zero;
			tween.to = Vector3.one;
			go.transform.localScale = Vector3.zero;
			return go;
		}

		public static UIPanel Panel(string name, GameObject parent, float alpha = 1f, bool active = true)
		{
			UIPanel panel = Comp<UIPanel>(name, parent, active);
			panel.alpha = alpha;
			return panel;
		}

		// A tab or button whose sprite the code switches.
		public static GameObject Button(string name, GameObject parent, bool active = true)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<UIButton>();
			go.AddComponent<UISprite>();
			if (!active)
				go.SetActive(false);
			return go;
		}
	}
}
