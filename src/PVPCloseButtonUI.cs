/*
 * Close prompt for a PvP match. The exit and no buttons both toggle a confirmation panel, and the
 * yes button runs OnYesButtonPressEndDelegateList with this gameObject.
 */
using UnityEngine;

public class PVPCloseButtonUI : MonoBehaviour 
{
	public DelegateList<VoidDelegate> OnYesButtonPressEndDelegateList = new DelegateList<VoidDelegate>();
	
	public GameObject closeUIPlane;
	public TextMeshEx closeTittle;
	public UIButton exitButton;
	public UIButton yesButton;
	public UIButton noButton;
    private bool isCloseUIPlaneShow = false;

	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Start wires nothing, so init must be called to hook up the buttons, hide the panel and set
	/// the localized title.
	/// </summary>
	public void init()
	{
		exitButton.GetComponent<UIEventListener>().OnTouchStartDelegateList += exitButtonPress;
        yesButton.GetComponent<UIEventListener>().OnTouchStartDelegateList += yesButtonPress;
        noButton.GetComponent<UIEventListener>().OnTouchStartDelegateList += exitButtonPress;
		
		hideCloseUIPlane();
		closeTittle.setText(DatabaseManager.getRuntime().localeString(new object[]{"dialogs", "pvp", "endPVPTittle"}));
	}

    public void exitButtonPress(GameObject go)
    {
        if (isCloseUIPlaneShow == true)
        {
            isCloseUIPlaneShow = false;
            closeUIPlane.SetActive(false);
        }
        else
        {
            isCloseUIPlaneShow = true;
            closeUIPlane.SetActive(true);
        }
    }
	
	public void hideCloseUIPlane()
	{
        isCloseUIPlaneShow = false;
        closeUIPlane.SetActive(false);
	}

	public void yesButtonPress(GameObject go)
	{
		// This does not hide the panel; it only runs the listeners in list order.
		for (int i = 0; i < OnYesButtonPressEndDelegateList.Count; i++)
		{
			OnYesButtonPressEndDelegateList[i](gameObject);
		}
	}
}
