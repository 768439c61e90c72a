/*
 * On enable, keeps this object active only when GameData exists and its highscore is nonzero;
 * otherwise it deactivates itself.
 */
using UnityEngine;

public class HighscoreGUIEnabler : MonoBehaviour
{
    void OnEnable()
    {
        if (GameData.Instance == null ||
            GameData.Instance.GetHighscore() == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
