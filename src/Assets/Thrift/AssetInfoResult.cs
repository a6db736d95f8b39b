/*
 * Asset metadata result whose string fields start empty rather than null.
 */
using System;

public class AssetInfoResult : Result
{
	public long assetSize;
	public String assetName = string.Empty;
	public String assetVersion = string.Empty;
	public String assetUrl = string.Empty;
	public String localPath = string.Empty;
}
