/*
 * Shows a list of ComicData through a fixed set of ComicBrief items. When there is more data than
 * items, UIWrapContent is enabled and calls OnResetBrief to reuse items for the scrolled rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicTable : MonoBehaviour
{

    public UILabel lableTitle;

    public UIWrapContent wrapRoot;
    public ComicBrief[] wrapList;
    private List<ComicData> wrapData;

    /// <summary>
    /// All items start hidden and wrapping off until Create supplies data.
    /// </summary>
    private void Start()
    {
        if (wrapRoot != null)
        {
            wrapRoot.onInitializeItem = OnResetBrief;
            wrapRoot.wrapEnable = false;
        }
        foreach (ComicBrief item in wrapList)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void Create(List<ComicData> dataList)
    {
        wrapData = dataList;
        for (int i = 0; i < wrapList.Length; i++)
        {
            if (i < wrapData.Count)
            {
                wrapList[i].gameObject.SetActive(true);
                wrapList[i].Init(wrapData[i]);
            }
            else
            {
                wrapList[i].gameObject.SetActive(false);
            }
        }
        if (wrapRoot != null)
        {
            // For example, 25 comics and 10 items enable wrapping with maxIndex 24, while 5 comics
            // leave wrapping off and hide items 5 to 9.
            if (wrapData.Count > wrapList.Length)
                wrapRoot.wrapEnable = true;
            else
                wrapRoot.wrapEnable = false;
            wrapRoot.minIndex = 0;
            wrapRoot.maxIndex = wrapData.Count - 1;
            wrapRoot.SortAlphabetically();
        }
    }

    public void Clear()
    {
        foreach (ComicBrief item in wrapList)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void OnResetBrief(GameObject go, int wrapIndex, int realIndex)
    {
        // Indexes past the data are ignored, leaving that item showing its previous comic.
        if (realIndex < wrapData.Count)
            wrapList[wrapIndex].Init(wrapData[realIndex]);
    }


}
