using UnityEngine;

/// <summary>
/// Builds the dyed jelly textures from two texts (Resources PngChange/png/sourcejelly.txt and
/// PngChange/Pngplt/&lt;colour&gt;.txt).
/// source: the first line is "&lt;width&gt; &lt;height&gt;", then &lt;height&gt; lines of &lt;width&gt;
/// space-separated palette indices, top row first.
/// palette: one line per index, from index 0: "r g b a", each 0..255.
/// Blank lines are skipped in both. The result is a width x height Texture2D of those colours.
/// </summary>
public class Assistant {

	public static Texture2D CreateColourfulTexture2D(string source,string palette){
		string[] plt = lines(palette);
		Color[] colors = new Color[plt.Length];
		for(int i=0;i<plt.Length;i++){
			string[] c = words(plt[i]);
			colors[i] = new Color(int.Parse(c[0])/255f,int.Parse(c[1])/255f,int.Parse(c[2])/255f,int.Parse(c[3])/255f);
		}

		string[] src = lines(source);
		string[] size = words(src[0]);
		int w = int.Parse(size[0]);
		int h = int.Parse(size[1]);
		Texture2D texture = new Texture2D(w,h);
		for(int y=0;y<h;y++){
			string[] row = words(src[y+1]);
			for(int x=0;x<w;x++){
				// Texture rows count from the bottom, the text's from the top.
				texture.SetPixel(x,h-1-y,colors[int.Parse(row[x])]);
			}
		}
		texture.Apply();
		return texture;
	}

	// The text's non-blank lines.
	private static string[] lines(string text){
		System.Collections.ArrayList list = new System.Collections.ArrayList();
		foreach(string l in text.Split('\n')){
			if(l.Trim().Length > 0){
				list.Add(l);
			}
		}
		return (string[])list.ToArray(typeof(string));
	}

	private static string[] words(string line){
		return line.Split(new char[]{' ','\t','\r'},System.StringSplitOptions.RemoveEmptyEntries);
	}
}
