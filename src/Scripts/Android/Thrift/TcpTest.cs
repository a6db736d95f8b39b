/*
 * A MonoBehaviour whose Unity lifecycle methods do nothing; its only effect is onBeginPKResponse
 * logging the response's Msg to the Unity console.
 */
using System.Net.Sockets;
using UnityEngine;

using Thrift.Protocol;

public class TcpTest : MonoBehaviour
{

    private bool mUpdate = true;

    void Start()
    {}

    void Update()
    {}

    private bool mLateUpdate = true;

    void LateUpdate()
    {
        if (mLateUpdate)
        {
        }
    }

    public void onBeginPKResponse(BeginPKResponse resp)
    {
        Debug.Log("$########################## onBeginPKResponse" + resp.Msg);
    }
}
