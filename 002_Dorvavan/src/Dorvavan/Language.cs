/*
 * Reads the strings text asset from the current language folder into a map from each child
 * element's name to its inner text.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace Dorvavan
{
public class Language
{
	public readonly Dictionary<string, string> Strings;

	public Language() {

		var xmlText = Resources.Load(AppController.getLangDir() + "/strings", typeof(TextAsset)) as TextAsset;

		var doc = new XmlDocument();
		doc.LoadXml (xmlText.text);
		var strings = doc.LastChild;

		if (strings.Name != "strings")
			Debug.LogError("Failed to load strings.xml");

		var count = strings.ChildNodes.Count;
		Strings = new Dictionary<string, string>();
		
		for (int i = 0; i < count; i++)	{
			var item = strings.ChildNodes.Item(i);
			// Add throws when two elements share a name.
			Strings.Add(item.Name, item.InnerText);
		}
		
	}

}

}
