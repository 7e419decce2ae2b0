// Stand-in for the Branch referral SDK's BranchUniversalObject: the content a link points to.
using System.Collections.Generic;
using System.Text.Json;

public class BranchUniversalObject
{
	public string canonicalIdentifier = string.Empty;
	public string canonicalUrl = string.Empty;
	public string title = string.Empty;
	public string contentDescription = string.Empty;
	public string imageUrl = string.Empty;
	public Dictionary<string, string> metadata = new Dictionary<string, string>();

	public string ToJsonString()
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "$canonical_identifier", canonicalIdentifier }, { "$canonical_url", canonicalUrl }, { "$og_title", title },
			{ "$og_description", contentDescription }, { "$og_image_url", imageUrl }, { "metadata", metadata } });
	}
}
