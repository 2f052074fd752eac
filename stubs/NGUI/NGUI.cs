// Stand-in for NGUI: the widgets, panels, buttons, tweens and localization that the game's scripts
// call, kept small. Nothing is drawn; a widget keeps its size, text or sprite name.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	/// <summary>One edge anchored to a target: a relative point of it plus an absolute offset.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative) { this.relative = relative; }
		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = (int)absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0), rightAnchor = new AnchorPoint(1), bottomAnchor = new AnchorPoint(0), topAnchor = new AnchorPoint(1);

	public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }
	public void SetAnchor(Transform t)
	{
		leftAnchor.Set(t, 0, 0);
		rightAnchor.Set(t, 1, 0);
		bottomAnchor.Set(t, 0, 0);
		topAnchor.Set(t, 1, 0);
	}

	/// <summary>The stand-in lays nothing out: the anchors stay as they were set.</summary>
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 20;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIPanel : UIRect
{
	public float alpha = 1;
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>Scrolling is not modelled: nothing to reset or to update.</summary>
	public void ResetPosition() { }
	public void UpdateScrollbars(bool recalculateBounds) { }
}

/// <summary>Lays its active children out in one column, top down, by their widget heights.</summary>
public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		float y = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(0, y, 0);
			UIWidget w = t.GetComponent<UIWidget>();
			y -= w != null ? w.height : 0;
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

/// <summary>Clicks come from the console; while this is disabled they are ignored.</summary>
public class UICamera : MonoBehaviour { }

public static class NGUITools
{
	public static float soundVolume { get; set; } = 1;

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Colliders play no part here: the console clicks an object by its path.</summary>
	public static void AddWidgetCollider(GameObject go) { }
}

/// <summary>Brings the object's panel alpha from its value to the target over the duration.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float from, to, duration;
	float elapsed;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = go.GetComponent<UIPanel>().alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		GetComponent<UIPanel>().alpha = Mathf.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
		if (elapsed >= duration) enabled = false;
	}
}

/// <summary>Texts by key from the CSV TextAsset "Localization": KEY,Spanish,Portuguese,English.</summary>
public static class Localization
{
	static string[] languages;
	static readonly Dictionary<string, string[]> rows = new Dictionary<string, string[]>();

	public static string language { get; set; }

	public static string Get(string key)
	{
		if (languages == null)
		{
			string[] lines = ((TextAsset)Resources.Load("Localization", typeof(TextAsset))).text.Replace("\r", string.Empty).Split('\n');
			languages = lines[0].Split(',');
			foreach (string line in lines)
			{
				string[] cells = line.Split(',');
				if (line.Length > 0) rows[cells[0]] = cells;
			}
		}
		string[] row;
		int column = System.Array.IndexOf(languages, language);
		return rows.TryGetValue(key, out row) && column > 0 && column < row.Length ? row[column] : key;
	}
}
