/*
 * Declares three menu item kinds, button, label and title, numbered 0 to 2.
 */
using UnityEngine;

namespace Dorvavan {
    public enum MenuItemTypes
    {
        MENU_BUTTON,
        MENU_LABEL,
        MENU_TITLE
    }
}
