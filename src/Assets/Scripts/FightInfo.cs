/*
 * Holds one two-player match record as plain fields, each behind a pass-through property, with a
 * "user" side and a "peer" side (id, nickname, figure URL) plus round, status, scores and long
 * timestamps. It also answers questions relative to the viewer. GetOtherName and GetOtherUrl
 * compare the signed-in account from UserManager with the user side to return the opponent's data.
 * isMyTurn works out whose move it is from the round's parity and the status. ToString flattens
 * every field into one labelled line.
 */
using System;
using System.Text;

public class FightInfo
{
    private long mId;

    private long mUserId;

    private String mUserNickname;

    private String mUserFigureUrl;

    private long mPeerId;

    private String mPeerNickname;

    private String mPeerFigureUrl;

    /// <summary>
    /// Only the parity of this value matters to isMyTurn.
    /// </summary>
    private int mRound;

    private int mGender;

    /// <summary>
    /// isMyTurn compares this with Constants.FightStatus.BEGIN and END, and any other value makes
    /// it return false for both sides.
    /// </summary>
    private int mStatus;

    private int mUserScore;

    private int mPeerScore;

    private long mUpdateDate;

    private long mCreateDate;

    private long mLastPushDate;

    private int mPush;

    private bool mPusher;

    public long id
    {
        get
        {
            return this.mId;
        }
        set
        {
            this.mId = value;
        }
    }

    public long userId
    {
        get
        {
            return this.mUserId;
        }
        set
        {
            this.mUserId = value;
        }
    }

    public String userNickname
    {
        get
        {
            return this.mUserNickname;
        }
        set
        {
            this.mUserNickname = value;
        }
    }

    public String userFigureUrl
    {
        get
        {
            return this.mUserFigureUrl;
        }
        set
        {
            this.mUserFigureUrl = value;
        }
    }

    public long peerId
    {
        get
        {
            return this.mPeerId;
        }
        set
        {
            this.mPeerId = value;
        }
    }

    public String peerNickname
    {
        get
        {
            return this.mPeerNickname;
        }
        set
        {
            this.mPeerNickname = value;
        }
    }

    public String peerFigureUrl
    {
        get
        {
            return this.mPeerFigureUrl;
        }
        set
        {
            this.mPeerFigureUrl = value;
        }
    }

    public int round
    {
        get
        {
            return this.mRound;
        }
        set
        {
            this.mRound = value;
        }
    }

    public int gender
    {
        get
        {
            return this.mGender;
        }
        set
        {
            this.mGender = value;
        }
    }

    public int status
    {
        get
        {
            return this.mStatus;
        }
        set
        {
            this.mStatus = value;
        }
    }

    public int userScore
    {
        get
        {
            return this.mUserScore;
        }
        set
        {
            this.mUserScore = value;
        }
    }

    public int peerScore
    {
        get
        {
            return this.mPeerScore;
        }
        set
        {
            this.mPeerScore = value;
        }
    }

    public long updateDate
    {
        get
        {
            return this.mUpdateDate;
        }
        set
        {
            this.mUpdateDate = value;
        }
    }

    public long createDate
    {
        get
        {
            return this.mCreateDate;
        }
        set
        {
            this.mCreateDate = value;
        }
    }

    public long lastPushDate
    {
        get
        {
            return this.mLastPushDate;
        }
        set
        {
            this.mLastPushDate = value;
        }
    }

    public int push
    {
        get
        {
            return this.mPush;
        }
        set
        {
            this.mPush = value;
        }
    }

    public bool pusher
    {
        get
        {
            return this.mPusher;
        }
        set
        {
            this.mPusher = value;
        }
    }

    /// <summary>
    /// Declared without override, so it hides object.ToString. Only calls made through a
    /// FightInfo-typed reference reach it, while calls through object use the base method. Fields
    /// appear in declaration order, each after a label that starts with a space.
    /// </summary>
    public String ToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("Id: ").Append(this.mId).Append(" UserId: ").Append(this.mUserId);
        builder.Append(" UserNickname: ").Append(this.mUserNickname);
        builder.Append(" UserFigureUrl: ").Append(this.mUserFigureUrl);
        builder.Append(" PeerId: ").Append(this.mPeerId);
        builder.Append(" PeerNickname: ").Append(this.mPeerNickname);
        builder.Append(" PeerFigureUrl: ").Append(this.mPeerFigureUrl);
        builder.Append(" Round: ").Append(this.mRound).Append(" Gender: ").Append(this.mGender);
        builder.Append(" Status: ").Append(this.mStatus).Append(" UserScore: ").Append(this.mUserScore);
        builder.Append(" PeerScore: ").Append(this.mPeerScore).Append(" UpdateDate: ").Append(this.mUpdateDate);
        builder.Append(" CreateDate: ").Append(this.mCreateDate);
        builder.Append(" LastPushDate: ").Append(this.mLastPushDate).Append(" Push: ").Append(this.mPush);
        builder.Append(" Pusher: ").Append(this.mPusher);

        return builder.ToString();
    }

    /// <summary>
    /// The signed-in account decides which name comes back. If that account is the user side, the
    /// peer's nickname is returned. For any other id, including the peer or an unrelated account,
    /// the user-side nickname is returned.
    /// </summary>
    public string GetOtherName()
    {
        if (UserManager.getUser().id.Value == this.mUserId)
        {
            return this.mPeerNickname;
        }
        return this.mUserNickname;
    }

    /// <summary>
    /// Makes the same side choice as GetOtherName, applied to the figure URLs, so keep the two
    /// comparisons in step.
    /// </summary>
    public string GetOtherUrl()
    {
        if (UserManager.getUser().id.Value == this.mUserId)
        {
            return this.mPeerFigureUrl;
        }
        return this.mUserFigureUrl;
    }

    /// <summary>
    /// The user side moves when an odd round has ENDed or an even round has BEGUN, and the peer
    /// side moves in the opposite cases. The given id is only checked against peerId, so any id
    /// other than the peer's counts as the user side. For example, round 3 with status END gives
    /// true for the user and false for the peer.
    /// </summary>
    public bool isMyTurn(long userId)
    {
        int fightStatus = this.status;
        if (this.peerId != userId)
        {
            // && binds tighter than ||, so each parity test pairs with its own status test.
            if (mRound % 2 == 1 && fightStatus == Constants.FightStatus.END 
            || mRound % 2 == 0 && fightStatus == Constants.FightStatus.BEGIN)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (mRound % 2 == 0 && fightStatus == Constants.FightStatus.END 
            || mRound % 2 == 1 && fightStatus == Constants.FightStatus.BEGIN)
            {
                return true;
            }
            return false;
        }
    }
}
