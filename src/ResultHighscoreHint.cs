/*
 * Starts the hint transition once the score counter reaches its final value, but only if the
 * avatar's score meets or beats the highscore.
 */
using UnityEngine;

public class ResultHighscoreHint : MonoBehaviour
{
	public ValueCounterGUI scoreCounter;
	public GUI3DTransition hintTransition;
	
	private bool attached = false;
	
	public void OnEnable()
	{
		// attached keeps the handler from being added twice across re-enables; the handler is
		// removed only in OnDestroy.
		if (scoreCounter && (!attached))
		{
			scoreCounter.OnFinalValueReachedEvent += OnFinalValueReached;
		}
		
		attached = true;
	}
	
	public void OnDestroy()
	{
		if (scoreCounter)
		{
			scoreCounter.OnFinalValueReachedEvent -= OnFinalValueReached;
		}
	}
	
	public void OnFinalValueReached(ValueCounterGUI scoreGUI)
	{
		if (CharHelper.Available)
		{
			int score = CharHelper.GetAvatar().score.Score;
			
			if (score >= CharHelper.GetAvatar().score.Highscore)
			{
				hintTransition.StartTransition();
			}
		}
	}
}
