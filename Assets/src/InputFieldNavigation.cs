/*
 * Handles the Tab key in the editor. When a field tagged "input" is selected, Tab and Shift+Tab
 * move focus through a registered list of TMP input fields and wrap at both ends. Otherwise,
 * pressing Tab shows a count popup and releasing it hides the popup. The list is filled from
 * outside through AddSelectTablList and emptied with ClearSelectTabList. Update reads the
 * EventSystem captured in Start.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldNavigation : MonoBehaviour
{
    public enum NavigationDirection
    {
        Down, Up
    }

    public InputFieldNavigation.NavigationDirection Direction;

    public EditorBlockCountPopup m_countPopup;
    /// <summary>
    /// Captured once in Start; Update reads its selected object every frame.
    /// </summary>
    EventSystem system;

    /// <summary>
    /// The order of this list is the Tab order.
    /// </summary>
    List<GameObject> m_selectTabList;



    void Start()
    {
        this.system = EventSystem.current;
    }

    public List<GameObject> SelectTabList { get { return this.m_selectTabList; } }

    /// <summary>
    /// Creates the list lazily, so fields can be registered before or after Start. Duplicates are
    /// not checked: a field added twice appears twice, and IndexOf finds its first entry.
    /// </summary>
    public void AddSelectTablList(GameObject go)
    {
        if (this.m_selectTabList == null)
        {
            this.m_selectTabList = new List<GameObject>();
        }

        this.SelectTabList.Add(go);
    }

    /// <summary>
    /// Also creates the list if needed, so after this call the list is empty but not null.
    /// </summary>
    public void ClearSelectTabList()
    {
        if (this.m_selectTabList == null)
        {
            this.m_selectTabList = new List<GameObject>();
        }

        this.SelectTabList.Clear();
    }

    public void Update()
    {
        if (this.system.currentSelectedGameObject != null)
        {
            if (Input.GetKeyDown(KeyCode.Tab) == true)
            {
                if (this.system.currentSelectedGameObject.tag == "input")
                {
                    // IndexOf gives -1 if the selected field was never registered, so forward Tab
                    // then lands on index 0 and Shift+Tab on the last.
                    int currentIndex = this.m_selectTabList.IndexOf(this.system.currentSelectedGameObject);
                    if ((Input.GetKey(KeyCode.LeftShift) == true || (Input.GetKey(KeyCode.RightShift) == true)))
                    {
                        // Example with 120 registered fields: index 0 wraps to 119, and index 5
                        // goes to 4.
                        if (currentIndex <= 0)
                        {
                            currentIndex = this.m_selectTabList.Count - 1;
                        }
                        else
                        {
                            currentIndex--;
                        }
                    }
                    else
                    {
                        // Forward Tab wraps from the last entry to 0. With 120 fields, index 119
                        // becomes 0 and index 7 becomes 8.
                        if (currentIndex == this.m_selectTabList.Count - 1)
                        {
                            currentIndex = 0;
                        }
                        else
                        {
                            currentIndex++;
                        }
                    }

                    // Only entries carrying a TMP_InputField are focused; an entry without one
                    // leaves the selection unchanged.
                    Selectable next = this.m_selectTabList[currentIndex].GetComponent<TMP_InputField>();

                    if (next != null)
                    {
                        this.system.SetSelectedGameObject(next.gameObject);
                        next.Select();
                        TMP_InputField inputfield = next as TMP_InputField;
                        if (inputfield != null)
                        {
                            inputfield.OnPointerClick(new PointerEventData(this.system));
                        }
                    }
                }
                else
                {
                    // With a non-input object selected, Tab opens the count popup. UpdateData
                    // refreshes it only at the moment it opens, not on every frame while Tab is
                    // held.
                    if (this.m_countPopup.gameObject.activeSelf == false)
                    {
                        this.m_countPopup.gameObject.SetActive(true);
                        this.m_countPopup.UpdateData();
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.Tab) == true)
            {
                // Releasing Tab hides the popup in this branch and in the nothing-selected branch
                // below.
                if (this.m_countPopup.gameObject.activeSelf == true)
                {
                    this.m_countPopup.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // With nothing selected, Tab shows the popup on press and hides it on release, as
            // above.
            if (Input.GetKeyDown(KeyCode.Tab) == true)
            {
                if (this.m_countPopup.gameObject.activeSelf == false)
                {
                    this.m_countPopup.gameObject.SetActive(true);
                    this.m_countPopup.UpdateData();
                }
            }
            else if (Input.GetKeyUp(KeyCode.Tab) == true)
            {
                if (this.m_countPopup.gameObject.activeSelf == true)
                {
                    this.m_countPopup.gameObject.SetActive(false);
                }
            }
        }
    }
}
