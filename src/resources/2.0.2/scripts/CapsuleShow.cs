/*
 * Holds a user name, a config string, a name and an Int32 type, each kept in a private field
 * behind a get/set property with no checks. The three strings read null until assigned, and type
 * starts at zero.
 */
using System;

public class CapsuleShow
{
    string mUserName = null;
    public string userName
    {
        get
        {
            return mUserName;
        }
        set
        {
            mUserName = value;
        }
    }

    string mConfig = null;
    public string config
    {
        get
        {
            return mConfig;
        }
        set
        {
            mConfig = value;
        }
    }

    Int32 mType = 0;
    public Int32 type
    {
        get
        {
            return mType;
        }
        set
        {
            mType = value;
        }
    }

    string mName = null;
    public string name
    {
        get
        {
            return mName;
        }
        set
        {
            mName = value;
        }
    }
}
