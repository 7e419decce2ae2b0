// Stand-in for the Branch referral SDK: sessions, share links and referral credits (setting BRANCH_CREDITS), answering on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Branch
{
	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);
	public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);
	public delegate void BranchCallbackWithStatus(bool changed, string error);

	static int credits = int.TryParse(Environment.GetEnvironmentVariable("BRANCH_CREDITS"), out int setting) ? setting : 0;
	static int loadedCredits;

	// Not Branch API: lets a test stand in for the referral server by setting the credits it holds.
	public static void SetCreditsForTest(int value)
	{
		credits = value;
	}

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		// The callback always gets empty link data and no error, unlike the real SDK, which passes
		// the data of the link that opened the app.
		Host.Later(() => callback(new BranchUniversalObject(), new BranchLinkProperties(), null));
	}

	public static void registerView(BranchUniversalObject universalObject)
	{
		Debug.Log("Branch: view registered " + universalObject.ToJsonString());
	}

	public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
	{
		string link = string.Format("https://share.example/?feature={0}&channel={1}&id={2}", Uri.EscapeDataString(linkProperties.feature),
			Uri.EscapeDataString(linkProperties.channel), Uri.EscapeDataString(universalObject.canonicalIdentifier));
		Debug.Log("Branch: share \"" + message + "\" " + link);
		Host.Later(() => callback(new Dictionary<string, object> { { "sharedLink", link }, { "sharedChannel", linkProperties.channel } }, null));
	}

	public static int getCredits()
	{
		return credits;
	}

	public static void loadRewards(BranchCallbackWithStatus callback)
	{
		Host.Later(() =>
		{
			bool changed = credits != loadedCredits;
			loadedCredits = credits;
			callback(changed, null);
		});
	}
}
