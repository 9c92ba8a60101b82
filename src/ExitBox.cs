/*
 * Each enable remembers the current selection and moves it to Cancel, so a submit does not quit by
 * default. Cancel hides the dialog first, then gives the selection back only if that object is
 * still active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The exit dialog: confirm quits the application, cancel closes the dialog.
/// </summary>
public class ExitBox : MonoBehaviour
{
    public Button confirmButton;
    public Button cancelButton;
    private GameObject lastSelected;

    void Awake()
    {
        confirmButton.onClick.AddListener(Confirm);
        cancelButton.onClick.AddListener(Cancel);
    }

    void OnEnable()
    {
        if (EventSystem.current != null)
        {
            lastSelected = EventSystem.current.currentSelectedGameObject;
            EventSystem.current.SetSelectedGameObject(cancelButton.gameObject);
        }
    }

    public void Confirm()
    {
        Application.Quit();
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
        if (EventSystem.current != null && lastSelected != null && lastSelected.activeInHierarchy)
            EventSystem.current.SetSelectedGameObject(lastSelected);
    }
}
