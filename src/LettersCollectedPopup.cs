/*
 * Holds four assignable letter objects; its OnEnable body is empty, so enabling it changes
 * nothing.
 */
using UnityEngine;

public class LettersCollectedPopup : MonoBehaviour
{
	public GUI3DObject LetterF;
	
	public GUI3DObject LetterR;
	
	public GUI3DObject LetterE;
	
	public GUI3DObject LetterD;
	
	void OnEnable()
	{
	}
}
