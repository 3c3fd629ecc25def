/*
 * Loads one level's configuration from an XML text asset in Resources into a 130-slot table and
 * derives the game mode from which sections that file contains. The static rank and masterRank
 * pick both the file and the slot that gets filled. Awake publishes the component through the
 * static instance and parses once. loadScene parses again and then starts an asynchronous load of
 * the scene that matches the level's first scene element. Names in the XML become enum values
 * through the JellyTypes and getSceneTypes lists set in the inspector.
 */
using UnityEngine;
using System.Globalization;

[AddComponentMenu("MyGame/RankData")]
public class RankData : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; loadScene reads level data through it rather than through this, so it must
	/// point at the component that parsed last.
	/// </summary>
	public static RankData instance;
	/// <summary>
	/// Every ReadXML call replaces the whole array with 130 fresh tables and fills only the current
	/// level's slot, so data from an earlier load is gone and every other slot keeps null arrays
	/// and zero values.
	/// </summary>
	public RankDataTable[] m_关卡数 ;
	
	/// <summary>
	/// Lookup list for FindJellyType: every jelly name that appears in the XML must be listed here,
	/// or it reads as TYPE_ID.NULL.
	/// </summary>
	public JellyType[] JellyTypes;
	/// <summary>
	/// Lookup list for FindSceneType; names missing from it fall back to Jungle.
	/// </summary>
	public getSceneType[] getSceneTypes;

	/// <summary>
	/// Overwritten at the end of every ReadXML, which only ever picks StepMode, TimeMode or
	/// BossMode.
	/// </summary>
	public GameMode gamemode = GameMode.StepMode;
	
	public enum GameMode{
		StepMode = 0,TimeMode = 1,BossMode = 2,MasterMode = 3
	}
	
	[System.Serializable]
	public class JellyType
	{
		public string jellyname = string.Empty;
		public Jelly.TYPE_ID jellyType;
	}
	
	[System.Serializable]
	public class getSceneType
	{
		public string name = string.Empty;
		public Sence.SenceType type;
	}

	/// <summary>
	/// One level's parsed data; sections that are optional in the XML leave their fields null or
	/// zero.
	/// </summary>
	public class RankDataTable
	{
		
		public class Jellys
		{
			/// <summary>
			/// ReadXML always makes this nine entries long, one per jellyname1..jellyname9
			/// attribute.
			/// </summary>
			public Jelly.TYPE_ID[] m_行果冻数 ;
		}
		
		public class SenceTypes{
			public Sence.SenceType m_sType;
			public float locationx;
			public float locationy;
			public float outtime;
			public float losemintime;
			public float losemaxtime;
			public float intime;
			
		}
		
		public class BossTypes{
			public int bossHp;
			public int bossPushNum;
			public int bossPushNumadd;
		}
				
		public Jellys[] m_果冻行数;
		public Jelly.TYPE_ID[] m_射击球;
		public Jelly.TYPE_ID[] m_随机总颜色;
		public Jelly.TYPE_ID[] m_keyJellys_h;
		public Jelly.TYPE_ID[] m_keyJellys_n;
		public Jelly.TYPE_ID[] m_keyJellys_e;
		public Jelly.TYPE_ID[] m_keyJellys_low;
		public SenceTypes[] m_场景元素;
		public int showline;
		public int step_步数;
		public int maxStarScore;
		public int[] gold;
		public int maxGold;
		public float intervalvalues_min;
		public float intervalvalues_max;
		public BossTypes[] bossTypes;
		public Jelly.TYPE_ID[] boss_jellys;
		public int bosstime;
		
		public int[] winscore;
		
	}
	
	public static int tmpRank = -1;
	/// <summary>
	/// Zero-based level index; the file name is one higher, e.g. rank 0 loads
	/// "RankData/GeneralData/rank1".
	/// </summary>
	public static int rank=0 ;
	/// <summary>
	/// -1 means a normal level; 0 or more loads "RankData/masterData/rankM" plus masterRank+1 into
	/// slot masterRank instead.
	/// </summary>
	public static int masterRank=-1 ;
	public static int[] masterRankPonit = {
		5,12,22,28,38,45,56,66,78,87,95
	};
	
	public static int getRankID(){
		return rank;		
	}
	
	public static bool isMasterRank(){
		return (masterRank>=0);		
	}
	
	/// <summary>
	/// Exact, case-sensitive match on the configured names; anything unmatched, including an empty
	/// or absent name, maps to TYPE_ID.NULL.
	/// </summary>
	private Jelly.TYPE_ID FindJellyType( string name)
	{
		foreach( JellyType jolly in JellyTypes )
		{
			if (string.Compare (name, jolly.jellyname) == 0)
				return jolly.jellyType;
		}
		return Jelly.TYPE_ID.NULL;
	}
	
	/// <summary>
	/// A non-matching name returns Jungle, so a typo silently yields the jungle scene.
	/// </summary>
	private Sence.SenceType FindSceneType( string name)
	{
		foreach( getSceneType sceneEntry in getSceneTypes )
		{
			if (name.CompareTo (sceneEntry.name) == 0)
				return sceneEntry.type;
		}
		return Sence.SenceType.Jungle;
	}
	
	/// <summary>
	/// Fills only m_关卡数[curRankIndex]; path strings index the n-th node of a tag, and loops run to
	/// each node list's Count so every matching node is read.
	/// </summary>
	private void ReadXML(){
		m_关卡数 = new RankDataTable[130] ;
		
		for(int a = 0; a<m_关卡数.Length; a++){
			m_关卡数[a] = new RankDataTable() ;
		}
				
		int curRankIndex = 0;
		XMLParser parser = new XMLParser() ;	
		XMLNode root ;
		TextAsset textAsset = null;
		// The master check comes first, so a non-negative masterRank overrides rank for both the
		// file and the slot.
		if(masterRank >= 0){
			textAsset = (TextAsset)Resources.Load("RankData/masterData/rankM"+(masterRank+1), typeof(TextAsset));
			curRankIndex = masterRank;
		}else{
			textAsset = (TextAsset)Resources.Load("RankData/GeneralData/rank"+(rank+1), typeof(TextAsset));
			curRankIndex = rank;
		}		
		root = parser.Parse(textAsset.text);
		
		// The jellys, shootjellys and randomjellys sections are used without a null check, so
		// every level file needs them.
		XMLNodeList 	rowNodeList		= root.GetNodeList("ROOT>0>jellys");
		m_关卡数[curRankIndex].m_果冻行数 = new RankDataTable.Jellys[rowNodeList.Count];
		for (int row=0 ; row < rowNodeList.Count ; row++)
		{			
			m_关卡数[curRankIndex].m_果冻行数[row] = new RankDataTable.Jellys();
			// Attributes missing from a row map to TYPE_ID.NULL, so a row may list fewer than nine
			// jellies.
			m_关卡数[curRankIndex].m_果冻行数[row].m_行果冻数 = new Jelly.TYPE_ID[9];
			for(int jellyIndex = 0 ; jellyIndex < m_关卡数[curRankIndex].m_果冻行数[row].m_行果冻数.Length ; ++jellyIndex)
			{
				m_关卡数[curRankIndex].m_果冻行数[row].m_行果冻数[jellyIndex] = 
					FindJellyType (root.GetValue("ROOT>0>jellys>"+row+">@jellyname"+(jellyIndex+1)));
			}
		}
		
		XMLNodeList 	shootjellyNodeList		= root.GetNodeList("ROOT>0>shootjellys");
		m_关卡数[curRankIndex].m_射击球 = new Jelly.TYPE_ID[shootjellyNodeList.Count];
		for (int shootjelly_index=0 ; shootjelly_index < shootjellyNodeList.Count ; shootjelly_index++)
		{						
			m_关卡数[curRankIndex].m_射击球[shootjelly_index] = FindJellyType( root.GetValue("ROOT>0>shootjellys>"+shootjelly_index+">@shootjelly"));
		}
		
		XMLNodeList 	randomjellyNodeList		= root.GetNodeList("ROOT>0>randomjellys");
		m_关卡数[curRankIndex].m_随机总颜色 = new Jelly.TYPE_ID[randomjellyNodeList.Count];
		for (int randomIndex=0 ; randomIndex < randomjellyNodeList.Count ; randomIndex++)
		{						
			m_关卡数[curRankIndex].m_随机总颜色[randomIndex] = FindJellyType( root.GetValue("ROOT>0>randomjellys>"+randomIndex+">@randomjellyname"));
		}
		
		// The four key jelly sections are optional; when absent their arrays stay null.
		XMLNodeList 	keyjellyNodeList_h		= root.GetNodeList("ROOT>0>keyjellys_h");
		if(keyjellyNodeList_h != null){
			m_关卡数[curRankIndex].m_keyJellys_h = new Jelly.TYPE_ID[keyjellyNodeList_h.Count];
			for (int keyIndex=0 ; keyIndex < keyjellyNodeList_h.Count ; keyIndex++)
			{						
				m_关卡数[curRankIndex].m_keyJellys_h[keyIndex] = FindJellyType(root.GetValue("ROOT>0>keyjellys_h>"+keyIndex+">@jellyname"));
			}
		}
		
		XMLNodeList 	keyjellyNodeList_n		= root.GetNodeList("ROOT>0>keyjellys_n");
		if(keyjellyNodeList_n != null){
			m_关卡数[curRankIndex].m_keyJellys_n = new Jelly.TYPE_ID[keyjellyNodeList_n.Count];
			for (int keyIndex=0 ; keyIndex < keyjellyNodeList_n.Count ; keyIndex++)
			{						
				m_关卡数[curRankIndex].m_keyJellys_n[keyIndex] = FindJellyType(root.GetValue("ROOT>0>keyjellys_n>"+keyIndex+">@jellyname"));
			}
		}
		XMLNodeList 	keyjellyNodeList_e		= root.GetNodeList("ROOT>0>keyjellys_e");
		if(keyjellyNodeList_e != null){
			m_关卡数[curRankIndex].m_keyJellys_e = new Jelly.TYPE_ID[keyjellyNodeList_e.Count];
			for (int keyIndex=0 ; keyIndex < keyjellyNodeList_e.Count ; keyIndex++)
			{						
				m_关卡数[curRankIndex].m_keyJellys_e[keyIndex] = FindJellyType( root.GetValue("ROOT>0>keyjellys_e>"+keyIndex+">@jellyname"));
			}
		}
		XMLNodeList 	keyjellyNodeList_low		= root.GetNodeList("ROOT>0>keyjellys_low");
		if(keyjellyNodeList_low != null){
			m_关卡数[curRankIndex].m_keyJellys_low = new Jelly.TYPE_ID[keyjellyNodeList_low.Count];
			for (int keyIndex=0 ; keyIndex < keyjellyNodeList_low.Count ; keyIndex++)
			{						
				m_关卡数[curRankIndex].m_keyJellys_low[keyIndex] = FindJellyType(root.GetValue("ROOT>0>keyjellys_low>"+keyIndex+">@jellyname"));
			}
		}
		
		// showline and maxstarscore are parsed without a null check, so they must be present as
		// integer text.
		XMLNodeList 	showlineNodeList		= root.GetNodeList("ROOT>0>showline");
		m_关卡数[curRankIndex].showline = int.Parse (root.GetValue("ROOT>0>showline>0>@line"));
		
		XMLNodeList 	maxstarscoreNodeList		= root.GetNodeList("ROOT>0>maxstarscore");
		m_关卡数[curRankIndex].maxStarScore = int.Parse (root.GetValue("ROOT>0>maxstarscore>0>@score"));
		// The star maximum of a normal level is cached in GameManager and persisted on every load,
		// keyed by level index, e.g. "rankMaxStarScore4" for rank 4; a master level shares the index
		// and keeps it.
		if(masterRank < 0){
			GameManager.rankMaxStarScore[curRankIndex] = m_关卡数[curRankIndex].maxStarScore;
			PlayerPrefs.SetInt("rankMaxStarScore"+curRankIndex,GameManager.rankMaxStarScore[curRankIndex]);
		}
		
		
		XMLNodeList 	sencetypeNodeList		= root.GetNodeList("ROOT>0>sencetype");
		m_关卡数[curRankIndex].m_场景元素 = new RankDataTable.SenceTypes[sencetypeNodeList.Count];
		
		for (int sencetype_index=0 ; sencetype_index < sencetypeNodeList.Count ; sencetype_index++)
		{		
			m_关卡数[curRankIndex].m_场景元素[sencetype_index] = new RankDataTable.SenceTypes();
			string sceneTypeName = root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@sencetypename") ;
			m_关卡数[curRankIndex].m_场景元素[sencetype_index].m_sType = FindSceneType(sceneTypeName);			
			// locationx and locationy are parsed as integers before being stored as floats, so
			// fractional text fails to parse.
			m_关卡数[curRankIndex].m_场景元素[sencetype_index].locationx =  int.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@locationx"));
			m_关卡数[curRankIndex].m_场景元素[sencetype_index].locationy =  int.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@locationy"));
						
			// Presence of outtime is tested on the first sencetype only; if it exists there, every
			// element must carry all four timing attributes, read with a dot as the decimal point.
			sceneTypeName = root.GetValue("ROOT>0>sencetype>0>@outtime");
			if(sceneTypeName != null){
				m_关卡数[curRankIndex].m_场景元素[sencetype_index].outtime = float.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@outtime"), CultureInfo.InvariantCulture);
				m_关卡数[curRankIndex].m_场景元素[sencetype_index].losemaxtime = float.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@losemaxtime"), CultureInfo.InvariantCulture);
				m_关卡数[curRankIndex].m_场景元素[sencetype_index].losemintime = float.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@losemintime"), CultureInfo.InvariantCulture);
				m_关卡数[curRankIndex].m_场景元素[sencetype_index].intime = float.Parse (root.GetValue("ROOT>0>sencetype>"+sencetype_index+">@intime"), CultureInfo.InvariantCulture);
			}
		}
		
		// Only the presence of min is tested; when it exists, maxvalues must exist too, and both
		// must be integer text.
		string intervalvaluesMin = root.GetValue("ROOT>0>minvalues>0>@min");

		if(intervalvaluesMin != null){
			m_关卡数[curRankIndex].intervalvalues_min = int.Parse(intervalvaluesMin);
			m_关卡数[curRankIndex].intervalvalues_max = int.Parse (root.GetValue("ROOT>0>maxvalues>0>@max"));
		}
		
		// One BossTypes entry per boss node, each needing integer hp, pushnum and pushnumadd.
		XMLNodeList bossNodeList 		= root.GetNodeList("ROOT>0>boss");
		if(bossNodeList != null ){
			m_关卡数[curRankIndex].bossTypes = new RankDataTable.BossTypes[bossNodeList.Count];
			for (int index=0 ; index < bossNodeList.Count ; index++)
			{						
				
				m_关卡数[curRankIndex].bossTypes[index] = new RankDataTable.BossTypes() ;
				m_关卡数[curRankIndex].bossTypes[index].bossHp = int.Parse( root.GetValue("ROOT>0>boss>"+index+">@hp") );
				string type = root.GetValue("ROOT>0>boss>0>@type") ;				
				m_关卡数[curRankIndex].bossTypes[index].bossPushNum = int.Parse( root.GetValue("ROOT>0>boss>"+index+">@pushnum") );				
				m_关卡数[curRankIndex].bossTypes[index].bossPushNumadd = int.Parse( root.GetValue("ROOT>0>boss>"+index+">@pushnumadd") );
			}
		}
		
		XMLNodeList bossjellysNodeList 		= root.GetNodeList("ROOT>0>bossjellys");
		if(bossjellysNodeList != null){ 
			m_关卡数[curRankIndex].boss_jellys = new Jelly.TYPE_ID[bossjellysNodeList.Count];
			for(int jelyIndex = 0 ; jelyIndex < bossjellysNodeList.Count ; ++jelyIndex){
				m_关卡数[curRankIndex].boss_jellys[jelyIndex] = FindJellyType (root.GetValue("ROOT>0>bossjellys>"+jelyIndex+">@jelly"));
			}
		}
		
		XMLNodeList bosstimeNodeList 		= root.GetNodeList("ROOT>0>bosstime");
		if(bosstimeNodeList != null){ 
			m_关卡数[curRankIndex].bosstime = int.Parse(root.GetValue("ROOT>0>bosstime>0>@time")) ;
		}
		
		XMLNodeList maxgoldList		= root.GetNodeList("ROOT>0>maxgold");
		if(maxgoldList != null)
			m_关卡数[curRankIndex].maxGold = int.Parse (root.GetValue("ROOT>0>maxgold>0>@maxgold"));
		
		// One gold value per stargold node, in file order.
		XMLNodeList goldList 		= root.GetNodeList("ROOT>0>stargold");
		if(goldList != null){
			m_关卡数[curRankIndex].gold = new int[goldList.Count];
			for(int goldIndex = 0 ; goldIndex < goldList.Count ; goldIndex++)
			{
				m_关卡数[curRankIndex].gold[goldIndex] = 
					int.Parse (root.GetValue("ROOT>0>stargold>"+goldIndex+">@stargold"));
			}
		}


		XMLNodeList stepNodeList		= root.GetNodeList("ROOT>0>steps");
		if(stepNodeList != null){
			m_关卡数[curRankIndex].step_步数 =  int.Parse (root.GetValue("ROOT>0>steps>0>@step"));
		}
		
		// Mode is chosen by content: any boss node gives BossMode; otherwise a bosstime above 0,
		// e.g. 60, gives TimeMode, and 0 or a missing bosstime gives StepMode.
		RankDataTable.BossTypes[] tempbossTypes = m_关卡数[curRankIndex].bossTypes;
		float tempBosstime = m_关卡数[curRankIndex].bosstime;
		if(tempbossTypes == null){
			if(tempBosstime > 0)
				gamemode = GameMode.TimeMode;
			else
				gamemode = GameMode.StepMode;
		}else{
			gamemode = GameMode.BossMode;
		}
	}
	
	/// <summary>
	/// Parses the level given by the static rank and masterRank at the time this component wakes.
	/// </summary>
	void Awake(){
		instance = this;
		ReadXML();
	}
	
	void Update () {

	}
	
	
	/// <summary>
	/// Returns the highest button index whose state is Ranking, e.g. Ranking at 3 and 7 gives 7;
	/// with none it returns 0, the same as a match at index 0.
	/// </summary>
	public int getCurrentMaxRank()
	{
		int maxRank = 0;
		
		for(int i=0 ; i<GameManager.rankbuttons_st.Length ; i++){
			if(GameManager.rankbuttons_st[i] == Rankbutton.State.Ranking){
				maxRank = i;
			}
		}
		
		return maxRank;
	}
	
	
	public static AsyncOperation asy ;
	
	 
	/// <summary>
	/// Parses again so that a rank changed since Awake takes effect before a scene is chosen.
	/// </summary>
	public void loadScene()
	{
		RankSceneManager.isFromMenu = false ;
		ReadXML();
		Loading.instance.toShow();
		// Reads the first scene element, so a level file needs at least one sencetype node; a type
		// not listed in the switch starts no load.
		Sence.SenceType tempSenceType = instance.m_关卡数[rank].m_场景元素[0].m_sType;
		switch(tempSenceType)
		{
		case Sence.SenceType.Jungle:
			Application.LoadLevelAsync("gamescene");
			break;
		case Sence.SenceType.Snow:
			Application.LoadLevelAsync("gamescene_ice");
			break;
		case Sence.SenceType.HauntedHouse:
			Application.LoadLevelAsync("gamescene_hauntedhouse");
			break;
		case Sence.SenceType.Factory:
			Application.LoadLevelAsync("gamescene_factory");
			break;
		case Sence.SenceType.Rainbow:
			Application.LoadLevelAsync("gamescene_rainbow");
			break;
		}
	}
}
