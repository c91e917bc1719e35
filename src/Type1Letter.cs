/*
 * Supplies the timed module's letters in a shuffled order. SetUpLetterOrder must run first to
 * build the list of sprite indices. Each DrawNextLetter then advances through that list, wrapping
 * at the end, fires the "nextLetter" trigger and returns the letter for the new entry.
 * DisplayNewLetter puts the matching sprite on screen and plays the change sound only when the
 * cover is off and the camera is hovering over this module's navigation button.
 */
using UnityEngine;

public class Type1Letter : MonoBehaviour
{
    public SpriteRenderer myLetter;
    public AudioClip letterChangeSound;
    public Sprite[] possibleLettersSprites;
    private int[] letterIndexes;
    private int currentLetterIndex;
    public string myCurrentLetter;

    private Animator myAnimator;
    private MainCover cover;
    private CameraNavigation mainCam;
    private NavButton myNavButton;

    //--------------------------

    void Start()
    {
        myAnimator = GetComponent<Animator>();
        cover = FindObjectOfType<MainCover>();
        mainCam = FindObjectOfType<CameraNavigation>();
        myNavButton = transform.parent.parent.GetComponentInChildren<NavButton>();
    }

    public void SetUpLetterOrder()
    {
        // The list is filled with 0 to n-1 for n sprites and then passed through
        // MyTools.FYShuffle.
        letterIndexes = new int[possibleLettersSprites.Length];

        for (int i = 0; i < letterIndexes.Length; i++)
        {
            letterIndexes[i] = i;
        }

        letterIndexes = MyTools.FYShuffle(letterIndexes);
    }

    void DisplayNewLetter()
    {
        // Sprite and sound use the slot DrawNextLetter last advanced to.
        myLetter.sprite = possibleLettersSprites[letterIndexes[currentLetterIndex]];

        if (!cover.isCoverOn && mainCam.currentlyHoveredOver == myNavButton.gameObject)
        {
            SoundManager.Instance.PlayRandomizedSfx(letterChangeSound, 0.6f, 1.6f, true, 0.2f);
        }       
    }

    public string DrawNextLetter()
    {
        // currentLetterIndex starts at 0 and is advanced before reading, so the first draw returns
        // slot 1. With seven sprites, the fourth draw is slot 4, and slot 0 comes up only on the
        // seventh draw.
        if (currentLetterIndex >= letterIndexes.Length - 1)
        {
            currentLetterIndex = 0;
        }
        else
        {
            currentLetterIndex++;
        }

        myAnimator.SetTrigger("nextLetter");

        myCurrentLetter = MyCurrentLetter();

        return myCurrentLetter;
    }

    /// <summary>
    /// Values 0–6 give A–G; anything else gives "0", which ModuleType1.LetterToIndex treats as
    /// index 0. With more than seven sprites, the extra indices all yield "0".
    /// </summary>
    string MyCurrentLetter()
    {
        if (letterIndexes[currentLetterIndex] == 0)
        {
            return "A";
        }
        if (letterIndexes[currentLetterIndex] == 1)
        {
            return "B";
        }
        if (letterIndexes[currentLetterIndex] == 2)
        {
            return "C";
        }
        if (letterIndexes[currentLetterIndex] == 3)
        {
            return "D";
        }
        if (letterIndexes[currentLetterIndex] == 4)
        {
            return "E";
        }
        if (letterIndexes[currentLetterIndex] == 5)
        {
            return "F";
        }
        if (letterIndexes[currentLetterIndex] == 6)
        {
            return "G";
        }
        return "0";
    }

    public void DisableAfterDisarmed()
    {
        myAnimator.SetTrigger("letterOff");
    }
}
