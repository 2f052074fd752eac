/*
 * One menu entry filled by Menu; status starts true.
 */
namespace Dorvavan
{
	public class MenuInfo {

		public string label;
		public string label_off;
		public string action;
		public MenuItemTypes type;
		public bool status = true;
	
	}
}
