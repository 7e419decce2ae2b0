// Stand-in for the Branch referral SDK's BranchLinkProperties: how a link is made and tracked.
using System.Collections.Generic;
using System.Text.Json;

public class BranchLinkProperties
{
	public List<string> tags = new List<string>();
	public string feature = string.Empty;
	public string channel = string.Empty;
	public string stage = string.Empty;
	public Dictionary<string, string> controlParams = new Dictionary<string, string>();

	public string ToJsonString()
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "~tags", tags }, { "~feature", feature }, { "~channel", channel }, { "~stage", stage }, { "control_params", controlParams } });
	}
}
