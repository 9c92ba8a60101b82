/*
 * Connects to the Android activity once, using a static instance check, and forwards purchase and
 * authorization requests to it by Java method name. Callers pass three result callbacks into Buy
 * or CheckAuth. The callbacks are stored in shared fields, and the later PaySuccess, PayFail or
 * PayCancel call runs one of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidSDKManager : Singleton<AndroidSDKManager>
{
    AndroidJavaClass jarc;
    AndroidJavaObject jaro;
    static bool hasInited;
    /// <summary>
    /// The first instance to run OnEnable is kept here. Any later instance whose OnEnable sees a
    /// live value destroys its own game object.
    /// </summary>
    static AndroidSDKManager unique;
    public Transform messageParent;
    System.Action onPaySuccess;
    System.Action onPayFail;
    System.Action onPayCancel;
    void OnEnable()
    {
        // check duplicate instance
        if (unique != null)
        {
            Destroy(this.gameObject);
            return;
        }
        if (hasInited)
        {
            return;
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            unique = this;
            hasInited = true;
            Debug.Log("----AndroidSDK---Init---");
            jarc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The UnityPlayer class exposes the running Android activity through its static
            // currentActivity field, and every Java call below targets that object.
            jaro = jarc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    void GetIntent()
    {
        jaro.Call("GetIntent");
    }

    void InitIntent(string jsonCode)
    {
        // A null jsonCode throws here, because Equals is called on it. Only the exact string
        // "fail" opens the box, and its callback quits the application.
        if (jsonCode.Equals("fail"))
        {
            MessageBox.OpenMessageBox(messageParent, "为了更好游戏体验，请重新启动游戏。", 1, () => { Application.Quit(); }, null);
        }
    }

    /// <summary>
    /// Replaces any callbacks stored by an earlier Buy or CheckAuth, then asks the activity to buy
    /// the given id.
    /// </summary>
    public void Buy(string id, System.Action _onPaySuccess, System.Action _onPayFail, System.Action _onPayCancel)
    {
        onPaySuccess = _onPaySuccess;
        onPayFail = _onPayFail;
        onPayCancel = _onPayCancel;
        jaro.Call("Buy", id);
    }

    /// <summary>
    /// The id argument is ignored. The callback is not cleared after it runs, so a repeated
    /// notification runs the same action again.
    /// </summary>
    public void PaySuccess(string id)
    {
        if (onPaySuccess != null)
        {
            onPaySuccess();
        }
    }

    public void PayFail(string id)
    {
        if (onPayFail != null)
        {
            onPayFail();
        }
    }

    public void PayCancel(string id)
    {
        if (onPayCancel != null)
        {
            onPayCancel();
        }
    }


    /// <summary>
    /// Uses the same three callback fields as Buy, so a CheckAuth started before a Buy result
    /// arrives makes that result run the CheckAuth callbacks.
    /// </summary>
    public void CheckAuth(string id, System.Action _onPaySuccess, System.Action _onPayFail, System.Action _onPayCancel)
    {
        Debug.Log("CheckAuth");
        onPaySuccess = _onPaySuccess;
        onPayFail = _onPayFail;
        onPayCancel = _onPayCancel;
        jaro.Call("CheckAuth", id);
    }
}
