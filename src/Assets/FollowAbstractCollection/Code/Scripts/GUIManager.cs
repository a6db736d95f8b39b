/*
 * Loads textures from the Resources "Textures/" folder. init fills a static list with one texture
 * per GameTexture value, in enum order, and GetTexture indexes that list by casting the enum to
 * int. The string overloads of LoadTexture skip the cache and load by name on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextureManager : MonoBehaviour
{
	/// <summary>
	/// Guards init so that repeated calls don't append a second copy of every texture to the list.
	/// </summary>
	private static bool textureManagerLoaded = false;
	private static List<Texture2D> textureList = new List<Texture2D>();


	#region Resources
	public enum GameTexture {PAUSE_BUTTON};
	#endregion

	private static string GetTextureName(GameTexture id) {
	
		string tex = string.Empty;

		switch(id) {
		case GameTexture.PAUSE_BUTTON:
			tex = "pauseButton";
			break;
		}

		return "Textures/" + tex;
	}
	
	private static void LoadTexture(GameTexture gt) {
		textureList.Add(Resources.Load(GetTextureName(gt)) as Texture2D);
	}


	// Adds all textures as specified in above enums
	public static void init() {

		if(textureManagerLoaded) return;

		foreach(GameTexture gt in Enum.GetValues(typeof(GameTexture)))
			LoadTexture(gt);
		
		textureManagerLoaded = true;
	}
	
	public static Texture2D GetTexture(GameTexture gt) {
		
		// This relies on the enum values being 0..n-1 in declaration order, which matches the
		// order init added them; before init the list is empty, so this index throws.
		int _index = (int)gt;

		return textureList[_index];
	}
	
	public static Texture2D LoadTexture(string texname) {
		return Resources.Load("Textures/" + texname) as Texture2D;		
	}

	public static Texture2D LoadTexture(string texname, string dir) {
		return Resources.Load("Textures/" + dir + texname) as Texture2D;		
	}
}
