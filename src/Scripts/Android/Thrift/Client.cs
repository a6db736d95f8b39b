/*
 * Keeps one TCP connection in static state and bridges it to Unity's main thread. connect opens
 * the socket and starts a reading thread and a writing thread. The writer drains mWriteQueue,
 * serializing each Thrift object with a binary protocol behind a length and message-type header.
 * The reader parses that header, builds the matching Thrift type by name through reflection and
 * queues it. Update, on the main thread, hands each received object to every registered listener
 * whose GameObject is active. mRunning controls both loops, and stop and close clear it and drop
 * the socket.
 */
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System;
using System.Text;
using System.Collections;
using UnityEngine;
using System.IO.Compression;
using Ionic.Zlib;

using Thrift;
using Thrift.Transport;
using Thrift.Protocol;

public class Client : MonoBehaviour
{
    /// <summary>
    /// Both queues are synchronized because the reading and writing threads use them at the same
    /// time as the main thread.
    /// </summary>
    private static Queue mReadQueue = Queue.Synchronized(new Queue());
    private static Queue mWriteQueue = Queue.Synchronized(new Queue());
	
	/// <summary>
	/// Entries are keyed by the listener key, so each key holds at most one listener.
	/// </summary>
	private static System.Collections.Hashtable mListenerTable = System.Collections.Hashtable.Synchronized(new Hashtable());
	
	public class RemoteListenerEntity
	{
		public string key;
		public GameObject go;
		public MonoBehaviour listener;

		public RemoteListenerEntity(string key, GameObject go, MonoBehaviour listener)
		{
			this.key = key;
			this.go = go;
			this.listener = listener;
		}
	}
	
	public const string IP_ADDRESS = "127.0.0.1";
	
	public const int PORT = 8889;
	
	private static Socket mSocket = null;
	
	private static bool mRunning  = false;
	
	private static Client mClient;
	
	private static Thread mReadingThread;
	
	private static Thread mWritingThread;
	
	public static void registListener(string key, GameObject go, MonoBehaviour listener)
	{
		RemoteListenerEntity entity = new RemoteListenerEntity(key, go, listener);
		// An existing entry is removed first because Hashtable.Add throws on a duplicate key, so
		// registering again replaces the old listener.
		if(mListenerTable.ContainsKey(key))
		{
			mListenerTable.Remove(key);
		}
		mListenerTable.Add(key, entity);
	} 
	
	public static void unRegistListener(string key)
	{
		mListenerTable.Remove(key);
	}
	
	public static void sendMsg(object obj)
	{
		// This call only queues the object, and the writing thread serializes and sends it on its
		// next 50 ms poll.
		mWriteQueue.Enqueue(obj);
	}
	
	public static Client getClient()
	{
		return mClient;
	}
	
	void Start()
	{
		mClient = gameObject.GetComponent<Client>();
		
		if(mRunning)
		{
			startReadingAndWirting();
		}
	}
	
	void Update()
	{
		// Only one message is dispatched per frame, so a backlog drains at the frame rate.
		if(mReadQueue.Count > 0)
		{
			object obj = mReadQueue.Dequeue();
			if(obj != null)
			{
				// For a type named Foo the handler looked up on each listener is onFoo.
				string msgHandlerName = "on" + ReflectionUtil.getTypeName(obj);
				ArrayList nullListenerList = new ArrayList();
				foreach(DictionaryEntry entry in mListenerTable)
				{
					RemoteListenerEntity listenerEntity = (RemoteListenerEntity)entry.Value;
					try
					{
						// A listener whose GameObject is inactive or null is skipped but stays
						// registered.
						if(listenerEntity.go != null && listenerEntity.go.active)
						{
							Debug.Log("############################Listener: "+ listenerEntity.listener + " " + msgHandlerName + " " + obj);
							ReflectionUtil.callMethodWithName(listenerEntity.listener, msgHandlerName, new object[] {obj});
						}
					}
					catch(Exception ex)
					{
						Debug.Log("Error: " + ex);
						// Failing listeners are collected and removed after the loop, because
						// changing a Hashtable while enumerating it throws.
						nullListenerList.Add(listenerEntity);
					}
				}
				for(int i = nullListenerList.Count, j  = 0; j < i; j++)
				{
					mListenerTable.Remove(((RemoteListenerEntity)nullListenerList[j]).key);
				}
			}
		}
	}
	
	public bool connect(string ip, int port)
	{
		// A socket is opened only when nothing is running and no socket exists; otherwise the
		// current socket's state is returned. Errors from Connect reach the caller.
		if(!mRunning && mSocket == null)
		{
			Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			EndPoint ep = new IPEndPoint(IPAddress.Parse(ip), port);
			sock.Connect(ep);
			mSocket = sock;
			Debug.Log("Connect Success ... " + ip + " : " + port + " - " + sock.IsBound);
			
			startReadingAndWirting();
		}
		return mSocket.IsBound;
	}
	
	void startReadingAndWirting()
	{
		if(!mRunning)
		{
			mRunning = true;
			// A thread that is still alive is reused rather than started a second time.
			if(mReadingThread == null || !mReadingThread.IsAlive)
			{
				Debug.Log("****************** ReadThread Start ******************");
				mReadingThread = new Thread(read);
				mReadingThread.Start();
			}
			if(mWritingThread == null || !mWritingThread.IsAlive)
			{
				Debug.Log("****************** WriteThread Start ******************");
				mWritingThread = new Thread(write);
				mWritingThread.Start();
			}
		}
	}
	
	public bool stop()
	{
		if(mSocket != null && mRunning)
		{
			mSocket.Disconnect(false);
			mSocket.Close();
			mSocket = null;
			mRunning = false;
		}
		
		return true;
	}

	public byte[] wrapData(object obj)
	{
		byte[] rawData = wrap4Thrift(obj);
		Int32 totalSize = rawData.Length;
		// The length field counts the payload plus the 4-byte type field but not itself. A 20-byte
		// payload gives a length of 24 in a 28-byte frame, in BitConverter's machine byte order.
		byte[] lenData = BitConverter.GetBytes(totalSize + 4);
		byte[] wrappedData = new byte[8 + totalSize];
		for(int i = 0; i < 4; i++)
		{
			wrappedData[i] = lenData[i];
		}
		
		Debug.Log("SendMsg: " + ReflectionUtil.getTypeName(obj));
		// The type code is the MSGTYPE member whose name matches the object's type name.
		int msgType = (int)ReflectionUtil.getValueOf(typeof(MSGTYPE), ReflectionUtil.getTypeName(obj));
		byte[] msgTypeData = BitConverter.GetBytes(msgType);
		for(int i = 0; i < 4; i++)
		{
			wrappedData[4 + i] = msgTypeData[i];
		}
		
		for(int i = 0; i < totalSize; i++)
		{
			wrappedData[8 + i] = rawData[i];
		}
		
		return wrappedData;
	}
	
	public byte[] wrap4Thrift(object obj)
	{
		Debug.Log("Start wrap4Thrift");
		byte[] rawData = new byte[128];
		CSharpBufTransport transport = new CSharpBufTransport(rawData);
		TBinaryProtocol portocol = new TBinaryProtocol(transport);
		TBase tobj = (TBase)obj;
		tobj.Write(portocol);
		// The transport's position is the number of bytes written, so the result is trimmed to
		// exactly that length.
		int len = transport.getPosition();
		byte[] data = new byte[len];
		System.Buffer.BlockCopy(transport.getData(), 0, data, 0, len);
		Debug.Log("End wrap4Thrift");
		return data;
	}

	public static bool close()
	{
		if(mSocket != null)
		{
			mSocket.Close();
			mSocket = null;
			mRunning = false;
		}
		
		return true;
	}
	
	public void printBytes(byte[] bs)
	{
		StringBuilder sb = new StringBuilder();
		foreach(byte b in bs)
		{
			sb.Append(b).Append(", ");
		}
		Debug.Log("PrintBytes: " + sb.ToString());
	}
	
	private void send(byte[] data)
	{
		if(mSocket != null && mSocket.IsBound && data != null)
		{
			 StringBuilder sb = new StringBuilder();
		
			 foreach(byte b in data)
			 {
			     sb.Append(b).Append(".");
			 }
			
			 Debug.Log(sb.ToString());
			Debug.Log("TCP Send Msg: " + data.Length);
			// The send is not retried, and the returned count is only logged.
			int n = mSocket.Send(data, data.Length, 0);
			Debug.Log("Send Res: " + n);
		}
	}
	
	void OnDestroy()
	{
		// The socket is closed here only when mRunning is false. OnApplicationQuit clears the flag
		// first, so quitting closes the connection.
		if(!mRunning)
		{
			if(mSocket != null)
			{
				mSocket.Disconnect(false);
				mSocket.Close();
			}
		}
	}

	void OnApplicationQuit()
	{
		mRunning = false;
		OnDestroy();
	}
	
	public void write()
	{
		while(mRunning)
		{
			if(mWriteQueue.Count > 0)
			{
				object obj = mWriteQueue.Dequeue();
				if(obj != null)
				{
					send(wrapData(obj));
				}
			}
			// The writer polls every 50 ms and exits once mRunning turns false.
			Thread.Sleep(50);
		}
	}
	
	private static bool receiveFully(byte[] buf, int count)
	{
		int offset = 0;
		while(offset < count)
		{
			// Receive may return fewer bytes than asked for, so the loop continues until count
			// bytes arrive. A zero or negative result means the peer closed the connection.
			int n = mSocket.Receive(buf, offset, count - offset, SocketFlags.None);
			if(n <= 0)
			{
				return false;
			}
			offset += n;
		}
		return true;
	}
	
    public void read()
    {
        while (mRunning)
        {
			try
			{
				Thread.Sleep(50);
	            byte[] headerData = new byte[8];
	            if (!receiveFully(headerData, 8))
	            {
	                close();
	                break;
	            }
	            byte[] msgLengthData = new byte[4];
				byte[] msgTypeData = new byte[4];
				System.Buffer.BlockCopy(headerData,0,msgLengthData,0,4);
				System.Buffer.BlockCopy(headerData,4,msgTypeData,0,4);
				
				int msgLength = BitConverter.ToInt32(msgLengthData, 0);
				int msgType = BitConverter.ToInt32(msgTypeData, 0);
				// A length that is negative or larger than the socket's receive buffer is
				// rejected, and the loop moves on to read another header.
				if (msgLength < 0 || msgLength > mSocket.ReceiveBufferSize)
				{
					continue;
				}
	            byte[] msgData = new byte[msgLength];
	            if (!receiveFully(msgData, msgLength))
	            {
	                close();
	                break;
	            }
				
				string msgName = ReflectionUtil.getFieldNameWithValueOf(typeof(MSGTYPE), msgType);
				if(msgName == null || msgName.Length <= 0)
				{
					continue;
				}
				string nameSpace = typeof(MSGTYPE).Namespace;
				string dot = nameSpace != null && nameSpace.Length > 0 ? "." : string.Empty;
			    // With the namespace Proto and the name Foo, the class name built here is
			    // Proto.Foo. Without a namespace it is just Foo.
			    string className = nameSpace + dot + msgName;
				TBase obj = (TBase) ReflectionUtil.getObjWithName(className);
				// Unknown type codes or classes drop the message after its body has been read.
				if(obj == null)
				{
					continue;
				}

				CSharpBufTransport transport = new CSharpBufTransport(msgData);
				TBinaryProtocol portocol = new TBinaryProtocol(transport);
				obj.Read(portocol);
				mReadQueue.Enqueue(obj);

	        }
	        catch (System.Exception ex)
	        {
                // Exceptions are logged and the loop keeps running while mRunning is true.
                Thread.Sleep(50);
				Debug.Log(ex.Message);
	        }
        }
    }
	
}
