// Stand-in for SimpleJSON's JSONNode: parsing and reading handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonNode node;

		JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonNode.Parse(aJSON));
		}

		// a missing key or index gives a node with no value: AsInt 0, AsBool false, null as string
		public JSONNode this[string aKey]
		{
			get { return new JSONNode(node is JsonObject obj && obj.TryGetPropertyValue(aKey, out JsonNode child) ? child : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { return new JSONNode(node is JsonArray array && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null); }
		}

		public int Count
		{
			get { return node is JsonArray array ? array.Count : node is JsonObject obj ? obj.Count : 0; }
		}

		string Value
		{
			get
			{
				if (node is JsonValue value)
					return value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
				return node == null ? null : string.Empty;
			}
		}

		public int AsInt
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? (int)number : 0; }
		}

		public bool AsBool
		{
			get { return bool.TryParse(Value, out bool flag) ? flag : !string.IsNullOrEmpty(Value); }
		}

		public static implicit operator string(JSONNode d)
		{
			return d.Value;
		}
	}
}
