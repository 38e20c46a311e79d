// Stand-in for the game server's config data: reads the same JSON tables (assets/json/json) that the client reads.
using System.Text.Json;
using com.melretra.jxtz.protobuf;

/// <summary>One row of a config table; numbers may be JSON numbers or numeric strings, props are JSON text in a string.</summary>
public class Row
{
	readonly JsonElement e;
	public Row(JsonElement e) { this.e = e; }

	public string S(string key)
	{
		if (!e.TryGetProperty(key, out JsonElement v)) return "";
		return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
	}

	public int I(string key)
	{
		string s = S(key);
		return s == "" ? 0 : (int)double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>A prop array ("[{propId,count}]") or a single prop ("{propId,count}") as a list.</summary>
	public List<PropCount> Props(string key)
	{
		List<PropCount> list = new List<PropCount>();
		string s = S(key);
		if (string.IsNullOrWhiteSpace(s)) return list;
		using JsonDocument doc = JsonDocument.Parse(s);
		IEnumerable<JsonElement> items = doc.RootElement.ValueKind == JsonValueKind.Array
			? doc.RootElement.EnumerateArray() : new[] { doc.RootElement };
		foreach (JsonElement p in items)
		{
			Row r = new Row(p);
			list.Add(new PropCount { propId = r.I("propId"), count = r.I("count") });
		}
		return list;
	}
}

public static class Tables
{
	static readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();
	static string dir;

	public static void Load(string assetsDir) { dir = Path.Combine(assetsDir, "json", "json"); }

	/// <summary>The rows of a table, in file order; a missing table has none.</summary>
	public static List<Row> Get(string name)
	{
		if (tables.TryGetValue(name, out List<Row> rows)) return rows;
		rows = new List<Row>();
		foreach (string ext in new[] { ".json", ".txt", ".bytes" })
		{
			string path = Path.Combine(dir, name + ext);
			if (!File.Exists(path)) continue;
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
			foreach (JsonElement e in doc.RootElement.EnumerateArray()) rows.Add(new Row(e.Clone()));
			break;
		}
		tables[name] = rows;
		return rows;
	}

	public static Row Find(string table, string key, int value) => Get(table).Find(r => r.I(key) == value);

	/// <summary>A SystemConfig value, or the default when the key is missing.</summary>
	public static string Config(string key, string def)
	{
		Row r = Get("SystemConfig").Find(x => x.S("key") == key);
		return r == null ? def : r.S("value");
	}

	public static string PropName(int id)
	{
		Row r = Find("Prop", "prop_id", id);
		return r == null ? id.ToString() : r.S("name");
	}
}
