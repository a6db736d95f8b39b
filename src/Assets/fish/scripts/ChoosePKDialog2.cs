/*
 * Lets the player start a PK match paid in one of two balances. Start refreshes the user's PK
 * info. ChooseGold and ChooseZuanshi pass a currency type and a stake to playCatcher. playCatcher
 * checks the local balance, asks the server for a game host and, on success, connects the shared
 * Client and swaps this dialog for the PK2 panel. mLoading blocks a second request while one is in
 * flight.
 */
using System;
using UnityEngine;
using static WeltelixAPI;

public class ChoosePKDialog2 : MonoBehaviour
{

    private string mIp;
    private int mPort;
    /// <summary>
    /// Set by the request's first delegate and cleared by each of the later ones. While set, it
    /// blocks further requests.
    /// </summary>
    private bool mLoading;

    // Use this for initialization

    void Start()
    {
        UserManager.updateUserPKInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void doClose()
    {
        ScenesManager2.dismissDialog();
    }


    /// <summary>
    /// Type 1 with a stake of 20; ChooseZuanshi uses type 0 with a stake of 5.
    /// </summary>
    public void ChooseGold()
    {
        playCatcher(1, 20);
    }

    public void ChooseZuanshi()
    {
        playCatcher(0, 5);
    }

    public void playCatcher(int type, int money)
    {

        if (mLoading)
        {
            ScenesManager.showToast(gameObject, "正在连接，请稍后…", 3, new Vector3(0, 0, 0), "xiaoxiong");
            return;
        }

        // Stake and type are written to PK2 before the balance check, so they change even when the
        // request is refused.
        PK2.Money = money;
        PK2.Type = type;

        if (type == 0)
        {

            // Refuses when the stake exceeds the balance. A balance0 of 4 against a stake of 5
            // gives -1 and shows a toast.
            if ((UserManager.getAccount().balance0 - money) < 0)
            {
                ScenesManager.showToast(gameObject, "钻石不够！", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                return;
            }

        }

        if (type == 1)
        {
            if ((UserManager.getAccount().balance1 - money) < 0)
            {
                ScenesManager.showToast(gameObject, "金币不够！", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
                return;
            }
        }

        WeltelixAPI.PK.playCatcher(type, money, new RPC.Callback(delegate ()
        {
            mLoading = true;
        }, delegate (String res, System.Net.WebHeaderCollection headers)
        {
            try
            {
                Debug.Log("playCatcher:" + res);
                if (res != null && res.Length > 0)
                {
                    PlayCatcherResult result = JsonUtil.DeserializeObject<PlayCatcherResult>(res);
                    if (result != null)
                    {
                        if (result.code == 0)
                        {
                            mIp = result.data.ip;
                            mPort = (int)result.data.port;

                            DDebug.Log("Connect: " + mIp + " - " + mPort);

                            // The panel switches only if connect succeeds. A failed connect or a
                            // nonzero code leaves the dialog open with no message.
                            if (Client.getClient().connect(mIp, mPort))
                            {
                                ScenesManager2.showPanel("Prefab/NewUI2/PK2");
                                ScenesManager2.dismissDialog();
                            }


                        }
                    }
                }
            }
            finally
            {
                // Clears the guard even if parsing or connecting throws.
                mLoading = false;
            }
        }, delegate (String res)
        {
            mLoading = false;
        }, delegate ()
        {
            mLoading = false;
        }));
    }
}
