// Stand-in for NGUI's UISlicedSprite: a nine-sliced sprite
public class UISlicedSprite : UISprite
{
}
