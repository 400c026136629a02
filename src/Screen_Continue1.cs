/*
 * Shows the current score and the high score from LevelManager when opened, and provides two
 * continue handlers that write error-level log entries.
 */
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;

public class Screen_Continue1 : MenuScreenBase {
    public Text ScoreText;
    public Text HighScoreText;

    protected override void SetRefs() {
        base.SetRefs();
        // Searches from this object's root, not from Screen.
        ScoreText = transform.FindDeepChild("Score Text").GetComponent<Text>();
        HighScoreText = transform.FindDeepChild("HighScore Text").GetComponent<Text>();
    }

    public override void Open() {
        base.Open();

        // Filled right after the open animation starts, so the texts are current before the screen
        // becomes visible.
        ScoreText.text = LevelManager.Score.ToString();
        HighScoreText.text = LevelManager.HighScore.ToString();
    }

    public void ContinueWithVideo() {
        Debug.LogError("ContinueWithVideo");
    }

    public void ContinueWithDiamonds() {
        Debug.LogError("ContinueWithDiamonds");
    }
}
