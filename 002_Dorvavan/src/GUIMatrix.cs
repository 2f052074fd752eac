/*
 * A GUI scale of screen height over 640, clamped to 0–1.5. For example, 480 px gives 0.75, and 960
 * or 1280 px give 1.5.
 */
using UnityEngine;

public static class GUIMatrix {
	
	private static Matrix4x4 _matrix = Matrix4x4.identity;

	public static Matrix4x4 matrix {
		get {
			// Rebuilt on every read from the current screen height, scaling x and y equally and
			// leaving z at 1.
			_matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * scale, 1f * scale, 1f));
			return _matrix;
		}
	}

	public static float scale {
		
		get {
			return Mathf.Clamp( Screen.height / 640f, 0f, 1.5f);
		}
		
	}
	
}
