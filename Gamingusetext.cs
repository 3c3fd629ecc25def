/*
 * Builds an outlined label. showText writes the string into four "outline" child TextMeshes in the
 * outline colour and shifts them by h_outline along -z, +z, -x and +x. It then shows either the
 * "text" child or the "textcombo" child, in the text colour, on top of them. Every child is hidden
 * first, so only the chosen main text and the outlines end up visible.
 */
using UnityEngine;

public class Gamingusetext : MonoBehaviour{
	
	TextMesh[] outline;
	TextMesh text;
	TextMesh textcombo;
	
	[HideInInspector]
	public string s_text;
	
	// Use this for initialization
	void Start (){
		
	}
	public void showText(int type ,string s_text ,float h_outline ,Color color_text,Color color_outline,float size) {
		this.s_text=s_text;
		
		outline= new TextMesh[4];
		for(int i=0; i < outline.Length; i++) {
			outline[i] = transform.Find("outline"+i).GetComponent<TextMesh>();
			outline[i].text=s_text;
			outline[i].color=color_outline;
			outline[i].characterSize=size;
			outline[i].gameObject.SetActive(false);
		}
		// h_outline is the offset of each outline copy; with 0.02, the four copies sit 0.02 units
		// behind, ahead, left and right of the main text.
		Vector3 v3_x=new Vector3(h_outline,0,0);
		Vector3 v3_z=new Vector3(0,0,h_outline);
		
		outline[0].transform.localPosition-=v3_z;
		outline[1].transform.localPosition+=v3_z;
		outline[2].transform.localPosition-=v3_x;
		outline[3].transform.localPosition+=v3_x;
		
		text = transform.Find("text").GetComponent<TextMesh>();
		text.gameObject.SetActive(false);
		
		textcombo =transform.Find("textcombo").GetComponent<TextMesh>();
		textcombo.gameObject.SetActive(false);
		// Type 0 uses the plain "text" child; every other value, negatives included, uses
		// "textcombo".
		if(type==0){
			text.gameObject.SetActive(true);
			text.text=s_text;
			text.color=color_text;
			text.characterSize=size;
		}else{
			textcombo.gameObject.SetActive(true);
			textcombo.text=s_text;
			textcombo.color=color_text;
			textcombo.characterSize=size;
		}
		
		if(text.gameObject.activeSelf||textcombo.gameObject.activeSelf){
			for(int i=0; i < outline.Length; i++) {
				outline[i].gameObject.SetActive(true);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
