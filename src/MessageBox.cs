using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A dialog with a text and one (OK) or two (OK, Cancel) buttons, made from messageBoxObj under a
/// parent. A button closes the box, then runs its callback. instance is the open box, null when
/// none is open.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public static GameObject messageBoxObj;
    public static MessageBox instance;

    public Text contentTxt;
    public Button okButton;
    public Button cancelButton;

    private Action onOk;
    private Action onCancel;
    private GameObject lastSelected;

    public static MessageBox OpenMessageBox(Transform parent, string text, int buttonCount, Action _onOk, Action _onCancel)
    {
        return OpenMessageBox(parent, text, buttonCount, _onOk, _onCancel, Vector3.zero);
    }

    public static MessageBox OpenMessageBox(Transform parent, string text, int buttonCount, Action _onOk, Action _onCancel, Vector3 pos)
    {
        GameObject obj = Instantiate(messageBoxObj, parent);
        obj.transform.localPosition = pos;
        obj.transform.SetAsLastSibling();
        MessageBox box = obj.GetComponent<MessageBox>();
        box.Init(text, buttonCount, _onOk, _onCancel);
        return box;
    }

    private void Init(string text, int buttonCount, Action _onOk, Action _onCancel)
    {
        instance = this;
        contentTxt.text = text;
        onOk = _onOk;
        onCancel = _onCancel;
        cancelButton.gameObject.SetActive(buttonCount > 1);
        okButton.onClick.AddListener(ClickOk);
        cancelButton.onClick.AddListener(ClickCancel);
        if (EventSystem.current != null)
        {
            lastSelected = EventSystem.current.currentSelectedGameObject;
            EventSystem.current.SetSelectedGameObject(okButton.gameObject);
        }
    }

    private void ClickOk()
    {
        Close();
        if (onOk != null)
            onOk();
    }

    private void ClickCancel()
    {
        Close();
        if (onCancel != null)
            onCancel();
    }

    /// <summary>
    /// Gives the selection back to what had it before the box opened.
    /// </summary>
    private void Close()
    {
        if (instance == this)
            instance = null;
        gameObject.SetActive(false);
        Destroy(gameObject);
        if (EventSystem.current != null && lastSelected != null && lastSelected.activeInHierarchy)
            EventSystem.current.SetSelectedGameObject(lastSelected);
    }
}
