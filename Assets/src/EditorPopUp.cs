/*
 * Message popup: Initialzie finds the text child, SetMassegePopUp sets the message and shows the
 * popup, and Close hides it again.
 */
using TMPro;
using UnityEngine;

public class EditorPopUp : MonoBehaviour {

    private TextMeshProUGUI m_message;

    public EditorPopUp()
    {
    }

    public void Initialzie()
    {
        // Must run before SetMassegePopUp, which writes to this field.
        m_message = this.transform.Find( "MessageBack/Text" ).GetComponent<TextMeshProUGUI>();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void SetMassegePopUp( string message = "")
    {
        m_message.text = message;
        this.gameObject.SetActive( true );
    }

    public void OpenAnimationEnd()
    {

    }

    private void aniEventDisableObject()
    {
        this.gameObject.SetActive( false );
    }
}
