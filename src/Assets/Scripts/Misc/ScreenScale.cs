/*
 * Scales GUI drawing against a 640-by-960 reference layout: the scale factors come from the
 * current screen size, and OnGUI installs a uniform, width-based scale matrix as GUI.matrix.
 */
using UnityEngine;

public class ScreenScale : MonoBehaviour {
	
	public static Vector3 getGUIScaleVector() {
		return new Vector3(Screen.width / 640.0f, Screen.width / 640.0f, 1);
	}

	public static float getGUIScaleCoefficientX() {
		return Screen.width / 640.0f;
	}
	
	public static float getGUIScaleCoefficientY() {
		return Screen.height / 960.0f;
	}
	
	public static Matrix4x4 restoreMatrix()
	{
		return Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
	}
	
	public static Matrix4x4 scaleMatrix()
	{
		return translationScaleMatrix (new Vector3 (0, 0, 0));
	}
	
	
	public static Matrix4x4 translationScaleMatrix(Vector3 v)
	{
		return translationScaleMatrix (v, getGUIScaleVector ());
	}
	
	public static Matrix4x4 translationScaleMatrix(Vector3 tv, Vector3 sv)
	{
		return Matrix4x4.TRS(tv, Quaternion.identity, sv);
	}
	
	public static float getConvHeight()
	{
		// Reduces to height*640/width, the reference height that keeps the screen's aspect at
		// width 640; a 1080x1920 screen gives 1920*640/1080 ≈ 1137.8.
		return 960 * (getGUIScaleCoefficientY() / getGUIScaleCoefficientX()); 
	}
	
	public static void OnStart()
	{
		Screen.SetResolution(640, (int)getConvHeight(), true);
	}
	
	public static void OnGUI()
	{
		GUI.matrix = ScreenScale.scaleMatrix();
	}
}
