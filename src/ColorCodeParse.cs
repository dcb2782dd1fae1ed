using UnityEngine;
using System.IO;

public class ColorCodeParse : MonoBehaviour {

	// Use this for initialization
	void Start () {
        string path = "Color Code.txt";
        string readPath = "UsableColorCodes.txt";
        string[] line = File.ReadAllLines(path);

        string set = string.Empty;

        foreach(string s in line)
        {
            if (s.Length >= 3)
            {
                string[] split = s.Split('\t');
                print(s + "," + split[1]);
                set += float.Parse(split[1]) + "," + float.Parse(split[2]) + "," + float.Parse(split[3]) + "\n";
            }
        }

        File.WriteAllText(readPath, set);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
