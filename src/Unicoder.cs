/*
 * Prints a sample string after turning each "&#" followed by exactly four digits and ";" into the
 * character with that code; any other text keeps its "&#".
 */
using UnityEngine;

public class Unicoder : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        string str = "helloworld &#2853;&#2854;&#2853;&#2851;&# Game";
        print(CorrectString(str));            
	}

    string CorrectString(string str)
    {
        string[] unicodeStrings = str.Split(new string[] { "&#" }, System.StringSplitOptions.None);
        string displayString = string.Empty;

        for (int k = 0; k < unicodeStrings.Length; ++k)
        {
            int length = unicodeStrings[k].Length;
            // Each split piece holds whatever follows one "&#", so an entity followed by more
            // text, as in "1234; x", is too long and stays literal.
            if (length == 5 && unicodeStrings[k][length - 1] == ';')
            {
                int[] numbers = new int[4];

                bool isNumerical = true;
                for (int i = 0; i < 4; ++i)
                {
                    if (!int.TryParse(unicodeStrings[k][i].ToString(), out numbers[3 - i]))
                        isNumerical = false;
                }

                if (isNumerical)
                {
                    // The digits were stored in reverse, so numbers[3] is the first one: "1234;"
                    // gives 1*1000 + 2*100 + 3*10 + 4 = 1234.
                    int unicodeNumber = numbers[3] * 1000 + numbers[2] * 100 + numbers[1] * 10 + numbers[0];
                    displayString += (char)unicodeNumber;
                    continue; // this is done since we need to skip concatenation of "&#" below
                }
            }

            if (k != 0)
                displayString += "&#";

            displayString += unicodeStrings[k];
        }

        return displayString;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
