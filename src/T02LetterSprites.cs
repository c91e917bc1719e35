/*
 * Holds one sprite per capital letter, assigned in the Inspector. LetterToSprite maps a one-letter
 * string to its sprite by exact, case-sensitive comparison. Lowercase letters, longer strings and
 * null match no branch, so they are logged in debug builds and get the A sprite instead.
 */
using UnityEngine;

public class T02LetterSprites : MonoBehaviour
{
	[Header("Letter Sprites")]
	public Sprite A;
	public Sprite B;
	public Sprite C;
	public Sprite D;
	public Sprite E;
	public Sprite F;
	public Sprite G;
	public Sprite H;
	public Sprite I;
	public Sprite J;
	public Sprite K;
	public Sprite L;
	public Sprite M;
	public Sprite N;
	public Sprite O;
	public Sprite P;
	public Sprite Q;
	public Sprite R;
	public Sprite S;
	public Sprite T;
	public Sprite U;
	public Sprite V;
	public Sprite W;
	public Sprite X;
	public Sprite Y;
	public Sprite Z;

	/// <summary>
	/// Type2Picker passes letters from its own uppercase A to Z alphabet, so its calls always match
	/// one of these branches.
	/// </summary>
	public Sprite LetterToSprite(string letter)
	{
		if (letter == "A")
		{
			return A;
		}
		else if (letter == "B")
		{
			return B;
		}
		else if (letter == "C")
		{
			return C;
		}
		else if (letter == "D")
		{
			return D;
		}
		else if (letter == "E")
		{
			return E;
		}
		else if (letter == "F")
		{
			return F;
		}
		else if (letter == "G")
		{
			return G;
		}
		else if (letter == "H")
		{
			return H;
		}
		else if (letter == "I")
		{
			return I;
		}
		else if (letter == "J")
		{
			return J;
		}
		else if (letter == "K")
		{
			return K;
		}
		else if (letter == "L")
		{
			return L;
		}
		else if (letter == "M")
		{
			return M;
		}
		else if (letter == "N")
		{
			return N;
		}
		else if (letter == "O")
		{
			return O;
		}
		else if (letter == "P")
		{
			return P;
		}
		else if (letter == "Q")
		{
			return Q;
		}
		else if (letter == "R")
		{
			return R;
		}
		else if (letter == "S")
		{
			return S;
		}
		else if (letter == "T")
		{
			return T;
		}
		else if (letter == "U")
		{
			return U;
		}
		else if (letter == "V")
		{
			return V;
		}
		else if (letter == "W")
		{
			return W;
		}
		else if (letter == "X")
		{
			return X;
		}
		else if (letter == "Y")
		{
			return Y;
		}
		else if (letter == "Z")
		{
			return Z;
		}
		// Logging happens only in development builds. Release builds return A without any message.
		if (Debug.isDebugBuild)
		{
			Debug.Log("No such letter: " + letter + " - returning A");
		}
		return A;
	}
}
