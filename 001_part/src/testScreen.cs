/*
 * Draws a box next to each current touch, labelled with its screen coordinates.
 */
using UnityEngine;

[System.Serializable]
public class testScreen : MonoBehaviour
{
    public virtual void OnGUI()
    {
        int i = 0;
        Touch[] touches = Input.touches;
        int l = touches.Length;
        while (i < l)
        {
            // Touch y grows upward but GUI y grows downward, so Screen.height minus y flips it;
            // the box sits 50 px right, 20 px below.
            GUI.Box(new Rect(touches[i].position.x + 50, Screen.height - touches[i].position.y + 20F, 100F, 40F), "X:" + touches[i].position.x + "- Y: " + touches[i].position.y);
            i++;
        }
    }
}
