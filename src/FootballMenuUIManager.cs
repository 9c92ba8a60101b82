/*
 * Runs the character-select menu for the head soccer game: five items show the current role and
 * its neighbours, with role numbers wrapping around 1 to 4. The arrows slide the row by 4.8 units
 * and move the end item to the other end, as in a carousel. A selection effect plays at start and
 * whenever UpdateTransition is called, then fades out through WaitForDisableEffect; any arrow
 * press cuts it short. StartGame saves the role, picks a random CPU avatar and loads the match
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FootballMenuUIManager : Singleton<FootballMenuUIManager>
{
    public TweenPos contentTp;
    public GameObject[] forSelectItem;
    public int currentSelect;

    public GameObject selectEffect;
    public ParticleSystem[] selectPs;
    /// <summary>
    /// Each particle system's own start alpha, kept so it can be restored after the fade drives it
    /// to zero; it has room for three systems.
    /// </summary>
    private float[] startEffectAlpha=new float[3];

    void Start()
    {
        // Time scale is set back to 1 because WaitForSeconds and the fade use scaled time and
        // would stall at 0.
        Time.timeScale = 1;
        currentSelect = PlayerPrefsManager.FootballPrefs.LoadCurrentRole();
        forSelectItem[0].SendMessage("UpdateUIAndTransition", GetLeftIndex(GetLeftIndex(currentSelect)));
        forSelectItem[1].SendMessage("UpdateUIAndTransition", GetLeftIndex(currentSelect));
        forSelectItem[2].SendMessage("UpdateUIAndTransition", currentSelect);
        forSelectItem[3].SendMessage("UpdateUIAndTransition", GetRightIndex(currentSelect));
        forSelectItem[4].SendMessage("UpdateUIAndTransition", GetRightIndex(GetRightIndex(currentSelect)));
        for (int i = 0; i < selectPs.Length; i++)
        {
            startEffectAlpha[i] = selectPs[i].startColor.a;
        }

        selectEffect.SetActive(true);
        // The coroutine is started and stopped by name because StopCoroutine with a string only
        // stops coroutines started with that string.
        StopCoroutine("WaitForDisableEffect");
        StartCoroutine("WaitForDisableEffect", false);


		Umeng.Analytics.SetLogEnabled(true);
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", "Android");
    }

    public void LeftArrow()
    {
        if (!contentTp.enabled)
        {
            contentTp.from = contentTp.transform.localPosition;
            contentTp.to = contentTp.from + new Vector3(-4.8f, 0, 0);
            contentTp.ResetToBeginning();
            contentTp.Play();

            currentSelect = GetRightIndex(currentSelect);

            // As in the bird menu, every item but the first is refreshed from the int in its name.
            // The first item then moves to the end, 4.8 units past the last, and shows the next
            // role.
            for (int i = 1; i < contentTp.transform.childCount; i++)
            {
                contentTp.transform.GetChild(i).SendMessage("UpdateUI", int.Parse(contentTp.transform.GetChild(i).name));
            }
            Transform firstChildTr = contentTp.transform.GetChild(0);
            firstChildTr.SetSiblingIndex(forSelectItem.Length - 1);
            firstChildTr.localPosition = new Vector3(contentTp.transform.GetChild(forSelectItem.Length - 2).transform.localPosition.x + 4.8f, firstChildTr.localPosition.y, firstChildTr.localPosition.z);
            firstChildTr.SendMessage("UpdateUI", GetRightIndex(int.Parse(contentTp.transform.GetChild(forSelectItem.Length - 2).name)));
        }
        // Runs even while the slide is busy: the fade is stopped, the effect hidden and the saved
        // alphas put back.
        if (selectEffect.activeSelf)
        {
            StopCoroutine("WaitForDisableEffect");
            selectEffect.SetActive(false);
            for (int i = 0; i < selectPs.Length; i++)
            {
                selectPs[i].startColor = new Color(selectPs[i].startColor.r, selectPs[i].startColor.g, selectPs[i].startColor.b, startEffectAlpha[i]);
            }
        }
    }

    public void RightArrow()
    {
        if (!contentTp.enabled)
        {
            contentTp.from = contentTp.transform.localPosition;
            contentTp.to = contentTp.from + new Vector3(4.8f, 0, 0);
            contentTp.ResetToBeginning();
            contentTp.Play();
            currentSelect = GetLeftIndex(currentSelect);

            for (int i = 0; i < forSelectItem.Length - 1; i++)
            {
                contentTp.transform.GetChild(i).SendMessage("UpdateUI", int.Parse(contentTp.transform.GetChild(i).name));
            }
            Transform lastChildTr = contentTp.transform.GetChild(forSelectItem.Length - 1);
            lastChildTr.SetSiblingIndex(0);
            lastChildTr.localPosition = new Vector3(contentTp.transform.GetChild(1).transform.localPosition.x - 4.8f, lastChildTr.localPosition.y, lastChildTr.localPosition.z);
            lastChildTr.SendMessage("UpdateUI", GetLeftIndex(int.Parse(contentTp.transform.GetChild(1).name)));
        }

        if (selectEffect.activeSelf)
        {
            StopCoroutine("WaitForDisableEffect");
            selectEffect.SetActive(false);
            for (int i = 0; i < selectPs.Length; i++)
            {
                selectPs[i].startColor = new Color(selectPs[i].startColor.r, selectPs[i].startColor.g, selectPs[i].startColor.b, startEffectAlpha[i]);
            }
        }
    }

    public void UpdateTransition()
    {
        for (int i = 0; i < contentTp.transform.childCount; i++)
        {
            contentTp.transform.GetChild(i).SendMessage("UpdateTransition");
        }

        selectEffect.SetActive(true);
        StopCoroutine("WaitForDisableEffect");
        StartCoroutine("WaitForDisableEffect",false);
    }

    private System.Collections.IEnumerator WaitForDisableEffect(bool rightnow)
    {
        if (!rightnow)
        {
            yield return new WaitForSeconds(1.5f);
        }
        // After a 1.5 s hold unless rightnow, alpha is set to Lerp(1, 0, time) each frame, e.g.
        // 0.75 at 0.25 s, so it drops from full to zero over about a second whatever the saved
        // alpha was. The saved alpha is restored once the object is hidden.
        float time = 0;
        while (time < 1f)
        {
            foreach (var ps in selectPs)
            {
                ps.startColor = new Color(ps.startColor.r, ps.startColor.g, ps.startColor.b, Mathf.Lerp(1, 0, time));
            }
            time += Time.deltaTime;
            yield return 0;
        }
        selectEffect.SetActive(false);
        for (int i = 0; i < selectPs.Length; i++)
        {
            selectPs[i].startColor = new Color(selectPs[i].startColor.r, selectPs[i].startColor.g, selectPs[i].startColor.b, startEffectAlpha[i]);
        }
    }

    public void StartGame()
    {
        // Random.Range with ints excludes the top, so the avatar is 0 to 3.
        CpuController.selectedCpuAvatar = Random.Range(0, 4);
        PlayerPrefsManager.FootballPrefs.SaveCurrentRole(currentSelect);
        SceneManager.LoadSceneAsync("HeadSoccer_Game");
    }

    private int GetLeftIndex(int index)
    {
        if (index == 1)
        {
            return 4;
        }
        return index - 1;
    }

    private int GetRightIndex(int index)
    {
        if (index == 4)
        {
            return 1;
        }
        return index + 1;
    }
}
