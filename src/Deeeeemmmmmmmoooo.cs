/*
 * At start, passes the assigned clip and 1 to ButtonXExtension.SetButtonClickSound.
 */
using UnityEngine;

public class Deeeeemmmmmmmoooo : MonoBehaviour
{
    public AudioClip clips;
    public string Str1 = "Hello";
    public string Str2 = "Hello";

    void Start()
    {
        PRIDALIN.ButtonXExtension.SetButtonClickSound(clips, 1f);
    }

    void Update()
    {

    }
}
