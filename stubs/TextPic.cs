// Stand-in for Unity UI Extensions' TextPic: a Text whose links raise onHrefClick with the link's name
// (ClickLink plays the player's tap on a link).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        [Serializable]
        public class HrefClickEvent : UnityEvent<string> { }

        public HrefClickEvent onHrefClick = new HrefClickEvent();

        public void ClickLink(string linkName) => onHrefClick.Invoke(linkName);
    }
}
