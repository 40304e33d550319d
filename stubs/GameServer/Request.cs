// Stands in for the game's server: a user account and one decoded request.
using System.Collections.Generic;
using System.Net;
using System.Text.Json;

class User
{
    public long Uid;
    public string Name;
    public string Password;
    public long Balance;
}

class Request
{
    public int Type;
    public IPEndPoint From; // null for HTTP
    public User User;       // the session's user, if any
    public Dictionary<string, JsonElement> Data;

    public bool Has(string key) { return Data.ContainsKey(key); }

    public string Str(string key)
    {
        JsonElement e;
        if (!Data.TryGetValue(key, out e) || e.ValueKind == JsonValueKind.Null) return "";
        return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
    }

    public long Long(string key)
    {
        JsonElement e;
        if (!Data.TryGetValue(key, out e)) return 0;
        long l;
        double d;
        if (e.ValueKind == JsonValueKind.Number)
            return e.TryGetInt64(out l) ? l : (long)e.GetDouble();
        string s = Str(key).Trim();
        if (long.TryParse(s, out l)) return l;
        if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return (long)d;
        return 0;
    }
}
