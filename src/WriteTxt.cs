/*
 * Text cell whose label spans the screen width minus padding on both sides. When the text contains
 * http:, it colors each URL word and adds a click that copies the first URL to the clipboard and
 * shows a toast.
 */
using UnityEngine;

public class WriteTxt : MonoBehaviour
{
    public UILabel content;

    public void Init(WritingTxtData data)
    {
        if (content == null)
        {
            content = GetComponentInChildren<UILabel>();
        }

        // The label's left edge sits padding in from the screen's left, so a width of 720 and
        // padding of 20 give x -340 and width 680.
        content.transform.localPosition = new Vector3(-SoftGlobal.SoftWidth * 0.5f + data.padding, 0, 0);
        content.width = SoftGlobal.SoftWidth - data.padding * 2;
        content.text = data.txt;

        if (data.txt.Contains("http:"))
        {
            NGUITools.AddWidgetCollider(gameObject);
            UIButton clickCopy = gameObject.AddComponent<UIButton>();
            clickCopy.onClick.Add(new EventDelegate(OnCopy));
            SignText();
        }
    }

    private void SignText()
    {
        string[] urlSigns = content.text.Split(' ');

        for (int i = 0; i < urlSigns.Length; i++)
        {
            if (urlSigns[i].Contains("http"))
            {
                urlSigns[i] = urlSigns[i].Insert(0, "[0000ff]");
                urlSigns[i] = urlSigns[i].Insert(urlSigns[i].Length, "[-]");
            }
        }

        content.text = string.Join(" ", urlSigns);
    }

    //just copy http url
    private void OnCopy()
    {
        string[] urlSigns = content.text.Split(' ');

        for (int i = 0; i < urlSigns.Length; i++)
        {
            if (urlSigns[i].Contains("http"))
            {
                string url = urlSigns[i].Substring(8, urlSigns[i].Length - 11);
                SaveToClipboard(url);

                string copyResult = string.Format(SoftString.FormatClipboard, url);
                SoftManager.Singleton().GetWindowTips().ShowToast(copyResult);
                break;
            }
        }
    }

    private void SaveToClipboard(string txt)
    {
        AndroidClipboard.Save(txt);
    }

    private void Update() 
    {
    }
}
