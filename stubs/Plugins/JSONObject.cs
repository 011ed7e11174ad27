/*
 * Stand-in for the JSONObject asset-store plug-in: parses a JSON text into a tree that keeps the
 * order of keys, with only the members the game reads. The parsing is handed on to Newtonsoft.Json.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public bool b;

    public JSONObject(string testo) : this(JToken.Parse(testo)) { }

    JSONObject(JToken token)
    {
        switch (token)
        {
            case JObject o:
                type = Type.OBJECT;
                keys = o.Properties().Select(p => p.Name).ToList();
                list = o.Properties().Select(p => new JSONObject(p.Value)).ToList();
                break;
            case JArray a:
                type = Type.ARRAY;
                list = a.Select(t => new JSONObject(t)).ToList();
                break;
            case JValue v when v.Type == JTokenType.String:
                type = Type.STRING;
                str = (string)v;
                break;
            case JValue v when v.Type == JTokenType.Integer || v.Type == JTokenType.Float:
                type = Type.NUMBER;
                n = (double)v;
                break;
            case JValue v when v.Type == JTokenType.Boolean:
                type = Type.BOOL;
                b = (bool)v;
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    public int Count { get { return list == null ? 0 : list.Count; } }
}
