/*
 * At start, scans the assigned text asset for card div blocks and prints every data-docid value
 * found inside them.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

public class WWWCheck : MonoBehaviour {
	
	public TextAsset text;
	
	// Use this for initialization
	void Start () {
		Check();
	}
	
	void Check()
	{
		string CoverImage = "<img class=\"cover-image\" src=\"";
		string ProductName = "<div class=\"document-title\" itemprop=\"name\"> <div>";
		string ProductName2 = "</div>";
		
		// Each item is the text between a card div opening and the nearest following "</div>".
		var lines =GetSubStrings(text.text, "<div class=\"card no-rationale square-cover apps small\"", "</div>");
		foreach (var item in lines)
		{
				string startString = "data-docid=\"" ;
				string endString = "\"";
				try
				{
					var docIds = GetSubStrings(item, startString, endString);
					
					foreach (var docID in docIds)
                  {
                      print(" ID: " + docID);
                  }
				}
				catch{}
		}
		
	}
	
	System.Collections.Generic.IEnumerable<string> GetSubStrings(string input, string start, string end)
    {
        // Non-greedy capture between the escaped markers, one result per non-overlapping match.
        // Since "." does not match a newline here, both markers must sit on one line: `a
        // data-docid="x.y" b` yields x.y.
        Regex r = new Regex(Regex.Escape(start) + "(.*?)" + Regex.Escape(end));
        MatchCollection matches = r.Matches(input);
        foreach (Match match in matches)
            yield return match.Groups[1].Value;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
