/*
 * Builds tutorial text bubbles from the XML asset Resources/Teaching/<id>. Each teachingtext entry
 * becomes one panel with a background sprite and a left-to-right row of items. A text item becomes
 * one label per character and any other item becomes an icon sprite, and the running boxwidth
 * places each item and sizes the background. Created panels are kept in textPanelObj so
 * DestoryTeachingText can remove them, which is why callers destroy the old panels before adding
 * new ones. Static helpers turn hex strings into bytes or ints.
 */
using System;
using UnityEngine;


public class teachingtext : MonoBehaviour {
	public static teachingtext instance;
	
	public Transform textPre;
	public Transform texticonPre;
	public Transform textbgkPre;
	public Transform textPanelPre;
	public Transform textRootPre;
	
	string[] texticonname;
	string[] textinfo;
	/// <summary>
	/// Panels from the latest addtexts call; a later call replaces the array, so panels built
	/// earlier are no longer tracked once it returns.
	/// </summary>
	GameObject[] textPanelObj;
	
	
	public UILabel textLabel;
	
	void Awake(){
		instance=this;
	}
	
	// Use this for initialization
	void Start () {
		// Needs a child named "Label" holding a UILabel; it is scaled and hidden at start.
		textLabel=transform.Find("Label").GetComponent<UILabel>();
		textLabel.transform.localScale=new Vector3(80,80,80);
		textLabel.lineWidth=600;
		textLabel.enabled=false;


	}
	
	//二级展示窗的生成-------------------------------------------------
	public void addtexts(int textid)
	{
		XMLParser xp=new XMLParser();
		XMLNode node;
		//读取TextAsset对象
		TextAsset text=Resources.Load("Teaching/"+textid ,typeof(TextAsset)) as TextAsset;
		// A missing asset returns early and leaves textPanelObj unchanged.
		if (text==null){return;}
		//进行解析
		node=xp.Parse(text.text);
		XMLNodeList textnodelist = node.GetNodeList("ROOT>0>teachingtext");
		textPanelObj=new GameObject[textnodelist.Count];
		// Depth rises by 1000 per item and is not reset between panels, so later items draw above
		// earlier ones: the first background gets 2000, the first item's labels 2110, the next
		// item's 3110.
		int deep=2000;
		//循环执行不同初始化内容生成text
		for (int i=0;i<textnodelist.Count;i++)
		{
			Transform textObj=(Transform)Instantiate(textPanelPre);
			textObj.parent=this.transform;
			textObj.localPosition=new Vector3(0,0,0);
			textObj.localScale=new Vector3(1,1,1);
			textPanelObj[i]=textObj.gameObject;
			
			//读textbg+textinfo第二层----------------------------------
			string textbgtype=node.GetValue("ROOT>0>teachingtext>"+i+">textbg>0>@type");
			// x, y, angle and padding must be present and numeric, or float.Parse throws.
			float textbgx=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textbg>0>@x"));
			float textbgy=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textbg>0>@y"));
			float textbgangle=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textbg>0>@angle"));
			float textpadding=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textbg>0>@padding"));
			Transform textbgObj=(Transform)Instantiate(textbgkPre);
			textbgObj.parent=textObj;
			textbgObj.localPosition=new Vector3(textbgx,textbgy,0);
			// The angle turns the whole panel, not only the background.
			textObj.localEulerAngles=new Vector3(0,0,textbgangle);
			//textbg边泡生成
			UISprite ss=textbgObj.GetComponent<UISprite>();
			ss.spriteName=textbgtype;   
			ss.depth=deep;
			//加载textbg>第一个text>info
			XMLNodeList textinfolist = node.GetNodeList("ROOT>0>teachingtext>"+i+">textinfo");//读取List
			//Item添加效果内容
			
			float boxwidth=0;//textx x变化
			float boxOffsetY=0;
			// Row height is the largest item size times 1.3; a size of 40 gives 52.
			float boxheight=0;
			
			for (int j=0;j<textinfolist.Count;j++)
			{
				string textinfotype=node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@type");
				string textinfoinfo=node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@info");
				float textinfosize=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@size"));
				float textinfoangle=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@angle"));
				string textinfocolor=node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@color");
				string textinfoeffect=node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@s_color");
				float textinfocorrected=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@w_corrected"));
				float textinfospacing=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@spacing"));
				string textinfoeffectDistance=node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@distance");
				float textinfo_distance=0;
				// distance is the only optional numeric attribute; it defaults to 0.
				if(textinfoeffectDistance!=null){
					textinfo_distance=float.Parse(node.GetValue("ROOT>0>teachingtext>"+i+">textinfo>"+j+">@distance"));
				}
				
				if (boxheight<textinfosize*1.3f){
					boxheight=textinfosize*1.3f;
				}
				// An item whose type equals "文本" is text; any other type is used as the icon's
				// sprite name.
				if (textinfotype.CompareTo("文本")==0){
					//对info中内容进行分割单个字内容分开生成！！-------------------------
					Transform texttextObj=(Transform)Instantiate(textRootPre);
					texttextObj.parent=textObj;
					texttextObj.localPosition=new Vector3(textbgx+boxwidth+textpadding,textbgy+textpadding+boxOffsetY,0);
					texttextObj.localScale=new Vector3(1,1,0);
					texttextObj.localEulerAngles=new Vector3(0,0,textinfoangle);
					for (int k=0;k<textinfoinfo.Length;k++)
					{
						Transform textObject=(Transform)Instantiate(textPre);
						textObject.parent=texttextObj;
						// Characters step by size plus spacing: size 40 and spacing 2 put them at
						// 0, 42, 84.
						textObject.localPosition=new Vector3((textinfosize+textinfospacing)*k,0,0);
						textObject.localScale=new Vector3(textinfosize,textinfosize,0);
						UILabel v=textObject.GetComponent<UILabel>();
						//颜色color!!!!!!
						v.depth=deep+110;
						// The color attribute is put in front of every single character.
						v.text =textinfocolor+textinfoinfo.Substring(k,1);
						//UILabel 属性，调用
						if (textinfoeffect!=null&&textinfoeffect.CompareTo(string.Empty)!=0){
							v.effectStyle=UILabel.Effect.Outline;
							byte[] tempBytes = strToHexByte(textinfoeffect);
							v.effectDistance=new Vector2(textinfo_distance,textinfo_distance);
							v.effectColor=new Color((float)(tempBytes[0])/255,(float)(tempBytes[1])/255,(float)(tempBytes[2])/255);
						}
						boxwidth+=textinfosize+textinfospacing;
					}
					// w_corrected adjusts the width after the text: "ab" at size 40, spacing 2 and
					// w_corrected -5 gives 84 - 5 = 79.
					boxwidth+= textinfocorrected;
				}	else {
					Transform iconObject=(Transform)Instantiate(texticonPre);
					iconObject.parent=textObj;
					iconObject.localPosition=new Vector3(textbgx+boxwidth+textpadding,textbgy+textpadding+boxOffsetY,0);
					float textheight=0;
					if (textinfoinfo.CompareTo(string.Empty)!=0){
						// For icons, info holds an integer height; empty gives 0.
						textheight=int.Parse(textinfoinfo);
					}
					iconObject.localScale=new Vector3(textinfosize,textheight,0);
					iconObject.localEulerAngles=new Vector3(0,0,textinfoangle);
					UISprite iconSprite=iconObject.GetComponent<UISprite>();
					iconSprite.depth=deep+108;
					iconSprite.spriteName=textinfotype;
					//引用总长度计算
					boxwidth+=iconSprite.transform.localScale.x*1.3f;
				}
				deep+=1000;
			}
			//背景宽度相对变换——————————————
			textbgObj.localScale=new Vector3(boxwidth+textpadding*2,boxheight-20+textpadding*2,0);
			// An empty type hides the background by scaling it to zero; "纯白线条" turns it into a
			// 15-high strip moved 20 down.
			if (textbgtype.CompareTo(string.Empty)==0){
				textbgObj.localScale=new Vector3(0,0,0);
			}else if (textbgtype.CompareTo("纯白线条")==0){
				textbgObj.localScale=new Vector3(boxwidth+textpadding*2,15,0);
				textbgObj.localPosition-=new Vector3(0,20,0);
			}
		}
	}
	
	/// <summary>
	/// Destruction happens at the end of the frame; destroyed objects compare equal to null
	/// afterwards, so a repeat call skips them.
	/// </summary>
	public void DestoryTeachingText(){
		if (textPanelObj==null || textPanelObj.Length==0){
			return;
		}
		for (int i=0;i<textPanelObj.Length;i++){
			if (textPanelObj[i]!=null)
				Destroy(textPanelObj[i]);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public class textpart
	{
		public int type;
		public string info;
		public float size;
		public float angle;
	}
	public static int Hex2Int(string hexstring)
	{
		return Hex2Int(hexstring,false);
	}
	/// <summary>
	/// Reads bytes big-endian: "01 00" gives 1*256 + 0 = 256, and with Reverse it gives 1; more
	/// than four bytes wrap around int.
	/// </summary>
	public static int Hex2Int(string hexstring,bool Reverse){		
		byte[] buff = HexStringToBinary(hexstring);
		if (Reverse)
		   Array.Reverse(buff);
		int value =buff[0];
		for (int i = 1; i < buff.Length; i++){
		   value = value * 256 + buff[i];
		}
		return value;
	}

	/// <summary>
	/// HexString to Binary.
	/// </summary>
	/// <param name="hexstring">A hex string.</param>
	/// <returns>A binary.</returns>
	public static byte[] HexStringToBinary(string hexstring)
	{       
	// Tokens are separated by single spaces, each one to two hex digits, and each parsed byte is
	// logged.
	string[] tmpary = hexstring.Trim().Split(' ');
	byte[] buff = new byte[tmpary.Length];
	for (int i = 0; i < buff.Length; i++)
	{
	  buff[i] = Convert.ToByte(tmpary[i], 16);
	  Debug.Log("buff=="+buff[i]);
	}

	return buff;
	}
	
	private static byte[] strToHexByte(string hexString){ 
		// Spaces are dropped, so "ff 0a" and "ff0a" give the same bytes; an odd length gets a
		// padding 0, so "ff0a1" gives ff 0a 10.
		hexString = hexString.Replace(" ", "");
		if ((hexString.Length % 2) != 0)
			hexString=hexString+"0";
		byte[] returnBytes = new byte[hexString.Length/2]; 
		for (int i = 0; i < returnBytes.Length; i++) {
			returnBytes[i] =Convert.ToByte(hexString.Substring(i *2,2),16); 
		} 
		return returnBytes; 
		}
}
