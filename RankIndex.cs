/*
 * Shows the current rank in the "rankindex" child TextMesh: rank+1 at size 0.08, or "M" plus
 * masterRank+1 at 0.06 when masterRank is zero or more.
 */
using UnityEngine;

[AddComponentMenu("MyGame/RankIndex")]
public class RankIndex : MonoBehaviour {
	TextMesh m_TextMesh;
	
	// Use this for initialization
	void Start () {
		setText();
	}
	public void setText() {
		m_TextMesh = transform.Find("rankindex").GetComponent<TextMesh>();
		string s= string.Empty+(RankData.rank+1);
		m_TextMesh.characterSize = 0.08f;
		if(RankData.masterRank>=0){
			s="M"+(RankData.masterRank+1);
			m_TextMesh.characterSize = 0.06f;
		}
		// Three-digit ranks (rank 99 shows "100") and master ranks from M10 also use the smaller
		// size.
		if(RankData.rank>=99||RankData.masterRank>=9){
			m_TextMesh.characterSize = 0.06f;
		}
		m_TextMesh.text=s;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
