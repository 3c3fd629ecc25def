/*
 * Static fields shared between scripts: a list panel's object, count, current index, offset and
 * name.
 */
using UnityEngine;

public class Globe {

	
	
	public static GameObject ListPanel;
	public static int list_count;
	public static int list_currentIndex;
	public static int list_offset;
	public static string list_go_name;
	
}
