/*
 * Reads a tab-separated text file at startup and writes columns two to four of each line as
 * comma-separated numbers to a second file. Lines shorter than three characters are skipped.
 */
using UnityEngine;
using System.IO;

public class ColorCodeParse : MonoBehaviour {

	// Use this for initialization
	void Start () {
        string path = "Color Code.txt";
        string writePath = "UsableColorCodes.txt";
        string[] lines = File.ReadAllLines(path);

        string output = string.Empty;

        foreach(string s in lines)
        {
            if (s.Length >= 3)
            {
                string[] split = s.Split('\t');
                print(s + "," + split[1]);
                // Each column goes through float.Parse and back to text, so "12.0" is written as
                // "12". Parsing follows the current culture's number format.
                output += float.Parse(split[1]) + "," + float.Parse(split[2]) + "," + float.Parse(split[3]) + "\n";
            }
        }

        File.WriteAllText(writePath, output);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
