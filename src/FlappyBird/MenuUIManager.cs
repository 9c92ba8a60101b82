/*
 * Drives the bird-select menu: five items show the selected bird and its two neighbours on each
 * side, with bird numbers wrapping around 1 to 7. Each arrow slides the row by one 4.5-unit step,
 * moves the item that left one end to the other end and gives it the next bird. It then enables
 * Start only if the chosen bird is unlocked. StartGame saves the choice and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Umeng;

namespace FlappyBird
{
    public class MenuUIManager : Singleton<MenuUIManager>
    {
        public TweenPos contentTp;
        public GameObject[] birdItem;
        public int currentSelectBird;
        /// <summary>
        /// When set, Start clears the saved current bird and unlock count first.
        /// </summary>
        public bool deleteAllKey;

        public Button startButton;
        public GameObject unlockTipObj;
        public Text unlockTipTxt;
        private string initUnlockTip;
        void Start()
        {
            if (deleteAllKey)
            {
                PlayerPrefsManager.FlappyBirdPrefs.DeleteCurrentBird();
                PlayerPrefsManager.FlappyBirdPrefs.DeleteUnlockBird();
            }

            // The original text is kept as a format template so each later tip is built from it
            // rather than from the last filled-in text.
            initUnlockTip = unlockTipTxt.text;

            currentSelectBird = PlayerPrefsManager.FlappyBirdPrefs.LoadCurrentBird();

            // Example: with bird 1 selected, the five items show 6, 7, 1, 2, 3.
            birdItem[0].SendMessage("UpdateBird", GetLeftIndex(GetLeftIndex(currentSelectBird)));
            birdItem[1].SendMessage("UpdateBird", GetLeftIndex(currentSelectBird));
            birdItem[2].SendMessage("UpdateBird", currentSelectBird);
            birdItem[3].SendMessage("UpdateBird", GetRightIndex(currentSelectBird));
            birdItem[4].SendMessage("UpdateBird", GetRightIndex(GetRightIndex(currentSelectBird)));

            CheckWhetherCanStartGame();

			Analytics.SetLogEnabled(true);
			Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", "Android");

        }

        public void LeftArrow()
        {
            // A press while the slide tween is still enabled is ignored, so slides never overlap.
            if (!contentTp.enabled)
            {
                contentTp.from = contentTp.transform.localPosition;
                contentTp.to = contentTp.from + new Vector3(-4.5f, 0, 0);
                contentTp.ResetToBeginning();
                contentTp.Play();

                currentSelectBird = GetRightIndex(currentSelectBird);

                // Each item other than the first is sent the index parsed from its own name, so
                // every child name must parse as an int.
                for (int i = 1; i < contentTp.transform.childCount; i++)
                {
                    contentTp.transform.GetChild(i).SendMessage("UpdateBird", int.Parse(contentTp.transform.GetChild(i).name));
                }
                Transform firstChildTr = contentTp.transform.GetChild(0);
                // The leftmost item becomes the last sibling, sits 4.5 units right of the old last
                // one and shows the bird after it: if that one shows 7, it gets 1.
                firstChildTr.SetSiblingIndex(birdItem.Length - 1);
                firstChildTr.localPosition = new Vector3(contentTp.transform.GetChild(birdItem.Length - 2).transform.localPosition.x + 4.5f, firstChildTr.localPosition.y, firstChildTr.localPosition.z);
                firstChildTr.SendMessage("UpdateBird", GetRightIndex(int.Parse(contentTp.transform.GetChild(birdItem.Length - 2).name)));
                CheckWhetherCanStartGame();
            }
        }

        public void RightArrow()
        {
            if (!contentTp.enabled)
            {
                contentTp.from = contentTp.transform.localPosition;
                contentTp.to = contentTp.from + new Vector3(4.5f, 0, 0);
                contentTp.ResetToBeginning();
                contentTp.Play();
                currentSelectBird = GetLeftIndex(currentSelectBird);

                for (int i = 0; i < birdItem.Length - 1; i++)
                {
                    contentTp.transform.GetChild(i).SendMessage("UpdateBird", int.Parse(contentTp.transform.GetChild(i).name));
                }
                Transform lastChildTr = contentTp.transform.GetChild(birdItem.Length - 1);
                lastChildTr.SetSiblingIndex(0);
                // Mirror of LeftArrow: the rightmost item moves to the front, 4.5 units left of
                // the old first item, and takes the bird before it.
                lastChildTr.localPosition = new Vector3(contentTp.transform.GetChild(1).transform.localPosition.x - 4.5f, lastChildTr.localPosition.y, lastChildTr.localPosition.z);
                lastChildTr.SendMessage("UpdateBird", GetLeftIndex(int.Parse(contentTp.transform.GetChild(1).name)));
                CheckWhetherCanStartGame();
            }
        }

        public void StartGame()
        {
            PlayerPrefsManager.FlappyBirdPrefs.SaveCurrentBird(currentSelectBird);
            SceneManager.LoadSceneAsync("FlappyBird_Game");
        }

        private void CheckWhetherCanStartGame()
        {
            // Birds numbered up to the saved unlock count can be played. A locked bird b shows
            // unlockSteps[b - 1], the score CheckIfUnlock needs to unlock it.
            if (currentSelectBird <= PlayerPrefsManager.FlappyBirdPrefs.LoadUnlockBird())
            {
                startButton.interactable = true;
                MaterialManager.SetNormalMat(startButton.image);
                unlockTipObj.SetActive(false);
            }
            else
            {
                startButton.interactable = false;
                MaterialManager.SetGrayMat(startButton.image);
                unlockTipObj.SetActive(true);
                unlockTipTxt.text = string.Format(initUnlockTip, GameManager.unlockSteps[currentSelectBird - 1].ToString());
            }
        }

        private int GetLeftIndex(int index)
        {
            if (index == 1)
            {
                return 7;
            }
            return index - 1;
        }

        private int GetRightIndex(int index)
        {
            if (index == 7)
            {
                return 1;
            }
            return index + 1;
        }
    }
}
