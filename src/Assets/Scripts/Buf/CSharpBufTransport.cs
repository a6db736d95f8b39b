/*
 * Presents a byte array to Thrift as an in-memory transport. One position is shared by reading and
 * writing: Read stops at mLen, while Write grows the array through checkByteSizeEnough. Open,
 * Close and Dispose do nothing.
 */
using System;
using Thrift.Transport;

public class CSharpBufTransport : TTransport
{

	private byte[] mData;
	private int mPos;
	private int mLen;
	
	public CSharpBufTransport (byte[] data)
	{
		mData = data;
		mPos = 0;
		mLen = data.Length;
	}

	public byte[] getData ()
	{
		return mData;
	}
	
	public override int Read (byte[] buf, int off, int len)
	{	
		int restLength = mLen - mPos;
		
		if (restLength <= 0)
		{	//End of stream
			return 0;
		}
		
		// Copies at most len bytes, fewer near the end: with 10 bytes left and len 16 it returns
		// 10, and 0 on the next call.
		int realLength = (restLength > len) ? len : restLength;
		
		Buffer.BlockCopy(mData, mPos, buf, off, realLength);
		mPos += realLength;
		return realLength;
	}

	public override void Write (byte[] buf)
	{
		checkByteSizeEnough(buf.Length); 
	
		Buffer.BlockCopy(buf, 0, mData, mPos, buf.Length);
		mPos += buf.Length;
	}
	
	public override void Write (byte[] buf, int off, int len)
	{	
		byte[] destBuf = new byte[len];
		Buffer.BlockCopy (buf, off, destBuf, 0, len);

		Write (destBuf);
	}
			
	private void checkByteSizeEnough (int len)
	{
		if (mPos + len > mLen)
		{
			// With mPos 100 and len 50 over an mLen of 120, the new array holds 278 bytes, and
			// only the first mPos bytes are copied into it.
			mLen = mPos + len + 128; //save addtional size 			
			byte[] _tempBuf = new byte[mLen];
			
			Buffer.BlockCopy(mData, 0, _tempBuf, 0, mPos);
				
			mData = _tempBuf;	
		}
	}
	
	public override bool IsOpen
	{
		get
		{
			return true;
		}
	}

	public override void Open ()
	{
	}

	public override void Close ()
	{
	}

	protected override void Dispose (bool disposing)
	{
	}
	
	public int getPosition ()
	{
		return mPos;
	}
}
