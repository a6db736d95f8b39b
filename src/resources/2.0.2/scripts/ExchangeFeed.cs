/// <summary>
/// Holds four strings for one feed entry: nickname, figure URL, content and date. Each is stored in
/// a private field behind a get/set property with no validation. All four read null until set, and
/// the date is kept as text rather than a number.
/// </summary>
public class ExchangeFeed
{
    string mNickname = null;
    public string nickname
    {
        get
        {
            return mNickname;
        }
        set
        {
            mNickname = value;
        }
    }

    string mFigureUrl = null;
    public string figureUrl
    {
        get
        {
            return mFigureUrl;
        }
        set
        {
            mFigureUrl = value;
        }
    }

    string mContent = null;
    public string content
    {
        get
        {
            return mContent;
        }
        set
        {
            mContent = value;
        }
    }
    string mDate = null;
    public string date
    {
        get
        {
            return mDate;
        }
        set
        {
            mDate = value;
        }
    }
}
