/*
 * Shows the stage letter of the dot-map module. ShowNewLetter stores the letter's sprite index and
 * fires the "nextLetter" trigger but leaves the sprite to UpdateLetterSprite. DisableAfterDisarm
 * fires "letterOff".
 */
using UnityEngine;

public class T10letter : MonoBehaviour
{
    public Sprite[] letters;
    public SpriteRenderer myLetterSprite;
    public AudioClip letterChangeSound;

    private int currentLetterInx;

    public Animator myAnim;

    public void ShowNewLetter(string letterToShow, int stageIndex)
    {
        currentLetterInx = LetterIndex(letterToShow);

        myAnim.SetTrigger("nextLetter");

        // Only stage indices 1 and 2 play the change sound, each with its own parameters; other
        // indices are silent.
        if (stageIndex == 1)
        {
            SoundManager.Instance.PlayRandomizedSfx(letterChangeSound, 0.7f, 0.8f, true, 1);
        }
        if (stageIndex == 2)
        {
            SoundManager.Instance.PlayRandomizedSfx(letterChangeSound, 0.9f, 1f, true, 1);
        }
    }

    void UpdateLetterSprite()
    {
        myLetterSprite.sprite = letters[currentLetterInx];
    }

    int LetterIndex(string letter)
    {
        // A–H map to sprites 0–7, so letters needs eight entries; any other string selects sprite
        // 0.
        switch (letter)
        {
            case "A":
                return 0;
            case "B":
                return 1;
            case "C":
                return 2;
            case "D":
                return 3;
            case "E":
                return 4;
            case "F":
                return 5;
            case "G":
                return 6;
            case "H":
                return 7;
        }
        return 0;
    }

    public void DisableAfterDisarm()
    {
        myAnim.SetTrigger("letterOff");
    }
}
