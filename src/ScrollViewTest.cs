using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScrollViewTest : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GameObject Target;
    public float XMul;
    public float YMul;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scrollbar value is the target's offset as a fraction of content size; x 300 in 1200-wide
        // content with XMul 1 gives 0.25.
        scrollRect.horizontalScrollbar.value = Target.transform.localPosition.x / scrollRect.content.rect.width * XMul;
        scrollRect.verticalScrollbar.value = Target.transform.localPosition.y / scrollRect.content.rect.height * YMul;
    }
}
