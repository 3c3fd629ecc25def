// Stands in for the XML parser script (XMLParser, XMLNode, XMLNodeList), handing the parsing on to System.Xml.
//
// Path grammar (the same for GetValue and GetNodeList; segments are joined by '>'):
//   path    = step { ">" step } [ ">" "@" attr ]     for GetValue: must end in "@attr"
//   path    = { step ">" } name                      for GetNodeList: ends in an element name
//   step    = name ">" N
// - Parse(text) returns the document node. Its only child element is the document element, so a
//   path starts with the document element's tag and index 0: "ROOT>0" is the <ROOT> element (the
//   name is matched, case-sensitive; the data files use <ROOT> as the document element).
// - "name>N" goes to the N-th (from 0) child element of that tag name, counting only same-named
//   siblings (other elements, text and comments between them don't count).
// - "@attr" reads an attribute of the element reached; an attribute present but empty gives "".
// - Only attributes carry values: text content is never read (a GetValue path that does not end
//   in "@attr" gives null).
// - GetNodeList(".. >name") gives the child elements of that tag name of the element reached,
//   in document order, as XMLNodes; each XMLNode takes paths relative to itself.
// - Null for anything absent: an element, an index past the end, an attribute, and a list with no
//   element (GetNodeList never returns an empty list).
// Example: <ROOT><jellys jellyname1="red"/><jellys jellyname1="blue"/></ROOT>
//   GetValue("ROOT>0>jellys>1>@jellyname1") == "blue"; GetNodeList("ROOT>0>jellys").Count == 2;
//   GetNodeList("ROOT>0>boss") == null; GetValue("ROOT>0>jellys>0>@jellyname2") == null.
using System.Collections;
using System.Xml;

public class XMLParser {
	public XMLNode Parse(string content){
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		return new XMLNode(doc);
	}
}

// A document or an element, read through paths (see the grammar above).
public class XMLNode {
	XmlNode mNode;

	public XMLNode(XmlNode node){
		mNode = node;
	}

	public string GetValue(string path){
		string[] segs = path.Split('>');
		string last = segs[segs.Length - 1];
		if (!last.StartsWith("@")) return null;
		XmlElement e = walk(segs, segs.Length - 1) as XmlElement;
		if (e == null) return null;
		XmlAttribute a = e.GetAttributeNode(last.Substring(1));
		return (a != null) ? a.Value : null;
	}

	public XMLNodeList GetNodeList(string path){
		string[] segs = path.Split('>');
		XmlNode n = walk(segs, segs.Length - 1);
		if (n == null) return null;
		XMLNodeList list = new XMLNodeList();
		foreach (XmlNode c in n.ChildNodes){
			if (c is XmlElement && c.Name == segs[segs.Length - 1]) list.Add(new XMLNode(c));
		}
		return (list.Count > 0) ? list : null;
	}

	// Follows the first count segments, taken as name>N pairs; null when a step finds nothing.
	XmlNode walk(string[] segs, int count){
		if (count % 2 != 0) return null;
		XmlNode n = mNode;
		for (int i = 0; i < count; i += 2){
			int index;
			if (!int.TryParse(segs[i + 1], out index)) return null;
			XmlNode found = null;
			foreach (XmlNode c in n.ChildNodes){
				if (c is XmlElement && c.Name == segs[i] && index-- == 0){
					found = c;
					break;
				}
			}
			if (found == null) return null;
			n = found;
		}
		return n;
	}
}

// The elements a GetNodeList path names, as XMLNodes; Count and [i] as an ArrayList.
public class XMLNodeList : ArrayList {
}
