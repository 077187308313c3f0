using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;

public class HrefManager : MonoBehaviour
{
    //Store hyperlink data
    public List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails>();

    /// <summary>
    /// The listener is added on every enable and removed on every disable.
    /// </summary>
    void OnEnable()
    {
        //Adding a link click callback/listener
        gameObject.GetComponent<TextPic>().onHrefClick.AddListener(OnHrefClick);
    }

    //this function will call when this script is disable
    void OnDisable()
    {
        //removing the link click callback/listener
        gameObject.GetComponent<TextPic>().onHrefClick.RemoveListener(OnHrefClick);
    }

    // This function will be called on link click
    void OnHrefClick(string hrefName)
    {
        //print which link is click
        Debug.Log("Click on the " + hrefName);

        // The first entry whose name matches the clicked href is opened; names with no entry do
        // nothing.
        for (int i = 0; i < hyperLinkDetails.Count; i++)
        {
            if (hyperLinkDetails[i].hyperlinkName == hrefName)
            {
                //open url
                Application.OpenURL(hyperLinkDetails[i].hyperlinkURL);
                break;
            }
        }
    }
}

//create custom hyperlink with name and url
[System.Serializable]
public class HyperLinkDetails
{
    public string hyperlinkName;
    public string hyperlinkURL;
}
