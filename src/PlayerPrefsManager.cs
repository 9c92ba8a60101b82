/*
 * Wraps PlayerPrefs reads and writes for the volume setting and for each mini-game's saved values,
 * using fixed key strings. A value that was never saved, or that was deleted, reads back as the
 * default passed to GetInt. That default is 0 when none is given.
 */
using UnityEngine;

/// <summary>
/// 用于获得&保存数据
/// 将一些常用的参数保存为函数，方便外部调用
/// </summary>
public class PlayerPrefsManager
{
    /// <summary>
    /// 用于保存&获得 音量
    /// </summary>
    public static void SaveVolume(int volume)
    {
        // None of these methods call PlayerPrefs.Save, so the values are written to disk only when
        // Unity flushes PlayerPrefs, such as on a normal quit.
        PlayerPrefs.SetInt("Volume", volume);
    }

    public static int LoadVolume()
    {
        // A player with no saved volume gets 1.
        return PlayerPrefs.GetInt("Volume", 1);
    }

    /// <summary>
    /// 用于保存&获得 FlappyBird数据
    /// </summary>
    public class FlappyBirdPrefs
    {
        public static void SaveBestScore(int score)
        {
            PlayerPrefs.SetInt("FlappyBird_BestScore", score);
        }

        public static int LoadBestScore()
        {
            // There is no default here, so a fresh install reads a best score of 0.
            return PlayerPrefs.GetInt("FlappyBird_BestScore");
        }

        public static void DeleteBestScore()
        {
            // After the delete, LoadBestScore returns 0 again.
            PlayerPrefs.DeleteKey("FlappyBird_BestScore");
        }



        public static void SaveUnlockBird(int bird)
        {
            PlayerPrefs.SetInt("FlappyBird_UnlockBird", bird);
        }

        public static int LoadUnlockBird()
        {
            // It defaults to 1, so bird 1 counts as unlocked before anything is saved.
            // DeleteUnlockBird resets the value to that state.
            return PlayerPrefs.GetInt("FlappyBird_UnlockBird", 1);
        }

        public static void DeleteUnlockBird()
        {
            PlayerPrefs.DeleteKey("FlappyBird_UnlockBird");
        }


        public static void SaveCurrentBird(int bird)
        {
            PlayerPrefs.SetInt("FlappyBird_CurrentBird", bird);
        }

        public static int LoadCurrentBird()
        {
            return PlayerPrefs.GetInt("FlappyBird_CurrentBird", 1);
        }

        public static void DeleteCurrentBird()
        {
            PlayerPrefs.DeleteKey("FlappyBird_CurrentBird");
        }
    }

    /// <summary>
    /// 用于保存&获得 RollingBall数据
    /// </summary>
    public class RollingBallPrefs
    {
        public static void SaveCurrentLevel(int level)
        {
            PlayerPrefs.SetInt("RollingBall_CurrentLevel", level);
        }

        public static int LoadCurrentLevel()
        {
            return PlayerPrefs.GetInt("RollingBall_CurrentLevel", 1);
        }

        public static void DeleteCurrentLevel()
        {
            PlayerPrefs.DeleteKey("RollingBall_CurrentLevel");
        }
    }


    /// <summary>
    /// 用于保存&获得 Stacker数据
    /// </summary>
    public class StackerPrefs
    {
        public static void SaveCurrentLevel(int level)
        {
            PlayerPrefs.SetInt("Stacker_CurrentLevel", level);
        }

        public static int LoadCurrentLevel()
        {
            return PlayerPrefs.GetInt("Stacker_CurrentLevel", 1);
        }

        public static void DeleteCurrentLevel()
        {
            PlayerPrefs.DeleteKey("Stacker_CurrentLevel");
        }



        public static void SaveGuideRandomMode()
        {
            // The value is only ever written as 1, so the key works as a one-time "guide seen"
            // flag.
            PlayerPrefs.SetInt("Stacker_GuideRandomMode", 1);
        }

        public static int LoadGuideRandomMode()
        {
            // The HasKey check gives the same 0 that GetInt would return for a missing key, but it
            // states the not-yet-seen case explicitly.
            if (!PlayerPrefs.HasKey("Stacker_GuideRandomMode"))
            {
                return 0;
            }
            return PlayerPrefs.GetInt("Stacker_GuideRandomMode");
        }

        public static void DeleteGuideRandomMode()
        {
            PlayerPrefs.DeleteKey("Stacker_GuideRandomMode");
        }
    }

    /// <summary>
    /// 用于保存&获得 Football 数据
    /// </summary>
    public class FootballPrefs
    {
        public static void SaveCurrentRole(int role)
        {
            // The stored key says "SelectedAvatar" while the methods say "Role". Renaming the key
            // string would make existing saves read back the default 1.
            PlayerPrefs.SetInt("Football_SelectedAvatar", role);
        }

        public static int LoadCurrentRole()
        {
            return PlayerPrefs.GetInt("Football_SelectedAvatar", 1);
        }
    }

    /// <summary>
    /// 用于保存&获得 CrossyRoad 数据
    /// </summary>
    public class CrossyRoadPrefs
    {
        public static void SaveBestScore(int distance)
        {
            PlayerPrefs.SetInt("CrossyRoad_Best", distance);
        }

        public static int LoadBestScore()
        {
            // Reads 0 until a distance has been saved.
            return PlayerPrefs.GetInt("CrossyRoad_Best");
        }

        public static void SaveFreeStartBuy()
        {
            PlayerPrefs.SetInt("CrossyRoad_FreeStartBuy", 1);
        }

        public static int LoadFreeStartBuy()
        {
            // Returns 1 once SaveFreeStartBuy has run and 0 before. Nothing shown clears this key.
            return PlayerPrefs.GetInt("CrossyRoad_FreeStartBuy");
        }


    }
}
