/*
 * One button in the level-select list. Each time it is enabled, it takes its level number from its
 * position among its siblings. It then enables or greys itself based on the saved current level
 * and replays a slide-in tween. Clicking it stores the level on the game manager, loads the Game
 * scene and reports the level start to analytics.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour 
{
    public UnityEngine.UI.Text levelNameTxt;
    public UnityEngine.UI.Image levelImg;
    public UnityEngine.UI.Button levelBtn;
    public UnityEngine.UI.Outline textOutLine;
    public Color normalColor;
    public Color disableColor;
    public UnityEngine.UI.TweenPos tp;

    int levelIndex;
    /// <summary>
    /// Vector3.one * 100 acts as a marker meaning the tween's resting position has not been
    /// captured yet.
    /// </summary>
    Vector3 initPos = Vector3.one * 100f;

    void OnEnable ()
    {
        // Sibling index is zero-based, so the first child is level 1.
        levelIndex = this.transform.GetSiblingIndex() + 1;
        levelNameTxt.text = levelIndex.ToString();
        // Levels up to and including the saved level are playable; for example, a saved value of 3
        // unlocks items 1–3 and greys item 4.
        if(levelIndex <= PlayerPrefsManager.RollingBallPrefs.LoadCurrentLevel())
        {
            MaterialManager.SetNormalMat(levelImg);
            levelBtn.interactable = true;
            textOutLine.effectColor = normalColor;
        }
        else
        {
           MaterialManager.SetGrayMat(levelImg);
            levelBtn.interactable = false;
            textOutLine.effectColor = disableColor; 
        }

        // Captured only on the first enable, so the tween target stays at the laid-out position
        // rather than wherever an earlier tween left the item.
        if(initPos.Equals(Vector3.one * 100f))
            initPos = tp.transform.localPosition;

        tp.from = new Vector3(-5f, -4.5f, 0);
        tp.to = initPos;
        tp.duration = 0.5f;
        tp.method = UnityEngine.UI.TweenMain.Method.EaseOut;
        // Resetting before Play makes every enable replay the 0.5 s slide from (-5, -4.5, 0).
        tp.ResetToBeginning();
        tp.Play();
    }

    public void SelectLevel ()
    {
        Singleton<BallGameManager>.Instance.currentLevel = levelIndex;
        Singleton<BallGameManager>.Instance.LoadLevel("Game");

        // Reports the level start to analytics, using the level number as its name.
        Umeng.GA.StartLevel(Singleton<BallGameManager>.Instance.currentLevel.ToString());
    }
}
