/*
 * Fills the head-to-head score card from a FightInfo. It first works out which side is the current
 * user. That side's score shows as "my" score, plus one if a toy was caught. The other side
 * supplies the peer name and score. Both avatars load asynchronously and are shown through a new
 * unlit transparent material.
 */
using UnityEngine;

public class PKVsResult : MonoBehaviour
{
    public UITexture myIcon;
    public UITexture peerIcon;
    public UILabel peerName;
    public UILabel myScore;
    public UILabel peerScore;

    public void setMyIcon(Texture2D texture, object tag)
    {
        if (myIcon != null && texture != null)
        {
            myIcon.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            myIcon.material.mainTexture = texture;
        }
    }

    public void setPeerIcon(Texture2D texture, object tag)
    {
        if (peerIcon != null && texture != null)
        {
            peerIcon.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            peerIcon.material.mainTexture = texture;
        }
    }

    private void setScore(UILabel s0, int? score)
    {
        // A missing score shows as 0.
        if (score == null)
        {
            score = 0;
        }
        s0.text = string.Empty + score;
    }

    public void UpdateUI(FightInfo fightInfo, bool isCatched)
    {
        
        if(UserManager.getUser().id.Value == fightInfo.userId)
        {
            peerName.text = StringUtil.ellipsis(fightInfo.peerNickname, 5, "...");
            setScore(peerScore, fightInfo.peerScore);
            // Adding 1 to a null int? gives null, so setScore still shows 0.
            setScore(myScore, isCatched ? fightInfo.userScore + 1 : fightInfo.userScore);
        }
        else
        {
            peerName.text = StringUtil.ellipsis(fightInfo.userNickname, 5, "...");
            setScore(peerScore, fightInfo.userScore);
            setScore(myScore, isCatched ? fightInfo.peerScore + 1 : fightInfo.peerScore);
        }

        // The current user's own figure URL is used here, not one taken from fightInfo.
        ImageCache.get(this.gameObject, UserManager.getUser().figureUrl, setMyIcon);
        ImageCache.get(this.gameObject, fightInfo.GetOtherUrl(), setPeerIcon);
    }
}
