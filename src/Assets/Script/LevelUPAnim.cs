/*
 * Loads a level-up popup prefab, gives it a label text and sprite name, and shows it as a dialog
 * at a position. On its first Update the popup copies those values into its child widgets and
 * fixes its parent's layers. doClose either hides the popup or shows the dialog passed to show as
 * the place to go back to.
 */
using UnityEngine;


public class LevelUPAnim : MonoBehaviour 
{
    public string lblContent;
    public string sprtContentName;

    public bool mUpdate = true;

    public const string PrefabName = "Prefab/NewUI/LevelUpAnim";
    public GameObject mGOLblContent;

    public GameObject mGOSprtContent;

    /// <summary>
    /// Static, so every popup shares it and each call to show overwrites it; doClose reads it to
    /// choose between hiding and going back.
    /// </summary>
    public static GameObject mGOBackTo = null;

    public static void show(GameObject go, Vector3 position, string content, string sprtName, GameObject backTo = null)
    {
        GameObject obj = Util.LoadPrefab(PrefabName);

        if (obj != null)
        {
            LevelUPAnim anim = obj.GetComponent<LevelUPAnim>();
            anim.lblContent = content;
			anim.sprtContentName = sprtName;

            ScenesManager.showDialog(obj, go, position);
            mGOBackTo = backTo;
        }
    }
	
	void Update()
	{
        // mUpdate starts true, so the content is applied once, on the first frame after show has
        // filled the fields, and then skipped. It needs the object to have a parent by then.
        if (mUpdate)
        {
            NGUIUtil.setLblContent(mGOLblContent, lblContent);
            NGUIUtil.setSpriteContent(mGOSprtContent, sprtContentName);
            NGUIUtil.updateLayers(gameObject.transform.parent.gameObject, gameObject.transform.parent.gameObject.layer);

            mUpdate = false;
        }
	}

	public void doClose()
    {
        if (mGOBackTo == null)
        {
            ScenesManager.hideDialogItem(this.gameObject);
        }
        else
        {
            ScenesManager.showDialog(mGOBackTo);
        }
    }

    public void DestorySelf()
    {
        Destroy(this.gameObject);
    }
}
