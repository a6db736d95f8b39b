/*
 * Shows a label and a texture loaded from url, applying them in the per-frame Update once url is
 * non-empty and content is non-null.
 */
using System;
using UnityEngine;

public class NewStyleLevelListItem : MonoBehaviour
{
    public GameObject mGOImg;
    public GameObject mGOLbl;
    public string url;
    public string content;

    private bool mUpdate = true;

    public void updateContent(string cont)
    {
        content = cont;
        mUpdate = true;
    }

    void Update()
    {
        // Until both are set, mUpdate stays true and this is checked again every frame.
        if (mUpdate && url != null && url.Length > 0 && content != null)
        {
            setupContent();
            mUpdate = false;
        }
    }

    void setupContent()
    {

        NGUIUtil.setLblContent(mGOLbl, content);

        ImageCache.get(gameObject, url, delegate(Texture2D txtr, System.Object tag)
        {
            // A null texture leaves the current image unchanged.
            if (txtr != null)
            {
                NGUIUtil.setTextureContent(mGOImg, txtr);
            }
        });
    }
}
