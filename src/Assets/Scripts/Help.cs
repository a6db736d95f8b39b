/*
 * Shows a help screen with three tabs. Selecting a tab gives its button the clicked sprite and the
 * other two buttons their normal sprites, and shows only that tab's content. showCoin, showToy and
 * showPK select tabs 0, 1 and 2, and the screen opens on tab 0.
 */
using UnityEngine;



public class Help : ScenesBase 
{
    public GameObject[] mGOBtns;

    public GameObject[] mGOSprts;

    public GameObject mGOSprtHelp;

    public string[] mSprtBtnNormalName = new string[3]{
        "help1",
        "help2",
        "help3",
    };

    public string[] mSprtBtnClickedName = new string[3]{
        "help11",  
        "help22",
        "help33",
    };

    public string[] mSprtName = new string[3]{
        "help_1",
        "help_2",
        "help_3",
    };

    public override void OnStart()
    {
        initBtns(0);
    }

    private void initBtns(int index)
    {
        // Fixed at three tabs, so mGOBtns and mGOSprts need at least three entries each, matching
        // the three sprite-name arrays.
        for (int i = 0;i < 3; ++ i)
        {
            NGUIUtil.setSpriteContent(mGOBtns[i], (index == i?mSprtBtnClickedName[i]:mSprtBtnNormalName[i]));
            mGOSprts[i].SetActiveRecursively(i == index);
        }
    }

    private void switchContent(int index)
    {
        
        // Indexes outside 0 to 2 are ignored and the current tab stays selected.
        if (index >= 0 && index < 3)
        {
            initBtns(index);
        }
    }

    public void showCoin()
    {
        switchContent(0);
    }
    public void showToy()
    {
        switchContent(1);
    }
    public void showPK()
    {
        switchContent(2);
    }
    
    public void doClose()
    {
        ScenesBase.hideDialog();
    }
}
