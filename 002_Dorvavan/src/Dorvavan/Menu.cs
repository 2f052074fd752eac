/*
 * Builds the main menu from the current language's menu XML resource, loaded at construction. The
 * document's last child must be the menu element; if it is not, an error is logged and parsing
 * continues. Each child becomes a MenuInfo in document order. Its element name sets the item type,
 * and a button's click attribute becomes its action.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Dorvavan;

namespace Dorvavan {
	public class Menu {
		
		private List<MenuInfo> Items;

		//
		// Constructor
		//
		public Menu () {
			TextAsset txtAsset = Resources.Load(AppController.getLangDir() + "/menu", typeof( TextAsset)) as TextAsset;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(txtAsset.text);
			
			XmlNode theMenu = xmlDoc.LastChild;
			if (theMenu.Name != "menu") {
				Debug.LogError ("Failed to load menu.xml");
			}

			int count = theMenu.ChildNodes.Count;
			
			// Loop through XML and populate data
			Items = new List<MenuInfo> ();
			for (int u = 0; u < count; u++) {
				XmlNode thisXmlNode = theMenu.ChildNodes.Item(u);
				MenuInfo thisItem = new MenuInfo();

				// With more than one child node, the item reads its on and off elements as the two
				// labels; otherwise its whole text becomes the label and label_off is empty.
				if(thisXmlNode.ChildNodes.Count > 1) {
					thisItem.label = thisXmlNode["on"].InnerText;
					thisItem.label_off = thisXmlNode["off"].InnerText;
				} else {
					thisItem.label = thisXmlNode.InnerText;
					thisItem.label_off = string.Empty;
				}

				switch(thisXmlNode.Name) {
				case "button":
					thisItem.type = MenuItemTypes.MENU_BUTTON;
					// A button element without a click attribute throws here.
					thisItem.action = thisXmlNode.Attributes["click"].Value;
					break;
				case "label":
					thisItem.type = MenuItemTypes.MENU_LABEL;
					break;
				// Element names other than the three cases leave type at the enum's default value.
				case "title":
					thisItem.type = MenuItemTypes.MENU_TITLE;
					break;
				}

				Items.Add(thisItem);
			} 
		}

		public List<MenuInfo> GetItems() {
			return Items;
		}

	}

}
